/*
 * Exposes the image source filter's single output pin to a DirectShow graph and answers the
 * pin-level interfaces on the filter's behalf. Media type negotiation, buffer sizing, sample
 * filling, duration, positions, seeking and rate are all passed to the parent ImageSourceFilter
 * held in m_imageSourceFilter. The stream itself keeps only the push source flags, the active time
 * format and the fixed seek capability set. Seeking is reported as supported only when the parent
 * says it is doing file playback; a live source reports just the Source capability. Stream offsets
 * and the current position alone are left as E_NOTIMPL.
 */
using System;
using System.Runtime.InteropServices;

using Lantedor.Sdk.DirectShowFilter.DirectShow;
using Lantedor.Diagnostics;

namespace Lantedor.Sdk.DirectShowFilter
{
   /// <summary>
   /// VirtualCamera Stream represents the virtual stream from a camera
   /// </summary>
   [ComVisible(true)]
   public class ImageSourceStream : SourceStream, IAMPushSource, IAMLatency, IMediaSeeking
   {
      /// <summary>
      /// Push source flags set through IAMPushSource
      /// </summary>
      private AMPushSourceFlags m_pushSourceFlags = new AMPushSourceFlags();
      /// <summary>
      /// Active seeking time format; it starts as MediaTime and can only be set again to the value
      /// it already holds.
      /// </summary>
      private Guid m_TimeFormat;
      /// <summary>
      /// Capabilities advertised by GetCapabilities during file playback, and the set that
      /// CheckCapabilities tests requests against.
      /// </summary>
      private AMSeekingSeekingCapabilities m_seekCapabilities;
      /// <summary>
      /// Filter parent
      /// </summary>
      private readonly ImageSourceFilter m_imageSourceFilter;

      /// <summary>
      /// Constructor 
      /// </summary>
      /// <param name="_name">Stream Name</param>
      /// <param name="_filter">Parent</param>
      public ImageSourceStream(string _name, BaseSourceFilter _filter)
         : base(_name, _filter)
      {
         // The `as` cast leaves the field null when the parent is a different BaseSourceFilter
         // type. Nearly every delegating member dereferences it, so this stream needs an
         // ImageSourceFilter parent.
         m_imageSourceFilter = _filter as ImageSourceFilter;
         // MediaTime is DirectShow reference time in 100-nanosecond units, so every position
         // exchanged through IMediaSeeking uses that unit.
         m_TimeFormat = TimeFormat.MediaTime;
         // Absolute seeking both backwards and forwards, plus duration and stop-position queries,
         // make up the set offered to callers.
         m_seekCapabilities = AMSeekingSeekingCapabilities.CanGetDuration | AMSeekingSeekingCapabilities.CanGetStopPos | AMSeekingSeekingCapabilities.CanSeekAbsolute | AMSeekingSeekingCapabilities.CanSeekBackwards | AMSeekingSeekingCapabilities.CanSeekForwards;
      }

      /// <summary>
      /// IAMLatency implementation : The latency is the amount of time from when a graph might request a sample to when the sample will be delivered. 
      /// A push source should never deliver an early sample of data.
      /// </summary>
      /// <param name="prtLatency"> realtime to reference clock</param>
      /// <returns>Error</returns>
      public int GetLatency(out long prtLatency)
      {
         // A zero latency tells the graph that samples are delivered as soon as they are
         // requested.
         prtLatency = 0;
         return (int)COMHelper.NOERROR;
      }

      /// <summary>
      /// IAMPushSource implementation : Get a bitfield of shared protocol flags.
      /// </summary>
      /// <param name="pFlags"> The push source flags</param>
      /// <returns>Error</returns>
      public int GetPushSourceFlags(out AMPushSourceFlags pFlags)
      {
         // Returns whatever flags SetPushSourceFlags last stored, or the enum's default value if
         // it was never called.
         pFlags = m_pushSourceFlags;
         return (int)COMHelper.NOERROR;
      }

      /// <summary>
      /// IAMPushSource implementation : Sets the input pin flags.
      /// </summary>
      /// <param name="Flags">The push source flags</param>
      /// <returns>Error</returns>
      public int SetPushSourceFlags(AMPushSourceFlags Flags)
      {
         m_pushSourceFlags = Flags;
         return (int)COMHelper.NOERROR;
      }

