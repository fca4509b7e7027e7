// Stub (maker's library): internal media SDK type, an error code with its details.
using System;

namespace Lantedor.Sdk.Media
{
    public class ErrorDetails
    {
        public ErrorDetails(ErrorCode code, string details)
        {
            Code = code;
            Details = details;
        }

        public ErrorCode Code { get; private set; }
        public string Details { get; private set; }
    }
}
