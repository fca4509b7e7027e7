// Stub (maker's library): the public SDK exception, carrying the message and the internal exception it translates.
using System;

namespace Lantedor.Sdk.Bridge
{
    public class SdkException : Exception
    {
        public SdkException(Lantedor.Sdk.SdkException innerException)
            : base(innerException == null ? null : innerException.Message, innerException) { }
    }
}
