/*
 * Declares the DirectShow COM interfaces the filter implements or calls. ComImport with a Guid
 * binds each one to the existing interface id, and InterfaceIsIUnknown gives a plain vtable with
 * no IDispatch. PreserveSig makes every method return its raw HRESULT as int instead of throwing.
 * COM calls by vtable slot, so the method order must match the native declaration. BaseFilter
 * implements IBaseFilter and registers through IFilterMapper2, and EnumMediaTypes implements
 * IEnumMediaTypes.
 */
using System;
using System.Runtime.InteropServices;

namespace Lantedor.Sdk.DirectShowFilter.DirectShow
{
  /// <summary>
  /// Flattened: the native interface inherits GetClassID from IPersist and Stop through
  /// GetSyncSource from IMediaFilter, so those come first here to keep their slots.
  /// </summary>
  [ComImport, Guid("56a86895-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IBaseFilter
  {
    [PreserveSig] int GetClassID(out Guid pClassID);
    [PreserveSig] int Stop();
    [PreserveSig] int Pause();
    [PreserveSig] int Run(long tStart);
    /// <summary>
    /// BaseFilter ignores the timeout and reports its transient Stopping state as Stopped.
    /// </summary>
    [PreserveSig] int GetState(int dwMilliSecsTimeout, out FilterState filtState);
    [PreserveSig] int SetSyncSource([MarshalAs(UnmanagedType.IUnknown)] object pClock);
    [PreserveSig] int GetSyncSource([MarshalAs(UnmanagedType.IUnknown)] out object pClock);
    [PreserveSig] int EnumPins(out IEnumPins ppEnum);
    /// <summary>
    /// LPWStr strings travel as null-terminated UTF-16 pointers. BaseFilter matches the id against
    /// pin names and returns VFW_E_NOT_FOUND when none matches.
    /// </summary>
    [PreserveSig] int FindPin([MarshalAs(UnmanagedType.LPWStr)] string Id, out IPin ppPin);
    [PreserveSig] int QueryFilterInfo(out FilterInfo pInfo);
    /// <summary>
    /// BaseFilter keeps the graph and name; QueryFilterInfo reports this name, or the constructor's
    /// name when a null one was passed.
    /// </summary>
    [PreserveSig] int JoinFilterGraph([MarshalAs(UnmanagedType.IUnknown)] object pGraph, [MarshalAs(UnmanagedType.LPWStr)] string pName);
    [PreserveSig] int QueryVendorInfo([MarshalAs(UnmanagedType.LPWStr)] out string pVendorInfo);
  }

  [ComImport, Guid("56a86891-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IPin
  {
    [PreserveSig] int Connect([In] IPin pReceivePin, [In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);
    [PreserveSig] int ReceiveConnection([In] IPin pReceivePin, [In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);
    [PreserveSig] int Disconnect();
    [PreserveSig] int ConnectedTo(out IPin ppPin);
    [PreserveSig] int ConnectionMediaType([Out, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);
    [PreserveSig] int QueryPinInfo(out PinInfo pInfo);
    [PreserveSig] int QueryDirection(out PinDirection pPinDir);
    [PreserveSig] int QueryId([MarshalAs(UnmanagedType.LPWStr)] out string Id);
    [PreserveSig] int QueryAccept([In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);
    [PreserveSig] int EnumMediaTypes(out IEnumMediaTypes ppEnum);
    /// <summary>
    /// nPin holds the capacity of the array at ppPins on entry and the number of pins on return.
    /// </summary>
    [PreserveSig] int QueryInternalConnections(IntPtr ppPins, ref int nPin);
    [PreserveSig] int EndOfStream();
    /// <summary>
    /// BeginFlush and EndFlush bracket a flush: samples arriving between them are discarded, and
    /// EndFlush resumes acceptance.
    /// </summary>
    [PreserveSig] int BeginFlush();
    [PreserveSig] int EndFlush();
    /// <summary>
    /// Start and stop are reference times in 100-nanosecond units; dRate is the playback rate of
    /// the segment.
    /// </summary>
    [PreserveSig] int NewSegment(long tStart, long tStop, double dRate);
  }

  [ComImport, Guid("56a86892-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IEnumPins
  {
    /// <summary>
    /// SizeParamIndex = 0 sizes the returned array by cPins. pcFetched is a raw pointer so it may
    /// be null, which EnumMediaTypes.Next allows only when one item is requested.
    /// </summary>
    [PreserveSig] int Next(int cPins, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IPin[] ppPins, IntPtr pcFetched);
    [PreserveSig] int Skip(int cPins);
    [PreserveSig] int Reset();
    [PreserveSig] int Clone(out IEnumPins ppEnum);
  }

  [ComImport, Guid("89c31040-846b-11ce-97d3-00aa0055595a"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IEnumMediaTypes
  {
    /// <summary>
    /// Each returned entry is a task-memory AMMediaType that the caller must free along with its
    /// format block.
    /// </summary>
    [PreserveSig] int Next(int cMediaTypes, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] ppMediaTypes, IntPtr pcFetched);
    [PreserveSig] int Skip(int cMediaTypes);
    [PreserveSig] int Reset();
    [PreserveSig] int Clone(out IEnumMediaTypes ppEnum);
  }

  [ComImport, Guid("56a8689a-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMediaSample
  {
    [PreserveSig] int GetPointer(out IntPtr ppBuffer);
    /// <summary>
    /// GetSize and GetActualDataLength return byte counts, not HRESULTs. IsSyncPoint, IsPreroll and
    /// IsDiscontinuity return S_OK for true and S_FALSE for false.
    /// </summary>
    [PreserveSig] int GetSize();
    [PreserveSig] int GetTime(out long pTimeStart, out long pTimeEnd);
    [PreserveSig] int SetTime([In, MarshalAs(UnmanagedType.LPStruct)] DsLong pTimeStart, [In, MarshalAs(UnmanagedType.LPStruct)] DsLong pTimeEnd);
    [PreserveSig] int IsSyncPoint();
    [PreserveSig] int SetSyncPoint([MarshalAs(UnmanagedType.Bool)] bool bIsSyncPoint);
    [PreserveSig] int IsPreroll();
    [PreserveSig] int SetPreroll([MarshalAs(UnmanagedType.Bool)] bool bIsPreroll);
    [PreserveSig] int GetActualDataLength();
    [PreserveSig] int SetActualDataLength(int len);
    /// <summary>
    /// Yields S_FALSE and a null pointer when the media type has not changed since the previous
    /// sample.
    /// </summary>
    [PreserveSig] int GetMediaType(out IntPtr ppMediaType);
    [PreserveSig] int SetMediaType([In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pMediaType);
    [PreserveSig] int IsDiscontinuity();
    [PreserveSig] int SetDiscontinuity([MarshalAs(UnmanagedType.Bool)] bool bDiscontinuity);
    [PreserveSig] int GetMediaTime(out long pTimeStart, out long pTimeEnd);
    [PreserveSig] int SetMediaTime([In, MarshalAs(UnmanagedType.LPStruct)] DsLong pTimeStart, [In, MarshalAs(UnmanagedType.LPStruct)] DsLong pTimeEnd);
  }

  [ComImport, Guid("56a8689c-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMemAllocator
  {
    /// <summary>
    /// The allocator may grant different values than requested; pActual receives what it chose.
    /// </summary>
    [PreserveSig] int SetProperties([In] AllocatorProperties pRequest, [Out] AllocatorProperties pActual);
    [PreserveSig] int GetProperties([Out] AllocatorProperties pProps);
    /// <summary>
    /// GetBuffer only succeeds between Commit and Decommit.
    /// </summary>
    [PreserveSig] int Commit();
    [PreserveSig] int Decommit();
    [PreserveSig] int GetBuffer(out IMediaSample ppBuffer, IntPtr pStartTime, IntPtr pEndTime, int dwFlags);
    [PreserveSig] int ReleaseBuffer(IMediaSample pBuffer);
  }

  [ComImport, Guid("56a8689d-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMemInputPin
  {
    [PreserveSig] int GetAllocator(out IMemAllocator ppAllocator);
    [PreserveSig] int NotifyAllocator(IMemAllocator pAllocator, [MarshalAs(UnmanagedType.Bool)] bool bReadOnly);
    [PreserveSig] int GetAllocatorRequirements([Out] AllocatorProperties pProps);
    /// <summary>
    /// Delivers one sample; under COM rules the receiver must add a reference to keep it beyond the
    /// call.
    /// </summary>
    [PreserveSig] int Receive(IMediaSample pSample);
    [PreserveSig] int ReceiveMultiple([In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] IMediaSample[] pSamples, int nSamples, out int nSamplesProcessed);
    /// <summary>
    /// Returns S_OK when Receive may block and S_FALSE when it never does.
    /// </summary>
    [PreserveSig] int ReceiveCanBlock();
  }

  [ComImport, Guid("56a868a6-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IFileSourceFilter
  {
    /// <summary>
    /// pmt may be null, leaving the filter to work out the type from the file.
    /// </summary>
    [PreserveSig] int Load([In, MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);
    [PreserveSig] int GetCurFile([MarshalAs(UnmanagedType.LPWStr)] out string pszFileName, [Out, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);
  }

  [ComImport, Guid("2dd74950-a890-11d1-abe8-00a0c905f375"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IAMFilterMiscFlags
  {
    /// <summary>
    /// Returns a flag set, not an HRESULT.
    /// </summary>
    [PreserveSig] int GetMiscFlags();
  }

  [ComImport, Guid("62EA93BA-EC62-11d2-B770-00C04FB6BD3D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IAMLatency
  {
    [PreserveSig] int GetLatency(out long prtLatency);
  }

  [ComImport, Guid("F185FE76-E64E-11d2-B76E-00C04FB6BD3D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IAMPushSource : IAMLatency
  {
    /// <summary>
    /// Repeated with new because a ComImport interface does not get its base interface's methods in
    /// its own vtable; this declaration fills the first slot.
    /// </summary>
    [PreserveSig] new int GetLatency(out long prtLatency);
    [PreserveSig] int GetPushSourceFlags(out AMPushSourceFlags pFlags);
    [PreserveSig] int SetPushSourceFlags(AMPushSourceFlags Flags);
    /// <summary>
    /// The offset is added to sample timestamps, in 100-nanosecond units.
    /// </summary>
    [PreserveSig] int SetStreamOffset(long rtOffset);
    [PreserveSig] int GetStreamOffset(out long prtOffset);
    [PreserveSig] int GetMaxStreamOffset(out long prtMaxOffset);
    [PreserveSig] int SetMaxStreamOffset(long rtMaxOffset);
  }

  [ComImport, Guid("36b73880-c2c8-11cf-8b46-00805f6cef60"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IMediaSeeking
  {
    [PreserveSig] int GetCapabilities(out AMSeekingSeekingCapabilities pCapabilities);
    [PreserveSig] int CheckCapabilities(ref AMSeekingSeekingCapabilities pCapabilities);
    [PreserveSig] int IsFormatSupported([In, MarshalAs(UnmanagedType.LPStruct)] Guid pFormat);
    [PreserveSig] int QueryPreferredFormat(out Guid pFormat);
    [PreserveSig] int GetTimeFormat(out Guid pFormat);
    [PreserveSig] int IsUsingTimeFormat([In, MarshalAs(UnmanagedType.LPStruct)] Guid pFormat);
    [PreserveSig] int SetTimeFormat([In, MarshalAs(UnmanagedType.LPStruct)] Guid pFormat);
    [PreserveSig] int GetDuration(out long pDuration);
    [PreserveSig] int GetStopPosition(out long pStop);
    [PreserveSig] int GetCurrentPosition(out long pCurrent);
    [PreserveSig] int ConvertTimeFormat(out long pTarget, [In, MarshalAs(UnmanagedType.LPStruct)] DsGuid pTargetFormat, long Source, [In, MarshalAs(UnmanagedType.LPStruct)] DsGuid pSourceFormat);
    /// <summary>
    /// Positions are read and written back through the pointers, in the current time format; the
    /// flags select absolute, relative or no change.
    /// </summary>
    [PreserveSig] int SetPositions([In, Out, MarshalAs(UnmanagedType.LPStruct)] DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, [In, Out, MarshalAs(UnmanagedType.LPStruct)] DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
    [PreserveSig] int GetPositions(out long pCurrent, out long pStop);
    [PreserveSig] int GetAvailable(out long pEarliest, out long pLatest);
    [PreserveSig] int SetRate(double dRate);
    [PreserveSig] int GetRate(out double pdRate);
    [PreserveSig] int GetPreroll(out long pllPreroll);
  }

  /// <summary>The system's filter mapper; only the methods used for (un)registration are declared (the vtable's first three).</summary>
  [ComImport, Guid("b79bb0b0-33c1-11d1-abe1-00a0c905f375"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IFilterMapper2
  {
    [PreserveSig] int CreateCategory([In, MarshalAs(UnmanagedType.LPStruct)] Guid clsidCategory, int dwCategoryMerit, [MarshalAs(UnmanagedType.LPWStr)] string Description);
    /// <summary>
    /// Parameter order is category, instance, filter; Unregister passes a null instance.
    /// </summary>
    [PreserveSig] int UnregisterFilter([In, MarshalAs(UnmanagedType.LPStruct)] Guid pclsidCategory, [MarshalAs(UnmanagedType.LPWStr)] string szInstance, [In, MarshalAs(UnmanagedType.LPStruct)] Guid Filter);
    /// <summary>
    /// Register passes no moniker pointer and a null instance name, with RegFilter2 version 1
    /// carrying the merit.
    /// </summary>
    [PreserveSig] int RegisterFilter([In, MarshalAs(UnmanagedType.LPStruct)] Guid clsidFilter, [MarshalAs(UnmanagedType.LPWStr)] string Name, IntPtr ppMoniker, [In, MarshalAs(UnmanagedType.LPStruct)] Guid pclsidCategory, [MarshalAs(UnmanagedType.LPWStr)] string szInstance, [In] ref RegFilter2 prf2);
  }
}
