// Stub (maker's library): whether a play speed is played with key frames only (beyond the speeds a decoder can
// follow frame by frame, forward from 4x, backward always when smooth reverse is not allowed).
using System;

namespace Lantedor.Media.Video
{
    public static class KeyFrameOnlyHelper
    {
        public static bool IsKeyFrameOnly(float playSpeed, bool allowSmoothReverse)
        {
            if (playSpeed < 0)
            {
                return !allowSmoothReverse || playSpeed < -4;
            }
            return playSpeed > 4;
        }
    }
}
