using System;
using System.Collections.Generic;
using System.Threading;
using Lantedor.Media.Events;
using Lantedor.Sdk.DirectShowFilter.DirectShow;

namespace Lantedor.Sdk.DirectShowFilter
{
  /// <summary>
  /// Playback filter that delivers every frame of the file, stamped with its own time. The frames wait in a
  /// short queue; while it is full the player waits, so no frame is dropped.
  /// </summary>
  internal class AllFramePlaybackFilter : PlaybackFilter
  {
    private const int MaxQueuedFrames = 8;

    private readonly Queue<FrameWrapper> m_frames = new Queue<FrameWrapper>();

    public AllFramePlaybackFilter(ImageSourceFilter parent)
      : base(parent)
    {
    }

    /// <summary>The player keeps playing while paused, so that the pin can deliver the first sample.</summary>
    public override void Pause()
    {
      base.Pause();
      m_mediaPlayer?.Resume();
    }

    public override void Stop()
    {
      base.Stop();
      m_mediaPlayer?.Pause();
      lock (m_frames)
        Monitor.PulseAll(m_frames);
    }

    protected override void Shutdown()
    {
      lock (m_frames)
      {
        foreach (var wrapper in m_frames)
          wrapper.Frame?.Release();
        m_frames.Clear();
        Monitor.PulseAll(m_frames);
      }
      base.Shutdown();
    }

    public override int FillBuffer(ref IMediaSampleImpl sample)
    {
      while (true)
      {
        FrameWrapper wrapper;
        lock (m_frames)
        {
          while (m_frames.Count == 0)
          {
            if (m_disposed || m_parent.State == FilterState.Stopped || m_parent.State == FilterState.Stopping)
              return (int)COMHelper.S_FALSE;
            Monitor.Wait(m_frames, 500);
          }
          wrapper = m_frames.Dequeue();
          Monitor.PulseAll(m_frames);
        }

        if (wrapper.EndOfStream)
        {
          EOSDelivered();
          return (int)COMHelper.S_FALSE;
        }

        try
        {
          // The time is taken before the checks, so a seek meanwhile cannot stamp a frame of the old position.
          long start = GetStreamTime(wrapper.Frame);
          if (start >= 0 && IsFrameValid(wrapper.Frame) && wrapper.EnqueueTime > m_flushTime)
          {
            DeliverFrame(ref sample, wrapper.Frame);
            sample.SetTime(start, start + m_parent.AvgTimePerFrame);
            return (int)COMHelper.S_OK;
          }
        }
        finally
        {
          wrapper.Frame.Release();
        }
      }
    }

    protected override void OnEndOfStream() => Enqueue(new FrameWrapper { EnqueueTime = DateTime.Now, EndOfStream = true });

    protected override void OnNewFrame(DecodedFrameReceivedEventArgs e)
    {
      e.AddRef();
      if (!Enqueue(new FrameWrapper { EnqueueTime = DateTime.Now, Frame = e }))
        e.Release();
    }

    /// <summary>Waits for room in the queue; false if the filter was disposed meanwhile.</summary>
    private bool Enqueue(FrameWrapper wrapper)
    {
      lock (m_frames)
      {
        while (m_frames.Count >= MaxQueuedFrames)
        {
          if (m_disposed)
            return false;
          Monitor.Wait(m_frames, 500);
        }
        m_frames.Enqueue(wrapper);
        Monitor.PulseAll(m_frames);
        return true;
      }
    }
  }
}
