using System;
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Sdk.DirectShowFilter
{
  /// <summary>
  /// Playback filter with the ability to normalize video rate.
  /// IMPORTANT: Incoming images on input player should be at least 1 second long and contain no gaps.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Native structure")]
  [SuppressMessage("Microsoft.Design", "CA2213: Disposable fields should be disposed", Justification = "Malicious warning, no risk of creating an unmanaged obj")]
  internal class NormalizePlaybackFilter : PlaybackFilter
  {
    #region Private members

    private FrameWrapper m_currentFrame = null;
    private DateTime m_nextFrameTime = DateTime.MinValue;
    private System.Threading.ManualResetEvent m_frameReady = new System.Threading.ManualResetEvent(false);

    /// <summary>
    /// Min time a frame can be relative to flushtime
    /// </summary>
    private DateTime m_minFrameTime = DateTime.MinValue;
    #endregion

    #region Construction & destruction
    /// <summary>
    /// Initializes a new instance of the <see cref="NormalizePlaybackFilter"/> class.
    /// </summary>
    /// <param name="parent">The parent.</param>
    public NormalizePlaybackFilter( ImageSourceFilter parent )
      : base( parent )
    {
    }
    #endregion

    #region PlaybackFilter

    /// <summary>
    /// Loads this instance.
    /// </summary>
    /// <remarks>Override this to perform specific action when loading pin.</remarks>
    /// <returns>S_OK if success</returns>
    [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Native structure" )]
    public override int Load()
    {
      // AvgTimePerFrame is in 100 ns units, so an Fps of 25 gives 10000000 / 25 = 400000. The
      // default of 333333 is about three frames per second. An Fps of zero would divide by zero.
      int ret = base.Load();

      // If fps is set...
      if( m_parent.FilterParameters.Fps != -1 )
      {
        // If the needed frame interval is independent of the video's frame rate,
        // we need to use some other source for this information.

        // So we normalize the frame rate per what is defined in the filter parameters.
        m_parent.AvgTimePerFrame = 10000000 / m_parent.FilterParameters.Fps;
      }
      else
      {
        // A default value of 3 images per second.
        m_parent.AvgTimePerFrame = 333333;
      }

      return ret;
    }

    /// <summary>
    /// Shutdowns this instance.
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Native structure" )]
    protected override void Shutdown()
    {
      // As it may happen that a frame is kept there after the DirectShow
      // player object gets shut down, free the last frame containing
      // anything before allowing a shutdown to occur.
      if( m_mediaPlayer != null )
      {
        // This is the same lock OnNewFrame and OnEndOfStream take, so a callback cannot replace
        // m_currentFrame while it is being released.
        lock( m_mediaPlayer )
        {
          if( m_currentFrame != null && m_currentFrame.Frame != null )
          {
            m_currentFrame.Frame.Release( );
            m_currentFrame = null;
          }
        }
      }

      base.Shutdown();
    }

    /// <summary>
    /// Stops this instance.
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Native structure" )]
    public override void Stop()
    {
      base.Stop();
      if( m_mediaPlayer != null )
        m_mediaPlayer.Pause();

    }

    /// <summary>
    /// Pauses this instance.
    /// </summary>
    public override void Pause()
    {
      base.Pause();
      if( m_mediaPlayer != null )
        m_mediaPlayer.Pause();

    }

    /// <summary>
    /// Runs this instance.
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Native structure" )]
    public override void Run()
    {
      // Clearing the deadline makes the first FillBuffer after Run deliver without sleeping.
      m_nextFrameTime = DateTime.MinValue;
      base.Run();
    }

    /// <summary>
    /// Fills the buffer.
    /// </summary>
    /// <param name="sample">The sample.</param>
    [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Native structure" )]
    public override int FillBuffer( ref DirectShow.IMediaSampleImpl sample )
    {
      Media.Events.DecodedFrameReceivedEventArgs currentFrame = null;
      Media.Events.DecodedFrameReceivedEventArgs prevFrame = null;

      try
      {
        if( m_mediaPlayer == null )
          return (int)DirectShow.COMHelper.S_FALSE;

        // Sleep until the deadline set by the previous call. With 400000 ticks, frames leave about
        // 40 ms apart whatever rate the player decodes at.
        TimeSpan timeDelta = m_nextFrameTime - DateTime.Now;
        if( timeDelta.TotalMilliseconds > 0 )
          System.Threading.Thread.Sleep( (int)timeDelta.TotalMilliseconds );

        // The next deadline is taken before waiting for a frame, so that wait counts toward the
        // interval unless it exceeds it.
        m_nextFrameTime = new DateTime( DateTime.Now.Ticks + m_parent.AvgTimePerFrame );

        while( currentFrame == null )
        {
          if( m_disposed || m_parent.State == DirectShow.FilterState.Stopped || m_parent.State == DirectShow.FilterState.Stopping )
            return (int)DirectShow.COMHelper.S_FALSE;

          if( m_currentFrame == null )
          {
            // Reset before resuming, so WaitOne returns early only for a frame or end of stream
            // signalled after this point.
            m_frameReady.Reset();

            // SVGraphAnalyser could enter the paused state but never go in a running state,
            // resulting in a frozen playback. To prevent this, a resume is issued at this point to force
            // DirectShow to change state.
            if( m_parent.State == DirectShow.FilterState.Paused &&
                m_mediaPlayer.State != Media.Events.PlayerState.Started )
            {
              m_mediaPlayer.Resume();
              // In Paused, the player runs only until one frame arrives or 5 s pass, then is
              // paused again, so a sample is produced without playback continuing.
              m_frameReady.WaitOne(5000);
              m_mediaPlayer.Pause();
            }
            else
            {
              // Sometimes we go from paused to stopped or from running to paused implicitly
              // Make sure that we are running when we should
              if( m_parent.State == DirectShow.FilterState.Running && m_mediaPlayer.State != Media.Events.PlayerState.Started )
                m_mediaPlayer.Resume();

              // The bounded wait lets the loop recheck m_disposed and the states even if no frame
              // ever arrives.
              m_frameReady.WaitOne( 500 );
            }
          }
          else
          {
            // Only one frame is held at a time. OnNewFrame releases an unconsumed frame when
            // replacing it, so a slow consumer drops frames rather than queuing them.
            lock( m_mediaPlayer ) // for auto clearing m_currentFrame
            {
              if( m_currentFrame.EndOfStream )
              {
                EOSDelivered();
                return (int)DirectShow.COMHelper.S_FALSE;
              }
              else
              {
                // Frames rejected by IsFrameValid or enqueued at or before m_flushTime are
                // released, and the loop waits for another.
                if( IsFrameValid( m_currentFrame.Frame ) && m_currentFrame.EnqueueTime > m_flushTime )
                {
                  currentFrame = m_currentFrame.Frame;
                  m_currentFrame = null;
                }
                else
                {
                  prevFrame = m_currentFrame.Frame;
                  m_currentFrame = null;
                }
              }
            }

            if( prevFrame != null )
            {
              prevFrame.Release( );
              prevFrame = null;
            }
          }
        }

        // currentFrame still holds the reference added in OnNewFrame. The finally block releases
        // it once DeliverFrame returns or throws.
        DeliverFrame( ref sample, currentFrame );
      }
      finally
      {
        if( currentFrame != null )
          currentFrame.Release( );
      }

      return (int)DirectShow.COMHelper.S_OK;
    }

    /// <summary>
    /// Called when [end of stream].
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Native structure" )]

    protected override void OnEndOfStream()
    {
      lock( m_mediaPlayer )
      {
        // The marker carries no frame. FillBuffer checks EndOfStream before touching Frame, calls
        // EOSDelivered and returns S_FALSE.
        m_currentFrame = new FrameWrapper { EnqueueTime = DateTime.Now, Frame = null, EndOfStream = true };
      }

      m_frameReady.Set();
    }

    /// <summary>
    /// Called when [new frame].
    /// </summary>
    /// <param name="e">The e.</param>
    [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Native structure" )]
    protected override void OnNewFrame( Media.Events.DecodedFrameReceivedEventArgs e )
    {
      lock( m_mediaPlayer ) // for auto clearing m_currentFrame
      {
        if( m_currentFrame != null && m_currentFrame.Frame != null )
          m_currentFrame.Frame.Release();

        // AddRef keeps the decoded frame alive after this callback returns. FillBuffer, Shutdown
        // or the next OnNewFrame releases it once.
        m_currentFrame = new FrameWrapper { EnqueueTime = DateTime.Now, Frame = e, EndOfStream = false };
        ((Media.Events.FrameReceivedEventArgs)e).AddRef( );
      }

      // This wakes a FillBuffer blocked in WaitOne.
      m_frameReady.Set();
    }

    #endregion
  }
}
