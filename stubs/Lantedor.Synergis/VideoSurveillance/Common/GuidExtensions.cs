// Stub (maker's library): the archiver's id convention from a video encoder's id to its camera's id. Which
// derivation the maker uses is not known here; in this stand-in a camera and its single encoder share one id.
using System;

namespace Lantedor.VideoSurveillance.Common
{
    public static class GuidExtensions
    {
        public static Guid ToCameraId(this Guid encoderId)
        {
            return encoderId;
        }
    }
}