      /// <summary>
      /// IAMPushSource implementation : Sets a presentation time offset from the filter downloading data (realtime).
      /// </summary>
      /// <param name="rtOffset">Distance in time</param>
      /// <returns>Error</returns>
      public int SetStreamOffset(long rtOffset)
      {
         // Stream offsets are not supported, so callers get E_NOTIMPL and the value is ignored.
         return (int)COMHelper.E_NOTIMPL;
      }

      /// <summary>
      /// IAMPushSource implementation : Gets the presentation time offset from the filter downloading data (realtime).
      /// </summary>
      /// <param name="prtOffset">Distance in time</param>
      /// <returns>Error</returns>
      public int GetStreamOffset(out long prtOffset)
      {
         // The out value is set to zero because C# requires it, even though the call reports
         // E_NOTIMPL.
         prtOffset = 0;
         return (int)COMHelper.E_NOTIMPL;
      }

      /// <summary>
      /// IAMPushSource implementation : Retrieves the latest stream offset that can be set with SetStreamOffset.
      /// </summary>
      /// <param name="prtMaxOffset">Distance in time</param>
      /// <returns>Error</returns>
      public int GetMaxStreamOffset(out long prtMaxOffset)
      {
         prtMaxOffset = 0;
         return (int)COMHelper.E_NOTIMPL;
      }

      /// <summary>
      /// IAMPushSource implementation :Sets a presentation time offset from the filter downloading data (realtime).
      /// </summary>
      /// <param name="rtMaxOffset">Distance in time</param>
      /// <returns>Error</returns>
      public int SetMaxStreamOffset(long rtMaxOffset)
      {
         return (int)COMHelper.E_NOTIMPL;
      }

      #region Overrides BaseOutputPin
      public override int SetMediaType(AMMediaType mt)
      {
         // The base call's return value is discarded; the pin reports only the parent filter's
         // result for the new type.
         base.SetMediaType(mt);
         return m_imageSourceFilter.SetMediaType(mt);
      }

      public override int GetMediaType(int iPosition, ref AMMediaType pMediaType)
      {
         // Holding the filter lock serialises format enumeration with anything else that takes
         // FilterLock, such as a format change in the parent.
         lock (m_Filter.FilterLock)
         {
            return m_imageSourceFilter.GetMediaType(iPosition, ref pMediaType);
         }
      }

      public override int CheckMediaType(AMMediaType pmt)
      {
         lock (m_Filter.FilterLock)
         {
            return m_imageSourceFilter.CheckMediaType(pmt);
         }
      }

      public override int DecideBufferSize(ref IMemAllocatorImpl pAlloc, ref AllocatorProperties prop)
      {
         //We need to be connected
         if (!IsConnected)
         {
            // Allocator sizing depends on the connected media type, so it is refused until the pin
            // has a connection.
            return (int)COMHelper.VFW_E_NOT_CONNECTED;
         }
         return m_imageSourceFilter.DecideBufferSize(ref pAlloc, ref prop);
      }

      public override int FillBuffer(ref IMediaSampleImpl _sample)
      {
         // The parent fills the sample, for example from LiveFilter.FillBuffer in the live case,
         // and its HRESULT goes straight back to the pin's caller.
         return m_imageSourceFilter.FillBuffer(ref _sample);
      }
      #endregion Overrides BaseOutputPin

      #region IMediaSeeking interface implementation
      public int GetCapabilities(out AMSeekingSeekingCapabilities pCapabilities)
      {
         // Seeking capabilities depend on the parent's mode: file playback gets the full set,
         // while a live source offers only Source.
         if (m_imageSourceFilter.FilePlayback)
         {
            pCapabilities = m_seekCapabilities;
         }
         else
         {
            pCapabilities = AMSeekingSeekingCapabilities.Source;
         }
         return (int)COMHelper.S_OK;
      }

