using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media;
using Lantedor.Media.Events;
using Lantedor.Sdk.DirectShowFilter.DirectShow;
using Lantedor.Video.IO;

namespace Lantedor.Sdk.DirectShowFilter
{
  /// <summary>
  /// Plays an archived .G64 file into the filter's pin. The player's frames and its end of stream are handed
  /// to the derived class (OnNewFrame, OnEndOfStream), which delivers them in FillBuffer. Positions are in
  /// 100 ns units from the start of the file.
  /// </summary>
  internal abstract class PlaybackFilter : IDisposable
  {
    protected readonly ILogger m_logger;
    protected readonly ImageSourceFilter m_parent;
    protected MediaPlayerProxy m_mediaPlayer;
    protected volatile bool m_disposed;

    /// <summary>The time of the last seek: frames that arrived before it are from the old position.</summary>
    protected DateTime m_flushTime = DateTime.MinValue;

    private DateTime m_fileStart;
    private DateTime m_fileEnd;
    private long m_segmentStart;
    private long m_currentPosition;
    private double m_rate = 1;

    protected PlaybackFilter(ImageSourceFilter parent)
    {
      m_logger = GlobalLogManager.CreateInstanceLogger(this);
      m_parent = parent;
    }

    /// <summary>
    /// Opens the file: unless the configuration keeps the URL's size, the output takes the size of the
    /// file's frames, and its frame rate; the player is left at the start of the file.
    /// </summary>
    public virtual int Load()
    {
      string file = m_parent.FilterParameters.ArchiveFile;
      if (!m_parent.Configuration.OverwriteFileResolution)
      {
        using (var analyser = new FileAnalyser())
        {
          analyser.Probe(file);
          m_parent.FilterParameters.Cx = analyser.Cx;
          m_parent.FilterParameters.Cy = analyser.Cy;
        }
      }

      var videoFile = new VideoFile(file, false);
      m_fileStart = videoFile.StartTime;
      m_fileEnd = videoFile.EndTime;
      m_parent.AvgTimePerFrame = TimeSpan.TicksPerSecond / videoFile.FrameRate;
      var configuration = new MediaPlayerConfiguration(MediaComponentUsage.G64File, new G64FileFilter(videoFile, null, Guid.Empty, null, Guid.Empty, Guid.Empty, null, null, null), null, null)
      {
        IsSmoothReversePlaybackEnabled = false
      };
      m_mediaPlayer = new MediaPlayerProxy(false, true, "Player");
      m_mediaPlayer.EndInitialize(m_mediaPlayer.BeginInitialize(configuration, null, null));
      m_mediaPlayer.IsLiveCachingEnabled = false;
      m_mediaPlayer.FrameReceived += OnFrameReceived;
      m_mediaPlayer.PlayerStateChanged += OnPlayerStateChanged;
      m_mediaPlayer.Seek(m_fileStart);
      return (int)COMHelper.S_OK;
    }

    /// <summary>Stops and releases the player.</summary>
    protected virtual void Shutdown()
    {
      if (m_mediaPlayer == null)
        return;
      m_mediaPlayer.Stop();
      m_mediaPlayer.FrameReceived -= OnFrameReceived;
      m_mediaPlayer.PlayerStateChanged -= OnPlayerStateChanged;
      m_mediaPlayer.Dispose();
      m_mediaPlayer = null;
    }

    public virtual void Stop()
    {
      m_logger.TraceInformation("Stop");
    }

    public virtual void Pause()
    {
      m_logger.TraceInformation("Pause");
    }

    public virtual void Run()
    {
      m_mediaPlayer?.Resume();
    }

    public abstract int FillBuffer(ref IMediaSampleImpl sample);

    /// <summary>Called when the player reached the end of the file.</summary>
    protected abstract void OnEndOfStream();

    /// <summary>Called with each decoded frame; a frame that is kept takes a reference.</summary>
    protected abstract void OnNewFrame(DecodedFrameReceivedEventArgs e);

    /// <summary>A frame is delivered if it has a picture and is not from before the last seek.</summary>
    protected bool IsFrameValid(DecodedFrameReceivedEventArgs frame)
    {
      return frame?.FrameContent != null && (frame.FrameTime - m_fileStart).Ticks >= m_segmentStart;
    }

    /// <summary>Called when FillBuffer hands the end of stream to the pin.</summary>
    protected void EOSDelivered()
    {
      m_logger.TraceInformation("End of stream delivered");
    }

    /// <summary>Copies a frame into the sample and records its position.</summary>
    protected void DeliverFrame(ref IMediaSampleImpl sample, DecodedFrameReceivedEventArgs frame)
    {
      sample.GetPointer(out IntPtr buffer);
      m_parent.FillBufferFromFrame(frame, buffer);
      sample.SetActualDataLength(m_parent.CurrentOutput.ImageSize);
      sample.SetSyncPoint(true);
      m_currentPosition = (frame.FrameTime - m_fileStart).Ticks;
    }

    /// <summary>The stream time of a frame: its distance from the last seek, at the playback rate.</summary>
    protected long GetStreamTime(DecodedFrameReceivedEventArgs frame)
    {
      return (long)(((frame.FrameTime - m_fileStart).Ticks - m_segmentStart) / (m_rate > 0 ? m_rate : 1));
    }

    public int GetDuration(out long pDuration)
    {
      pDuration = (m_fileEnd - m_fileStart).Ticks;
      return (int)COMHelper.S_OK;
    }

    public int GetStartPosition(out long pStart)
    {
      pStart = 0;
      return (int)COMHelper.S_OK;
    }

    public int GetStopPosition(out long pStop)
    {
      return GetDuration(out pStop);
    }

    public int GetCurrentPosition(out long pCurrent)
    {
      pCurrent = m_currentPosition;
      return (int)COMHelper.S_OK;
    }

    /// <summary>Moves the player; the frames already handed over are dropped.</summary>
    public void Seek(long seekTime)
    {
      GetDuration(out long duration);
      m_segmentStart = m_currentPosition = Math.Max(0, Math.Min(seekTime, duration));
      m_flushTime = DateTime.Now;
      m_mediaPlayer?.Seek(m_fileStart + TimeSpan.FromTicks(m_segmentStart));
    }

    public void SetRate(double rate)
    {
      m_rate = rate;
      if (m_mediaPlayer != null)
        m_mediaPlayer.PlaySpeed = rate;
    }

    public double GetRate() => m_rate;

    public void Dispose()
    {
      if (m_disposed)
        return;
      m_disposed = true;
      Shutdown();
      ((IDisposable)m_logger).Dispose();
    }

    private void OnFrameReceived(object sender, FrameReceivedEventArgs e)
    {
      if (!m_disposed && e is DecodedFrameReceivedEventArgs frame && frame.FrameContent != null)
        OnNewFrame(frame);
    }

    private void OnPlayerStateChanged(object sender, PlayerStateChangedEventArgs e)
    {
      if (e.State == PlayerState.End && !m_disposed)
        OnEndOfStream();
    }
  }
}
