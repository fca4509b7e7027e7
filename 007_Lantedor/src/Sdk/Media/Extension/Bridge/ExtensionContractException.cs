using System;
using System.Runtime.Serialization;
using ExtensionContractExceptionInternal = Lantedor.Sdk.Media.Extension.ExtensionContractException;

namespace Lantedor.Sdk.Media.Extension.Bridge
{
    /// <summary>
    /// Exception thrown for any error in Extensions.
    /// </summary>
    public class ExtensionContractException : Exception
    {
        /// <summary>
        /// Every constructor sets this.
        /// </summary>
        protected internal ExtensionContractExceptionInternal ExtensionContractExceptionInstance { get; protected set; }

        /// <summary>
        /// Passes the internal exception's message and inner exception to the base Exception.
        /// </summary>
        internal ExtensionContractException(ExtensionContractExceptionInternal instance)
            : base(instance.Message, instance.InnerException)
        {
            ExtensionContractExceptionInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionContractException" /> class with a specified error message and a reference to the
        /// inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public ExtensionContractException(string message, Exception innerException)
            : this(new ExtensionContractExceptionInternal(message, innerException))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionContractException" /> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="context">The serialization context.</param>
        public ExtensionContractException(SerializationInfo serializationInfo, StreamingContext context)
            : this(new ExtensionContractExceptionInternal(serializationInfo, context))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionContractException" /> class.
        /// </summary>
        public ExtensionContractException()
            : this(new ExtensionContractExceptionInternal())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionContractException" /> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ExtensionContractException(string message)
            : this(new ExtensionContractExceptionInternal(message))
        {
        }
    }
}
