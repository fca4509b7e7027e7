/*
 * Implements the output side of a DirectShow pin connection and the memory it streams through.
 * BasePin negotiates a connection by offering media types until both this pin and the receiving
 * pin accept one. SourceStream then sizes an allocator for the peer and, while the filter is
 * active, runs a worker thread that takes a sample, has the derived class fill it, stamps its time
 * and delivers it downstream. IMemAllocatorImpl owns a fixed set of unmanaged buffers handed out
 * as IMediaSampleImpl objects. GetSample blocks until a buffer is free and returns null once the
 * allocator is decommitted, which is how Inactive releases the worker. The required order is
 * Connect, then Active (commit and start), then Inactive (decommit and join).
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Lantedor.Sdk.DirectShowFilter.DirectShow
{
  /// <summary>Base of a pin: its connection and the media type agreed on.</summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public abstract class BasePin : IPin
  {
    private readonly PinDirection m_direction;

    protected BasePin(string name, BaseFilter filter, PinDirection direction)
    {
      Name = name;
      m_Filter = filter;
      m_direction = direction;
    }

    /// <summary>The filter that owns the pin.</summary>
    protected BaseFilter m_Filter;

    /// <summary>The pin's name, also its id.</summary>
    public string Name { get; }

    /// <summary>The media type of the connection.</summary>
    public AMMediaType CurrentMediaType { get; } = new AMMediaType();

    /// <summary>The pin this one is connected to.</summary>
    public IPin Connected { get; private set; }

    public bool IsConnected => Connected != null;

    /// <summary>
    /// Copies the agreed type into the single CurrentMediaType instance, so readers holding that
    /// instance see the new values.
    /// </summary>
    public virtual int SetMediaType(AMMediaType mt)
    {
      CurrentMediaType.Set(mt);
      return (int)COMHelper.S_OK;
    }

    public abstract int GetMediaType(int iPosition, ref AMMediaType pMediaType);

    public abstract int CheckMediaType(AMMediaType pmt);

    /// <summary>Called when the filter leaves the stopped state.</summary>
    internal virtual int Active() => (int)COMHelper.S_OK;

    /// <summary>Called when the filter stops.</summary>
    internal virtual void Inactive()
    {
    }

    /// <summary>Called once the receiving pin accepted the connection.</summary>
    protected virtual int CompleteConnect(IPin pReceivePin) => (int)COMHelper.S_OK;

    /// <summary>
    /// Only this side starts a connection, so negotiation happens here; the peer's
    /// ReceiveConnection decides whether it accepts each offered type.
    /// </summary>
    public int Connect(IPin pReceivePin, AMMediaType pmt)
    {
      // Holding the filter lock keeps the connected and active checks and the assignment of
      // Connected consistent with Disconnect and with state changes.
      lock (m_Filter.FilterLock)
      {
        if (IsConnected)
          return (int)COMHelper.VFW_E_ALREADY_CONNECTED;
        if (m_Filter.IsActive)
          return (int)COMHelper.VFW_E_WRONG_STATE;
        // The loop has no end condition of its own: it leaves through a break when the candidate
        // types run out, or through the return once a type is accepted.
        for (int i = 0; ; i++)
        {
          var mt = new AMMediaType();
          // A caller type with a major type set is tried alone. At i = 0 it is the candidate; if
          // it is refused, i = 1 breaks, and the result is VFW_E_NO_ACCEPTABLE_TYPES. Without one,
          // positions 0, 1, 2 and so on come from GetMediaType until it returns anything other
          // than S_OK.
          if (pmt != null && pmt.majorType != Guid.Empty)
          {
            if (i > 0)
              break;
            mt.Set(pmt);
          }
          else if (GetMediaType(i, ref mt) != (int)COMHelper.S_OK)
            break;
          // A type must pass this pin's own check and also be taken by the peer; if either
          // refuses, the next position is tried.
          if (CheckMediaType(mt) != (int)COMHelper.S_OK || pReceivePin.ReceiveConnection(this, mt) != (int)COMHelper.S_OK)
            continue;
          // Connected is set before CompleteConnect so that the override sees the pin as
          // connected, for example when it reads CurrentMediaType.
          Connected = pReceivePin;
          SetMediaType(mt);
          int hr = CompleteConnect(pReceivePin);
          // A failing CompleteConnect undoes both sides: the peer is told to disconnect, this pin
          // drops its reference, and the failure code is returned.
          if (hr < 0)
          {
            pReceivePin.Disconnect();
            Connected = null;
          }
          return hr;
        }
        return (int)COMHelper.VFW_E_NO_ACCEPTABLE_TYPES;
      }
    }

    /// <summary>
    /// As the initiating side, this pin refuses connections offered to it.
    /// </summary>
    public int ReceiveConnection(IPin pReceivePin, AMMediaType pmt) => (int)COMHelper.E_NOTIMPL;

    /// <summary>
    /// Returns S_FALSE when there is nothing to disconnect, and refuses while the filter is
    /// running. Only this pin's reference is cleared; the peer is not called.
    /// </summary>
    public int Disconnect()
    {
      lock (m_Filter.FilterLock)
      {
        if (!IsConnected)
          return (int)COMHelper.S_FALSE;
        if (m_Filter.IsActive)
          return (int)COMHelper.VFW_E_WRONG_STATE;
        Connected = null;
      }
      // The filter is notified after the lock is released.
      m_Filter.PinDisconnected();
      return (int)COMHelper.S_OK;
    }

    /// <summary>
    /// ppPin is null when the pin is not connected.
    /// </summary>
    public int ConnectedTo(out IPin ppPin)
    {
      ppPin = Connected;
      return IsConnected ? (int)COMHelper.S_OK : (int)COMHelper.VFW_E_NOT_CONNECTED;
    }

    public int ConnectionMediaType(AMMediaType pmt)
    {
      if (!IsConnected)
        return (int)COMHelper.VFW_E_NOT_CONNECTED;
      pmt.Set(CurrentMediaType);
      return (int)COMHelper.S_OK;
    }

    public int QueryPinInfo(out PinInfo pInfo)
    {
      pInfo = new PinInfo { filter = m_Filter, dir = m_direction, name = Name };
      return (int)COMHelper.S_OK;
    }

    public int QueryDirection(out PinDirection pPinDir)
    {
      pPinDir = m_direction;
      return (int)COMHelper.S_OK;
    }

    public int QueryId(out string Id)
    {
      Id = Name;
      return (int)COMHelper.S_OK;
    }

    /// <summary>
    /// Any result other than S_OK from CheckMediaType, including an error, is reported as S_FALSE.
    /// </summary>
    public int QueryAccept(AMMediaType pmt) => CheckMediaType(pmt) == (int)COMHelper.S_OK ? (int)COMHelper.S_OK : (int)COMHelper.S_FALSE;

    public int EnumMediaTypes(out IEnumMediaTypes ppEnum)
    {
      ppEnum = new EnumMediaTypes(this);
      return (int)COMHelper.S_OK;
    }

    public int QueryInternalConnections(IntPtr ppPins, ref int nPin) => (int)COMHelper.E_NOTIMPL;

    public virtual int EndOfStream() => (int)COMHelper.E_NOTIMPL;

    public virtual int BeginFlush() => (int)COMHelper.E_NOTIMPL;

    public virtual int EndFlush() => (int)COMHelper.E_NOTIMPL;

    /// <summary>
    /// New segments are accepted and ignored.
    /// </summary>
    public virtual int NewSegment(long tStart, long tStop, double dRate) => (int)COMHelper.S_OK;
  }

  /// <summary>
  /// Output pin of a source filter: it gets an allocator sized by DecideBufferSize, and while the
  /// filter is active a worker thread fills samples with FillBuffer and delivers them downstream.
  /// S_FALSE from FillBuffer ends the stream.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public abstract class SourceStream : BasePin
  {
    /// <summary>
    /// Set by CompleteConnect only after DecideBufferSize succeeds; null until the first successful
    /// connection.
    /// </summary>
    private IMemAllocatorImpl m_allocator;
    /// <summary>
    /// The peer's sample-receiving interface; Receive is called on it for each filled sample.
    /// </summary>
    private IMemInputPin m_input;
    private Thread m_thread;
    /// <summary>
    /// Written by the thread that calls Inactive and read by the worker, hence volatile.
    /// </summary>
    private volatile bool m_stop;
    /// <summary>
    /// The end time of the last delivered sample, which is the default start time of the next one.
    /// </summary>
    private long m_sampleTime;

    protected SourceStream(string _name, BaseSourceFilter _filter)
      : base(_name, _filter, PinDirection.Output)
    {
    }

    /// <summary>Sets the allocator's buffer count and size.</summary>
    public abstract int DecideBufferSize(ref IMemAllocatorImpl pAlloc, ref AllocatorProperties prop);

    /// <summary>Fills a sample with the next media data.</summary>
    public abstract int FillBuffer(ref IMediaSampleImpl _sample);

    /// <summary>
    /// The peer must expose IMemInputPin. Its allocator requirements seed prop, and
    /// DecideBufferSize may change both prop and the allocator itself. A negative result makes
    /// Connect undo the connection. NotifyAllocator's result becomes Connect's result.
    /// </summary>
    protected override int CompleteConnect(IPin pReceivePin)
    {
      m_input = pReceivePin as IMemInputPin;
      if (m_input == null)
        return (int)COMHelper.E_FAIL;
      var alloc = new IMemAllocatorImpl();
      var prop = new AllocatorProperties();
      m_input.GetAllocatorRequirements(prop);
      int hr = DecideBufferSize(ref alloc, ref prop);
      if (hr < 0)
        return hr;
      m_allocator = alloc;
      return m_input.NotifyAllocator(alloc, false);
    }

    /// <summary>
    /// An unconnected pin has nothing to stream, so activation succeeds without starting a thread.
    /// </summary>
    internal override int Active()
    {
      if (!IsConnected)
        return (int)COMHelper.S_OK;
      // Committing allocates the buffers; if it fails, no thread starts and the error reaches the
      // filter.
      int hr = m_allocator.Commit();
      if (hr < 0)
        return hr;
      m_stop = false;
      // Each run starts its default timestamps from zero.
      m_sampleTime = 0;
      // A background thread does not keep the process alive if the filter is never stopped.
      m_thread = new Thread(DoBufferProcessingLoop) { IsBackground = true, Name = Name };
      m_thread.Start();
      return (int)COMHelper.S_OK;
    }

    internal override void Inactive()
    {
      // The worker leaves after the sample it is filling (FillBuffer sees the filter stopping), or when the
      // decommitted allocator has no sample to give.
      m_stop = true;
      // Decommit wakes a worker blocked in GetSample, which then gets null and leaves the loop.
      m_allocator?.Decommit();
      // When Inactive runs on the worker itself, joining would wait forever, so the join is
      // skipped.
      if (m_thread != null && m_thread != Thread.CurrentThread)
        m_thread.Join();
      m_thread = null;
    }

    private void DoBufferProcessingLoop()
    {
      // The frame duration from the connection's video info is the default length of each sample.
      long frameTime = CurrentMediaType.GetVideoInfo().AvgTimePerFrame;
      while (!m_stop)
      {
        var sample = m_allocator.GetSample();
        if (sample == null)
          break;
        int hr;
        try
        {
          hr = FillBuffer(ref sample);
          // A sample filled after stopping began is released without being delivered. hr stays
          // S_OK, so the loop condition ends the thread.
          if (hr == (int)COMHelper.S_OK && !m_stop)
          {
            // Samples that FillBuffer left unstamped get back-to-back times. With AvgTimePerFrame
            // of 400000 (100 ns units), the first sample spans 0 to 400000 and the next spans
            // 400000 to 800000.
            if (!sample.TimeSet)
              sample.SetTime(m_sampleTime, m_sampleTime + frameTime);
            // The stop time becomes the next default start, whether it was set here or by
            // FillBuffer.
            sample.GetTime(out _, out m_sampleTime);
            hr = m_input.Receive(sample);
          }
        }
        finally
        {
          // The sample goes back to the allocator even if FillBuffer or Receive throws. The
          // exception still ends the thread.
          m_allocator.ReleaseBuffer(sample);
        }
        // S_FALSE from FillBuffer and any Receive result other than S_OK both end streaming. End
        // of stream is signalled downstream only when the stop did not come from Inactive.
        if (hr != (int)COMHelper.S_OK)
        {
          if (!m_stop)
            Connected?.EndOfStream();
          break;
        }
      }
    }
  }

  /// <summary>A media sample whose buffer comes from an IMemAllocatorImpl.</summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public class IMediaSampleImpl : IMediaSample
  {
    /// <summary>
    /// Memory owned by the allocator; the sample only points into it and never frees it.
    /// </summary>
    private readonly IntPtr m_buffer;
    private readonly int m_size;
    /// <summary>
    /// The count of valid bytes, kept between 0 and m_size by SetActualDataLength.
    /// </summary>
    private int m_length;
    private long m_start, m_stop;
    private bool m_syncPoint, m_preroll, m_discontinuity;

    internal IMediaSampleImpl(IntPtr buffer, int size)
    {
      m_buffer = buffer;
      m_size = size;
    }

    internal bool TimeSet { get; private set; }

    /// <summary>
    /// GetSample calls this on each reuse, so no length or flags carry over from the previous use.
    /// Start and stop values remain, but with TimeSet false GetTime reports them as not set.
    /// </summary>
    internal void Clear()
    {
      m_length = 0;
      TimeSet = m_syncPoint = m_preroll = m_discontinuity = false;
    }

    public int GetPointer(out IntPtr ppBuffer)
    {
      ppBuffer = m_buffer;
      return (int)COMHelper.S_OK;
    }

    public int GetSize() => m_size;

    public int GetTime(out long pTimeStart, out long pTimeEnd)
    {
      pTimeStart = m_start;
      pTimeEnd = m_stop;
      // The stored times are returned even when not set, together with the error code.
      return TimeSet ? (int)COMHelper.S_OK : unchecked((int)0x80040249); // VFW_E_SAMPLE_TIME_NOT_SET
    }

    /// <summary>
    /// A null start marks the time as not set. A null end defaults to start + 1: SetTime(1000,
    /// null) gives 1000 to 1001.
    /// </summary>
    public int SetTime(DsLong pTimeStart, DsLong pTimeEnd)
    {
      TimeSet = pTimeStart != null;
      m_start = pTimeStart ?? 0;
      m_stop = pTimeEnd ?? m_start + 1;
      return (int)COMHelper.S_OK;
    }

    public int IsSyncPoint() => m_syncPoint ? (int)COMHelper.S_OK : (int)COMHelper.S_FALSE;

    public int SetSyncPoint(bool bIsSyncPoint)
    {
      m_syncPoint = bIsSyncPoint;
      return (int)COMHelper.S_OK;
    }

    public int IsPreroll() => m_preroll ? (int)COMHelper.S_OK : (int)COMHelper.S_FALSE;

    public int SetPreroll(bool bIsPreroll)
    {
      m_preroll = bIsPreroll;
      return (int)COMHelper.S_OK;
    }

    public int GetActualDataLength() => m_length;

    public int SetActualDataLength(int len)
    {
      // An out-of-range length is rejected and leaves the current length unchanged.
      if (len < 0 || len > m_size)
        return (int)COMHelper.E_INVALIDARG;
      m_length = len;
      return (int)COMHelper.S_OK;
    }

    public int GetMediaType(out IntPtr ppMediaType)
    {
      ppMediaType = IntPtr.Zero;
      // S_FALSE with a zero pointer reports that the sample carries no media type change.
      return (int)COMHelper.S_FALSE;
    }

    public int SetMediaType(AMMediaType pMediaType) => (int)COMHelper.E_NOTIMPL;

    public int IsDiscontinuity() => m_discontinuity ? (int)COMHelper.S_OK : (int)COMHelper.S_FALSE;

    public int SetDiscontinuity(bool bDiscontinuity)
    {
      m_discontinuity = bDiscontinuity;
      return (int)COMHelper.S_OK;
    }

    public int GetMediaTime(out long pTimeStart, out long pTimeEnd)
    {
      pTimeStart = pTimeEnd = 0;
      // Media times are never stored, so this always reports them as not set.
      return unchecked((int)0x80040251); // VFW_E_MEDIA_TIME_NOT_SET
    }

    public int SetMediaTime(DsLong pTimeStart, DsLong pTimeEnd) => (int)COMHelper.E_NOTIMPL;
  }

  /// <summary>An allocator of media samples in unmanaged memory.</summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public class IMemAllocatorImpl : IMemAllocator
  {
    /// <summary>
    /// Settings applied by the next Commit; SetProperties changes them only while the allocator is
    /// not committed.
    /// </summary>
    private readonly AllocatorProperties m_props = new AllocatorProperties();
    private readonly object m_lock = new object();
    /// <summary>
    /// Samples waiting to be handed out. Together with m_buffers, it tells when every sample has
    /// come back.
    /// </summary>
    private System.Collections.Generic.Queue<IMediaSampleImpl> m_free;
    private IntPtr[] m_buffers;
    private bool m_committed;

    /// <summary>
    /// The buffer count and alignment are raised to at least 1; size and prefix are taken as given.
    /// Commit allocates cbBuffer bytes per buffer, and cbAlign and cbPrefix are only recorded and
    /// reported.
    /// </summary>
    public int SetProperties(AllocatorProperties pRequest, AllocatorProperties pActual)
    {
      lock (m_lock)
      {
        if (m_committed)
          return (int)COMHelper.VFW_E_WRONG_STATE;
        m_props.cBuffers = Math.Max(1, pRequest.cBuffers);
        m_props.cbBuffer = pRequest.cbBuffer;
        m_props.cbAlign = Math.Max(1, pRequest.cbAlign);
        m_props.cbPrefix = pRequest.cbPrefix;
        return GetProperties(pActual);
      }
    }

    public int GetProperties(AllocatorProperties pProps)
    {
      pProps.cBuffers = m_props.cBuffers;
      pProps.cbBuffer = m_props.cbBuffer;
      pProps.cbAlign = m_props.cbAlign;
      pProps.cbPrefix = m_props.cbPrefix;
      return (int)COMHelper.S_OK;
    }

    /// <summary>
    /// A second Commit while committed does nothing. Otherwise cBuffers buffers of cbBuffer bytes
    /// are allocated, each wrapped in one free sample: cBuffers 3 gives 3 free samples.
    /// </summary>
    public int Commit()
    {
      lock (m_lock)
      {
        if (m_committed)
          return (int)COMHelper.S_OK;
        m_buffers = new IntPtr[m_props.cBuffers];
        m_free = new System.Collections.Generic.Queue<IMediaSampleImpl>();
        for (int i = 0; i < m_buffers.Length; i++)
        {
          m_buffers[i] = Marshal.AllocHGlobal(m_props.cbBuffer);
          m_free.Enqueue(new IMediaSampleImpl(m_buffers[i], m_props.cbBuffer));
        }
        m_committed = true;
        return (int)COMHelper.S_OK;
      }
    }

    /// <summary>
    /// Waiting GetSample calls wake and return null. The memory is freed now only if every sample
    /// is back; otherwise the last ReleaseBuffer frees it.
    /// </summary>
    public int Decommit()
    {
      lock (m_lock)
      {
        m_committed = false;
        Monitor.PulseAll(m_lock);
        FreeWhenAllReturned();
        return (int)COMHelper.S_OK;
      }
    }

    /// <summary>
    /// The time and flag arguments are ignored; after a decommit no sample is given and
    /// VFW_E_WRONG_STATE is returned.
    /// </summary>
    public int GetBuffer(out IMediaSample ppBuffer, IntPtr pStartTime, IntPtr pEndTime, int dwFlags)
    {
      ppBuffer = GetSample();
      return ppBuffer != null ? (int)COMHelper.S_OK : (int)COMHelper.VFW_E_WRONG_STATE;
    }

    /// <summary>Waits for a free sample; null once the allocator is decommitted.</summary>
    public IMediaSampleImpl GetSample()
    {
      lock (m_lock)
      {
        // Waiting in a loop re-checks both conditions after each wake, because PulseAll can wake
        // several waiters for a single returned sample.
        while (m_committed && m_free.Count == 0)
          Monitor.Wait(m_lock);
        if (!m_committed)
          return null;
        var sample = m_free.Dequeue();
        sample.Clear();
        return sample;
      }
    }

    public int ReleaseBuffer(IMediaSample pBuffer)
    {
      lock (m_lock)
      {
        // The cast accepts only samples created by this allocator; any other IMediaSample throws.
        m_free.Enqueue((IMediaSampleImpl)pBuffer);
        Monitor.PulseAll(m_lock);
        // After a decommit, each return checks whether this was the last outstanding sample.
        if (!m_committed)
          FreeWhenAllReturned();
        return (int)COMHelper.S_OK;
      }
    }

    /// <summary>
    /// Memory is freed only once every sample is back in m_free, so no sample still in use points
    /// at freed memory. With 3 buffers and 2 returned it waits, and the third return frees all
    /// three. Clearing m_buffers makes later calls do nothing.
    /// </summary>
    private void FreeWhenAllReturned()
    {
      if (m_buffers == null || m_free.Count < m_buffers.Length)
        return;
      foreach (var buffer in m_buffers)
        Marshal.FreeHGlobal(buffer);
      m_buffers = null;
      m_free.Clear();
    }
  }
}
