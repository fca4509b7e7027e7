using Lantedor.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Memory;
using Lantedor.Sdk.DirectShowFilter.DirectShow;
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Lantedor.Sdk.DirectShowFilter;

/// <summary>
/// Main direct show's source filter class.
/// </summary>
[ComVisible(true), Guid("170BB172-4FD1-4eb5-B6F6-A834B344268F")]
[AMovieSetup("Lantedor SecurityCenter Live Source Filter", Merit.Normal, "860BB310-5D01-11d0-BD3B-00A0C911CE86")]
public class ImageSourceFilter : BaseSourceFilter, IFileSourceFilter, IAMFilterMiscFlags
{
    /// <summary>
    /// The resolver is created once per process, before any filter instance exists.
    /// </summary>
    static ImageSourceFilter() => s_instance = new();

    /// <summary>
    /// AM_FILTER_MISC_FLAGS_IS_SOURCE.
    /// </summary>
    private const int AmFilterMiscFlagsIsSource = 2;

    private readonly Lantedor.Diagnostics.Logging.ILogger m_logger;

    private string m_currentUrl = "";
    private FilterParameters m_filterParameters;
    private ImageSourceStream m_sourceStream;
    private static AssemblyResolver s_instance;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageSourceFilter"/> class.
    /// </summary>
    public ImageSourceFilter()
        // The base class requires a name.
        : base("Lantedor SecurityCenter Live Source Filter")
    {
        // Logging is initialized before the instance logger is created.
        LogTargetManager.Instance.Init();
        m_logger = GlobalLogManager.CreateInstanceLogger(this);
        // The resizer is initialized with the directory containing this assembly.
        m_resizer.Initialize(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
    }

    /// <summary>
    /// Gets a value indicating whether file playback is activated.
    /// </summary>
    public bool FilePlayback => m_playbackFilter != null;

    /// <summary>
    /// Gets or sets the parameters related to the filter.
    /// </summary>
    public FilterParameters FilterParameters
    {
        get => m_filterParameters;

        private set => m_filterParameters = value;
    }

    /// <summary>
    /// 500,000 units of 100 ns is 50 ms, which is 20 frames per second.
    /// </summary>
    long m_nAvgTimePerFrame = 500000;

    /// <summary>
    /// Gets or sets the average time per frame of video.
    /// </summary>
    public long AvgTimePerFrame
    {
        get => m_nAvgTimePerFrame;

        set => m_nAvgTimePerFrame = value;
    }

    /// <summary>
    /// The filter's configuration.
    /// </summary>
    private DirectShowFilterConfig m_configuration;

    /// <summary>
    /// The filter's configuration.
    /// </summary>
    public DirectShowFilterConfig Configuration
    {
        get => m_configuration;

        set => m_configuration = value;
    }

    /// <summary>
    /// Gets the source stream.
    /// </summary>
    public ImageSourceStream SourceStream => m_sourceStream;

    /// <summary>
    /// The current MediaType of the buffer.
    /// </summary>
    private Guid m_currentMediaType;

    /// <summary>
    /// The current output bitmap information header.
    /// </summary>
    private BitmapInfoHeader m_currentOutput;

    /// <summary>
    /// Gets the bitmap information header of the current output.
    /// </summary>
    public BitmapInfoHeader CurrentOutput => m_currentOutput;

    /// <summary>
    /// The filter live management.
    /// </summary>
    private LiveFilter m_liveFilter;

    /// <summary>
    /// The var for the current file.
    /// </summary>
    private PlaybackFilter m_playbackFilter;

    #region IFileSourceFilter Members

    /// <summary>
    /// Loads the given stream url.
    /// </summary>
    /// <param name="url">Stream url</param>
    /// <param name="pmt">A pointer to an AM_MEDIA_TYPE structure </param>
    /// <returns>If this method successfully completes, it returns S_OK. Otherwise, it returns an error code.</returns>
    public int Load([In, MarshalAs(UnmanagedType.LPWStr)] string url,
        [In, Optional, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt)
    {
        if (string.IsNullOrEmpty(url))
        {
            return (int)COMHelper.E_POINTER;
        }

        // The password is masked before logging so credentials in the URL never reach the trace
        // output. The unmasked url is still the one stored and parsed.
        // A URL without a user (a file) has no password to mask, and UriBuilder refuses a password alone.
        var uriBuilder = new UriBuilder(Uri.EscapeUriString(url));
        if (uriBuilder.UserName.Length > 0)
        {
            uriBuilder.Password = "*******";
        }

        m_logger.TraceInformation("Load {0}: ", Uri.UnescapeDataString(uriBuilder.ToString()));

        // Loading a new source while the graph is running or paused is refused.
        if (IsActive)
        {
            return (int)COMHelper.VFW_E_WRONG_STATE;
        }

        int nResult;

        try
        {
            // The configuration file sits next to the assembly with the .dll suffix replaced by
            // .gconfig.
            var configLocation = Assembly.GetExecutingAssembly().Location.Replace(".dll", ".gconfig");
            m_configuration = GlobalConfigurationManager.Instance.GetConfigurationSection<DirectShowFilterConfig>(configLocation);

            m_currentUrl = url;
            m_filterParameters = new FilterParameters(m_configuration, url);

            // An empty ArchiveFile selects live mode. Otherwise a playback filter is chosen, and
            // OverwriteFileFps decides between sending every frame and normalizing the frame rate.
            if (string.IsNullOrEmpty(m_filterParameters.ArchiveFile))
            {
                m_liveFilter = new LiveFilter(this);
                nResult = m_liveFilter.Load();
            }
            else
            {
                if (!m_configuration.OverwriteFileFps)
                {
                    m_playbackFilter = new AllFramePlaybackFilter(this);
                }
                else
                {
                    m_playbackFilter = new NormalizePlaybackFilter(this);
                }
                nResult = m_playbackFilter.Load();
            }
        }
        catch (Exception ex)
        {
            m_logger.TraceError(ex, "Exception Load");
            return (int)COMHelper.E_FAIL;
        }

        return nResult;
    }

    /// <summary>
    /// Retrieves the current file name.
    /// </summary>
    /// <param name="url">The current URL source.</param>
    /// <param name="pmt">The media type.</param>
    /// <returns>If this method successfully completes, it returns S_OK. Otherwise, it returns an error code.</returns>
    public int GetCurFile([Out, MarshalAs(UnmanagedType.LPWStr)] out string url,
        [Out, Optional, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt)
    {
        m_logger.TraceInformation("GetCurFile");

        url = m_currentUrl;
        if (pmt != null)
        {
            // This assumes the output pin already exists. The pin is created in OnInitializePins.
            pmt.Set(Pins[0].CurrentMediaType);
        }

        return (int)COMHelper.NOERROR;
    }

    /// <summary>
    /// Stop the filter and close resource.
    /// </summary>
    /// <returns></returns>
    public override int Stop()
    {
        var hr = base.Stop();

        // Only one of the live and playback filters is expected to be set. Live mode takes
        // precedence here and in Pause and Run.
        if (m_liveFilter != null)
        {
            m_liveFilter.Stop();
        }
        else
        {
            m_playbackFilter?.Stop();
        }

        // Stop disposes the filter, so a later Run will need the resources to be rebuilt.
        Dispose();
        return hr;
    }

    /// <summary>
    /// Add a pause to the filter.
    /// </summary>
    /// <returns></returns>
    public override int Pause()
    {
        var hr = base.Pause();

        if (m_liveFilter != null)
        {
            m_liveFilter.Pause();
        }
        else
        {
            m_playbackFilter?.Pause();
        }

        return hr;
    }

    /// <summary>
    /// Run the filter.
    /// </summary>
    /// <param name="tStart">time to run the filter.</param>
    /// <returns></returns>
    public override int Run(long tStart)
    {
        var hr = base.Run(tStart);

        if (m_liveFilter != null)
        {
            m_liveFilter.Run();
        }
        else
        {
            m_playbackFilter?.Run();
        }

        return hr;
    }

    /// <summary>
    /// Called when the last pin connection has been removed.
    /// </summary>
    public override void LastPinRemoved()
    {
        base.LastPinRemoved();

        ((IDisposable)m_bufferPool).Dispose();
        m_resizer.Dispose();

        // Fresh instances are made so that a later connection can fill buffers again.
        m_bufferPool = new MemoryBufferPool("ImageSourceFilter");
        m_resizer = new();
        m_resizer.Initialize(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

        if (m_liveFilter != null)
        {
            m_liveFilter.Dispose();
            m_liveFilter = null;
        }
        else if (m_playbackFilter != null)
        {
            m_playbackFilter.Dispose();
            m_playbackFilter = null;
        }
    }

    #endregion

    #region IPin Members

    /// <summary>
    /// Get the supported media type (RGB32 and RGB24).
    /// </summary>
    /// <param name="position">The media type index .</param>
    /// <param name="mediaType">The media type.</param>
    /// <returns></returns>
    public int GetMediaType(int position, ref AMMediaType mediaType)
    {
        // Position 0 is RGB32 and position 1 is RGB24. Anything from 2 upward returns
        // VFW_S_NO_MORE_ITEMS.
        if (position < 0)
        {
            return (int)COMHelper.E_INVALIDARG;
        }

        // Copy the valid mediaType to the buffer
        mediaType.majorType = MediaType.Video;
        mediaType.formatType = FormatType.VideoInfo;

        var viHeader = new VideoInfoHeader();
        viHeader.AvgTimePerFrame = m_nAvgTimePerFrame;
        viHeader.SrcRect = new DsRect();
        viHeader.TargetRect = new DsRect();
        viHeader.BmiHeader = new BitmapInfoHeader();
        viHeader.BmiHeader.Size = Marshal.SizeOf(typeof(BitmapInfoHeader));
        // The advertised size comes from the URL parameters, so Load must have run before
        // enumeration.
        viHeader.BmiHeader.Width = m_filterParameters.Cx;
        viHeader.BmiHeader.Height = m_filterParameters.Cy;
        viHeader.BmiHeader.Compression = 0;
        viHeader.BmiHeader.Planes = 1;

        switch (position)
        {
            case 0:
                viHeader.BmiHeader.BitCount = 32;
                mediaType.subType = MediaSubType.RGB32;
                break;
            case 1:
                viHeader.BmiHeader.BitCount = 24;
                mediaType.subType = MediaSubType.RGB24;
                break;
            default:
                return (int)COMHelper.VFW_S_NO_MORE_ITEMS;
        }

        // For example, 640x480 at 32 bpp gives 1,228,800 bytes and at 24 bpp gives 921,600 bytes.
        // No row padding is added.
        viHeader.BmiHeader.ImageSize = viHeader.BmiHeader.Width * viHeader.BmiHeader.Height * viHeader.BmiHeader.BitCount / 8;
        AMMediaType.SetFormat(ref mediaType, ref viHeader);

        mediaType.fixedSizeSamples = true;
        mediaType.sampleSize = viHeader.BmiHeader.ImageSize;

        return (int)COMHelper.NOERROR;
    }

    /// <summary>
    /// Set the using media type (RGB32 or RGB24).
    /// </summary>
    /// <param name="mt">The media type.</param>
    /// <returns></returns>
    public int SetMediaType(AMMediaType mt)
    {
        m_currentMediaType = mt.subType;
        // The output header kept here drives the destination size and format in
        // FillBufferFromFrame.
        m_currentOutput = (BitmapInfoHeader)mt;
        if (m_currentMediaType == MediaSubType.RGB24)
        {
            m_logger.TraceInformation("SetMediaType MediaSubType.RGB24");
        }
        else
        {
            m_logger.TraceInformation("SetMediaType MediaSubType.RGB32");
        }
        return (int)COMHelper.NOERROR;
    }

    /// <summary>
    /// Check if the given MediaType is supported (RGB24 or RGB32).
    /// </summary>
    /// <param name="mediaType">The current media type.</param>
    /// <returns>If it is supported, return NOERROR. Otherwise, return E_FAIL.</returns>
    public int CheckMediaType(AMMediaType mediaType)
    {
        if (mediaType.majorType != MediaType.Video)
        {
            m_logger.TraceInformation("CheckMediaType Refused mediaType.majorType = {0}", mediaType.majorType);
            return (int)COMHelper.E_FAIL;
        }

        if (mediaType.formatType != FormatType.VideoInfo)
        {
            m_logger.TraceInformation("CheckMediaType Refused mediaType.formatType = {0}", mediaType.formatType);
            return (int)COMHelper.E_FAIL;
        }

        if (mediaType.subType == MediaSubType.RGB32 ||
            mediaType.subType == MediaSubType.RGB24)
        {
            m_logger.TraceInformation("CheckMediaType Ok");
            return (int)COMHelper.NOERROR;
        }
        else
        {
            m_logger.TraceInformation("CheckMediaType Refused mediaType.subType = {0}", mediaType.subType);
            return (int)COMHelper.E_FAIL;
        }
    }

    /// <summary>
    /// Set the output media sample buffer size.
    /// </summary>
    /// <param name="pAlloc">The media sample allocator.</param>
    /// <param name="prop">The allocator properties.</param>
    /// <returns>If the buffer size is correctly set, NOERROR is returned. Otherwise, E_FAIL is returned.</returns>
    public int DecideBufferSize(ref IMemAllocatorImpl pAlloc, ref AllocatorProperties prop)
    {
        var propIn = new AllocatorProperties();
        var bitmap = (BitmapInfoHeader)Pins[0].CurrentMediaType;

        // Three buffers are used when the downstream allocator leaves the count at zero.
        if (prop.cBuffers == 0)
        {
            prop.cBuffers = 3;
        }

        // The larger of the computed bitmap size and the header's ImageSize is used, so that a
        // header reporting 0 still gets a buffer.
        prop.cbBuffer = bitmap.GetBitmapSize();
        if (prop.cbBuffer < bitmap.ImageSize)
        {
            prop.cbBuffer = bitmap.ImageSize;
        }

        int hr = pAlloc.SetProperties(prop, propIn);
        // The allocator may grant less than requested. A buffer smaller than one frame is
        // rejected.
        if (propIn.cbBuffer < prop.cbBuffer)
        {
            return (int)COMHelper.E_FAIL;
        }

        return hr;
    }

    /// <summary>
    /// Fills a given media sample buffer with the stream data.
    /// </summary>
    /// <param name="_sample">The media sample.</param>
    /// <returns>Returns NOERROR, otherwise, E_FAIL.</returns>
    public int FillBuffer(ref IMediaSampleImpl _sample)
    {
        // Playback is checked first. With neither filter loaded there is nothing to deliver.
        if (m_playbackFilter != null)
        {
            return m_playbackFilter.FillBuffer(ref _sample);
        }
        else if (m_liveFilter != null)
        {
            return m_liveFilter.FillBuffer(ref _sample);
        }

        return (int)COMHelper.E_FAIL;
    }
    #endregion

    #region IAMFilterMiscFlags Members

    /// <summary>
    /// Get the miscellaneous flags of the filter: it is a source filter.
    /// </summary>
    /// <returns>Always returns the source filter flag.</returns>
    public int GetMiscFlags()
    {
        // Flag value 2 marks this filter as a source filter to the graph.
        return AmFilterMiscFlagsIsSource;
    }

    #endregion

    #region IMediaPosition Members

    /// <summary>
    /// Only return valid if the current file is not live.
    /// </summary>
    public int GetDuration(out long pDuration)
    {
        // Live sources have no timeline, so every position query returns 0 with S_FALSE.
        pDuration = 0;

        if (m_playbackFilter == null)
        {
            return (int)COMHelper.S_FALSE;
        }

        return m_playbackFilter.GetDuration(out pDuration);
    }

    /// <summary>
    /// Only return valid if the current file is not live.
    /// </summary>
    public int GetStartPosition(out long pStart)
    {
        pStart = 0;

        if (m_playbackFilter == null)
        {
            return (int)COMHelper.S_FALSE;
        }

        return m_playbackFilter.GetStartPosition(out pStart);
    }

    /// <summary>
    /// Only return valid if the current file is not live.
    /// </summary>
    public int GetStopPosition(out long pStop)
    {
        pStop = 0;

        if (m_playbackFilter == null)
        {
            return (int)COMHelper.S_FALSE;
        }

        return m_playbackFilter.GetStopPosition(out pStop);
    }

    /// <summary>
    /// Only return valid if the current file is not live.
    /// </summary>
    public int GetCurrentPosition(out long pCurrent)
    {
        pCurrent = 0;

        if (m_playbackFilter == null)
        {
            return (int)COMHelper.S_FALSE;
        }

        return m_playbackFilter.GetCurrentPosition(out pCurrent);
    }

    /// <summary>
    /// Seek the current stream to the specified position.
    /// </summary>
    /// <param name="seekTime">Position in the stream.</param>
    public void Seek(long seekTime)
    {
        // Seeking and rate changes are silently ignored for live streams.
        if (m_playbackFilter == null)
        {
            return;
        }

        m_playbackFilter.Seek(seekTime);
    }

    /// <summary>
    /// Sets the playback rate.
    /// </summary>
    /// <param name="rate">The playback rate.</param>
    public void SetRate(double rate)
    {
        if (m_playbackFilter == null)
        {
            return;
        }

        m_playbackFilter.SetRate(rate);
    }

    /// <summary>
    /// Gets the playback rate.
    /// </summary>
    /// <returns>The playback rate, 1 when not playing a file.</returns>
    public double GetRate()
    {
        if (m_playbackFilter == null)
        {
            // Live streams always report normal speed.
            return 1;
        }

        return m_playbackFilter.GetRate();
    }

    #endregion

    #region abstract Member

    /// <summary>
    /// Initialize the filter sources.
    /// </summary>
    /// <returns>If the filters has been initialized.</returns> 
    protected override int OnInitializePins()
    {
        m_sourceStream = new ImageSourceStream("Output", this);
        AddPin(m_sourceStream);

        return (int)COMHelper.NOERROR;
    }

    /// <summary>
    /// Registers the filter to the registry.
    /// </summary>
    /// <param name="hr"></param>
    /// <param name="_reginfo"></param>
    /// <param name="_mapper2"></param>
    /// <returns></returns>
    protected override int AfterInstall(HRESULT hr, ref RegFilter2 _reginfo, ref IFilterMapper2 _mapper2)
    {
        RegistryKey _regkey = null;
        try
        {
            // Add scnp key with source filter key
            _regkey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("scnp");

            GetClassID(out Guid clsid);

            // The CLSID is written in braces format, as the "B" specifier produces.
            _regkey.SetValue("Source Filter", clsid.ToString("B"));

            _regkey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("SCArchiveSourceFilter");
            _regkey.SetValue("Source Filter", clsid.ToString("B"));

            // Add .g64 extension with source filter key
            _regkey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"Media Type\Extensions\" + ".G64");
            _regkey.SetValue("Source Filter", clsid.ToString("B"));

            hr = COMHelper.NOERROR;
        }
        catch (Exception _ex)
        {
            // A registry failure is turned into an HRESULT and passed to the base class.
            hr = (HRESULT)Marshal.GetHRForException(_ex);
            m_logger.TraceError(_ex, "Exception AfterInstall");
        }
        finally
        {
            // _regkey is reassigned for each key, so this block closes only the last one opened.
            if (_regkey != null)
            {
                _regkey.Close();
            }
        }
        return base.AfterInstall(hr, ref _reginfo, ref _mapper2);
    }

    /// <summary>
    /// Called before the filter is uninstalled.
    /// </summary>
    /// <param name="_mapper2"></param>
    /// <returns></returns>
    protected override int BeforeUninstall(ref IFilterMapper2 _mapper2)
    {
        try
        {
            // Only the scnp key is removed here.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(@"scnp");
        }
        catch (Exception _ex)
        {
            m_logger.TraceError(_ex, "Exception BeforeUninstall");
        }

        return base.BeforeUninstall(ref _mapper2);
    }
    #endregion

    #region Helper

    private Lantedor.Codec.Interop.BitmapResize m_resizer = new();

    private IBufferPool m_bufferPool = new MemoryBufferPool("ImageSourceFilter");

    /// <summary>
    /// Fill the buffer of a sample with the image of the given frame.
    /// </summary>
    /// <param name="frame">The decoded frame to fill the sample's buffer.</param>
    /// <param name="sampleBuffer">The sample buffer.</param>
    internal void FillBufferFromFrame(Lantedor.Media.Events.DecodedFrameReceivedEventArgs frame, IntPtr sampleBuffer)
    {
        // The bitmap is always 32 bpp at the decoded frame size. Conversion to RGB24 and to the
        // requested size happens only in Resize.
        using (var bitmap = new System.Drawing.Bitmap(frame.FrameContent.Size.Width, frame.FrameContent.Size.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb))
        {
            // The stand-alone frame draws its buffers from the filter's pool. It must be released
            // in the outer finally even when locking or rendering throws.
            var baFrame = frame.FrameContent.AsStandAloneFrame((ISharedBufferPool)m_bufferPool);
            try
            {
                var bmpData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    System.Drawing.Imaging.ImageLockMode.ReadWrite,
                    bitmap.PixelFormat);

                try
                {
                    // RenderToBitmap writes 32-bit pixels with a byte limit of width * height * 4,
                    // which matches the Format32bppRgb bitmap. For example, a 640x480 frame gives
                    // 1,228,800 bytes.
                    baFrame.RenderToBitmap(bmpData.Scan0, bmpData.Width * bmpData.Height * 4);

                    if (m_configuration.EnableInvert)
                    {
                        // RotateFlip cannot run while the bits are locked, so the lock is
                        // released, the image is turned, and the lock is taken again. The finally
                        // block then unlocks the new lock.
                        bitmap.UnlockBits(bmpData);

                        // Rotate180FlipX comes down to a vertical flip, which turns the image
                        // upside down.
                        bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
                        bmpData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                            System.Drawing.Imaging.ImageLockMode.ReadOnly,
                            bitmap.PixelFormat);
                    }

                    var dim = frame.FrameContent.FrameDimension;
                    // The source stride is StrideResolution.Width * 4 because the bitmap is 32
                    // bpp. The destination stride is the output width times bytes per pixel
                    // (BitCount >> 3), so 640 wide RGB24 gives 1,920 bytes per row. The source
                    // size is the cropped resolution and the target size comes from the negotiated
                    // output header.
                    m_resizer.Resize(dim.CroppedBufferResolution.Width, dim.CroppedBufferResolution.Height,
                        dim.StrideResolution.Width * 4, 32, bmpData.Scan0, m_currentOutput.Width,
                        m_currentOutput.Height, m_currentOutput.Width * (m_currentOutput.BitCount >> 3),
                         (int)m_currentOutput.BitCount, sampleBuffer);
                }
                finally
                {
                    bitmap.UnlockBits(bmpData);
                }
            }
            finally
            {
                ((IReferencableData)baFrame).Release();
            }
        }
    }

    #endregion
}