      public int CheckCapabilities(ref AMSeekingSeekingCapabilities pCapabilities)
      {
         // OR-ing the request into the supported set leaves that set unchanged only if every
         // requested bit is already in it. For example, CanSeekAbsolute | CanGetDuration gives
         // S_OK, while adding CanGetCurrentPos gives S_FALSE. The test always uses
         // m_seekCapabilities, whatever the playback mode.
         return (m_seekCapabilities | pCapabilities) == m_seekCapabilities ? (int)COMHelper.S_OK : (int)COMHelper.S_FALSE;
      }

      public int IsFormatSupported(Guid pFormat)
      {
         if (pFormat == m_TimeFormat)
         {
            return (int)COMHelper.S_OK;
         }
         return (int)COMHelper.S_FALSE;
      }

      public int QueryPreferredFormat(out Guid pFormat)
      {
         pFormat = m_TimeFormat;
         return (int)COMHelper.S_OK;
      }

      public int GetTimeFormat(out Guid pFormat)
      {
         pFormat = m_TimeFormat;
         return (int)COMHelper.S_OK;
      }

      public int IsUsingTimeFormat(Guid pFormat)
      {
         if (pFormat == m_TimeFormat)
         {
            return (int)COMHelper.S_OK;
         }
         return (int)COMHelper.S_FALSE;
      }
      public int SetTimeFormat(Guid pFormat)
      {
         // IsFormatSupported compares against m_TimeFormat, so only the already-active format
         // passes. The format therefore stays at MediaTime from the constructor.
         if (IsFormatSupported(pFormat) == (int)COMHelper.S_OK)
         {
            m_TimeFormat = pFormat;
            return (int)COMHelper.S_OK;
         }
         return (int)COMHelper.E_INVALIDARG;
      }

      public int GetDuration(out long pDuration)
      {
         return m_imageSourceFilter.GetDuration(out pDuration);
      }

      public int GetStopPosition(out long pStop)
      {
         return m_imageSourceFilter.GetStopPosition(out pStop);
      }

      public int GetCurrentPosition(out long pCurrent)
      {
         // The current position is not given here; GetPositions reads it from the parent filter
         // instead.
         pCurrent = 0;
         return (int)COMHelper.E_NOTIMPL;
      }

      public int ConvertTimeFormat(out long pTarget, DsGuid pTargetFormat, long Source, DsGuid pSourceFormat)
      {
         // Starting from E_INVALIDARG means any pair of formats not matched below, including
         // unknown GUIDs, fails without changing pTarget from 0.
         HRESULT hr = COMHelper.E_INVALIDARG;
         pTarget = 0;
         // A null format means the active one, as IMediaSeeking allows.
         if (pTargetFormat == null)
         {
            pTargetFormat = (DsGuid)m_TimeFormat;
         }
         if (pSourceFormat == null)
         {
            pSourceFormat = (DsGuid)m_TimeFormat;
         }
         // Only identity conversions succeed. For example, MediaTime to MediaTime copies 5,000,000
         // unchanged. Converting between MediaTime and Frame in either direction is rejected.
         if (pTargetFormat == TimeFormat.MediaTime)
         {
            if (pSourceFormat == TimeFormat.MediaTime)
            {
               pTarget = Source;
               hr = COMHelper.S_OK;
            }
            else if (pSourceFormat == TimeFormat.Frame)
            {
               hr = COMHelper.E_INVALIDARG;
            }
         }
         else if (pTargetFormat == TimeFormat.Frame)
         {
            if (pSourceFormat == TimeFormat.MediaTime)
            {
               hr = COMHelper.E_INVALIDARG;
            }
            else if (pSourceFormat == TimeFormat.Frame)
            {
               pTarget = Source;
               hr = COMHelper.S_OK;
            }
         }
         return (int)hr;
      }

