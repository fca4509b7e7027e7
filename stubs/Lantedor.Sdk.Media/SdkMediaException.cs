// Stub (maker's library): internal media SDK exception carrying an SdkMediaError code.
using System;

namespace Lantedor.Sdk.Media
{
    public class SdkMediaException : Lantedor.Sdk.SdkException
    {
        public SdkMediaException(SdkMediaError errorCode) : this(errorCode, errorCode.ToString(), null) { }

        public SdkMediaException(SdkMediaError errorCode, Exception innerException) : this(errorCode, errorCode.ToString(), innerException) { }

        public SdkMediaException(SdkMediaError errorCode, string message) : this(errorCode, message, null) { }

        public SdkMediaException(SdkMediaError errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public SdkMediaError ErrorCode { get; private set; }
    }
}
