using System;
using Lantedor.Media.Events;

namespace Lantedor.Sdk.DirectShowFilter
{
  /// <summary>
  /// A frame handed over by the player, with the time it arrived; an end-of-stream marker has no frame.
  /// </summary>
  internal class FrameWrapper
  {
    public DateTime EnqueueTime { get; set; }

    public DecodedFrameReceivedEventArgs Frame { get; set; }

    public bool EndOfStream { get; set; }
  }
}