      public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags)
      {
         HRESULT hr = COMHelper.S_OK;

         // Masking with IncrementalPositioning keeps only the positioning bits, because that value
         // covers all of them.
         AMSeekingSeekingFlags stopMask = dwStopFlags & AMSeekingSeekingFlags.IncrementalPositioning;
         AMSeekingSeekingFlags currentPositioning = dwCurrentFlags & AMSeekingSeekingFlags.IncrementalPositioning;
         // Stop flags are accepted only when they contain nothing beyond the positioning bits.
         if (dwStopFlags != 0 && stopMask != dwStopFlags)
         {
            return (int)COMHelper.E_INVALIDARG;
         }
         // When current flags are given, their positioning part must be Absolute or Relative.
         // Incremental positioning, or extra bits with no positioning, is rejected.
         if (dwCurrentFlags != 0 && currentPositioning != AMSeekingSeekingFlags.AbsolutePositioning && currentPositioning != AMSeekingSeekingFlags.RelativePositioning)
         {
            return (int)COMHelper.E_INVALIDARG;
         }

         long currentPos;
         //Position by default : The first frame
         m_imageSourceFilter.GetStartPosition(out currentPos);
         if (currentPositioning == AMSeekingSeekingFlags.AbsolutePositioning)
         {
            currentPos = (long)pCurrent;
         }
         else if (currentPositioning == AMSeekingSeekingFlags.RelativePositioning)
         {
            // Relative positioning is an offset from where the parent is now. For example, a
            // current position of 20,000,000 with pCurrent of -5,000,000 gives 15,000,000.
            m_imageSourceFilter.GetCurrentPosition(out currentPos);
            currentPos += (long)pCurrent;
         }

         long stopPos;
         //Position by default : the last frame
         m_imageSourceFilter.GetStopPosition(out stopPos);
         if (stopMask == AMSeekingSeekingFlags.AbsolutePositioning)
         {
            stopPos = (long)pStop;
         }
         else if (stopMask == AMSeekingSeekingFlags.IncrementalPositioning)
         {
            // Incremental stop positioning measures from the newly computed current position, not
            // from the old stop.
            stopPos = currentPos + (long)pStop;
         }
         else if (stopMask == AMSeekingSeekingFlags.RelativePositioning)
         {
            // Relative stop positioning offsets the parent's present stop position.
            stopPos += (long)pStop;
         }

         long timePos;
         if ((dwCurrentFlags & AMSeekingSeekingFlags.ReturnTime) == AMSeekingSeekingFlags.ReturnTime)
         {
            // Converts the position from the active format into MediaTime. Under the identity-only
            // conversion rules, the value passes through unchanged.
            ConvertTimeFormat(out timePos, (DsGuid)TimeFormat.MediaTime, currentPos, m_TimeFormat);
            pCurrent = (DsLong)timePos;
         }

         if ((dwStopFlags & AMSeekingSeekingFlags.ReturnTime) == AMSeekingSeekingFlags.ReturnTime)
         {
            ConvertTimeFormat(out timePos, (DsGuid)TimeFormat.MediaTime, stopPos, m_TimeFormat);
            pStop = (DsLong)timePos;
         }
         // The parent is moved only when a current-position mode was requested; a stop-only
         // request changes nothing in the filter.
         if (currentPositioning != 0)
         {
            m_imageSourceFilter.Seek(currentPos);
         }

         return (int)hr;
      }

      public int GetPositions(out long pCurrent, out long pStop)
      {
         m_imageSourceFilter.GetCurrentPosition(out pCurrent);
         m_imageSourceFilter.GetStopPosition(out pStop);
         return (int)COMHelper.S_OK;
      }

      public int GetAvailable(out long pEarliest, out long pLatest)
      {
         // The available range is the parent's start-to-stop span, the same bounds SetPositions
         // uses as its defaults.
         m_imageSourceFilter.GetStartPosition(out pEarliest);
         m_imageSourceFilter.GetStopPosition(out pLatest);

         return (int)COMHelper.S_OK;
      }

      public int SetRate(double dRate)
      {
         // Negative rates (reverse play) are rejected; zero or any positive rate is passed to the
         // parent unchanged.
         if (dRate < 0.0)
         {
            return (int)COMHelper.E_INVALIDARG;
         }

         m_imageSourceFilter.SetRate(dRate);
         return (int)COMHelper.S_OK;
      }

      public int GetRate(out double pdRate)
      {
         pdRate = m_imageSourceFilter.GetRate();
         return (int)COMHelper.S_OK;
      }

      public int GetPreroll(out long pllPreroll)
      {
         // No preroll is needed, so zero is reported with S_OK.
         pllPreroll = 0;
         return (int)COMHelper.S_OK;
      }

      #endregion IMediaSeeking interface implementation
   }
}
