// Stand-in (decoder): the internal media SDK's headless video source; each frame made is handed out decoded
// (YUV420) in FrameDecoded, then freed.
using System;

namespace Lantedor.Sdk.Media
{
    public class VideoSourceFilter : VideoSourceFilterBase
    {
        long m_frames;

        public event EventHandler<FrameDecodedEventArgs> FrameDecoded;

        protected override void OnFrame(DateTime frameTime, bool isKeyFrame)
        {
            var handler = FrameDecoded;
            if (handler == null) return;
            using (var content = MakeFrame(m_frames++))
            {
                handler(this, new FrameDecodedEventArgs(content, frameTime, isKeyFrame));
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            FrameDecoded = null;
        }
    }
}
