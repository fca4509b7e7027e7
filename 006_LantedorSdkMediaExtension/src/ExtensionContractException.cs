using System;
using System.Runtime.Serialization;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Gets thrown when there is a exception expection dealing with extension contract.
    /// Ex: the extension could not be instantiated because of lack of parameter less constructor or some other exception.
    /// </summary>
    [Serializable]
    public class ExtensionContractException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionContractException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ExtensionContractException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionContractException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="context">The context.</param>
        public ExtensionContractException(SerializationInfo serializationInfo, StreamingContext context)
            : base(serializationInfo, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionContractException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ExtensionContractException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionContractException"/> class.
        /// </summary>
        public ExtensionContractException()
        {
        }
    }
}
