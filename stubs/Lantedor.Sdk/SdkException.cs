// Stub (maker's library): the exception the internal SDK throws.
using System;

namespace Lantedor.Sdk
{
    public class SdkException : Exception
    {
        public SdkException(string message) : base(message) { }

        public SdkException(string message, Exception innerException) : base(message, innerException) { }
    }
}
