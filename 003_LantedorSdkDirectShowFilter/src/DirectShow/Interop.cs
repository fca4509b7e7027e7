/*
 * Declares the managed mirrors of DirectShow's native enums, GUIDs and structures that the filter
 * passes across COM, laid out sequentially so they marshal field for field. DsGuid and DsLong wrap
 * a value in a class so it can travel by reference, and convert implicitly to and from it.
 * AMMediaType owns its format block in task memory: Set and SetFormat free any block it already
 * holds before allocating a new one. GetVideoInfo reads the block back only when its type and size
 * fit a video info header. GetBitmapSize pads each row to 4 bytes: a width of 641 at 24 bits gives
 * (15384 + 31) / 32 * 4 = 1924 bytes per row, times the absolute height.
 */
using System;
using System.Runtime.InteropServices;

namespace Lantedor.Sdk.DirectShowFilter.DirectShow
{
  /// <summary>FILTER_STATE, with the transient Stopping state the base filter goes through.</summary>
  public enum FilterState
  {
    Stopped = 0,
    Paused = 1,
    Running = 2,
    /// <summary>
    /// Set only inside BaseFilter.Stop while the pins go inactive; GetState reports it as Stopped.
    /// </summary>
    Stopping = 3
  }

  /// <summary>PIN_DIRECTION.</summary>
  public enum PinDirection
  {
    Input = 0,
    Output = 1
  }

  /// <summary>The merit a filter is registered with.</summary>
  public enum Merit
  {
    Normal = 0x00600000
  }

  /// <summary>AM_SEEKING_SEEKING_CAPABILITIES.</summary>
  [Flags]
  public enum AMSeekingSeekingCapabilities
  {
    CanSeekAbsolute = 0x001,
    CanSeekForwards = 0x002,
    CanSeekBackwards = 0x004,
    CanGetStopPos = 0x010,
    CanGetDuration = 0x020,
    CanPlayBackwards = 0x040,
    Source = 0x100
  }

  /// <summary>AM_SEEKING_SEEKING_FLAGS.</summary>
  [Flags]
  public enum AMSeekingSeekingFlags
  {
    NoPositioning = 0,
    AbsolutePositioning = 1,
    RelativePositioning = 2,
    /// <summary>
    /// The value 3 has the bits of both AbsolutePositioning and RelativePositioning, so a flag test
    /// for either of them also matches it.
    /// </summary>
    IncrementalPositioning = 3,
    ReturnTime = 8
  }

  /// <summary>AM_PUSHSOURCE flags.</summary>
  [Flags]
  public enum AMPushSourceFlags
  {
    None = 0
  }

  /// <summary>The media time formats.</summary>
  public static class TimeFormat
  {
    public static readonly Guid MediaTime = new Guid("7b785574-8c82-11cf-bc0c-00aa00ac74f6");
    public static readonly Guid Frame = new Guid("7b785570-8c82-11cf-bc0c-00aa00ac74f6");
  }

  /// <summary>Major media types.</summary>
  public static class MediaType
  {
    public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
  }

  /// <summary>Media subtypes.</summary>
  public static class MediaSubType
  {
    public static readonly Guid RGB24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770");
    public static readonly Guid RGB32 = new Guid("e436eb7e-524f-11ce-9f53-0020af0ba770");
  }

  /// <summary>Format block types.</summary>
  public static class FormatType
  {
    public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
  }

  /// <summary>A GUID passed by reference, which may be null.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public class DsGuid
  {
    /// <summary>
    /// The only field, so the class has the size and layout of the wrapped GUID.
    /// </summary>
    private Guid m_guid;

    public DsGuid(Guid guid) => m_guid = guid;

    public static implicit operator Guid(DsGuid g) => g.m_guid;

    public static implicit operator DsGuid(Guid g) => new DsGuid(g);
  }

  /// <summary>A 64-bit value passed by reference, which may be null.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public class DsLong
  {
    private long m_value;

    public DsLong(long value) => m_value = value;

    public static implicit operator long(DsLong l) => l.m_value;

    public static implicit operator DsLong(long l) => new DsLong(l);
  }

  /// <summary>RECT.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct DsRect
  {
    public int left;
    public int top;
    public int right;
    public int bottom;
  }

  /// <summary>BITMAPINFOHEADER.</summary>
  [StructLayout(LayoutKind.Sequential, Pack = 2)]
  public struct BitmapInfoHeader
  {
    public int Size;
    public int Width;
    public int Height;
    public short Planes;
    public short BitCount;
    public int Compression;
    public int ImageSize;
    public int XPelsPerMeter;
    public int YPelsPerMeter;
    public int ClrUsed;
    public int ClrImportant;

    /// <summary>The size of the bitmap bits, each row padded to 4 bytes.</summary>
    public int GetBitmapSize() => (Width * BitCount + 31) / 32 * 4 * Math.Abs(Height);
  }

  /// <summary>VIDEOINFOHEADER.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct VideoInfoHeader
  {
    public DsRect SrcRect;
    public DsRect TargetRect;
    public int BitRate;
    public int BitErrorRate;
    /// <summary>
    /// In 100 ns units: 25 frames per second gives 10000000 / 25 = 400000.
    /// </summary>
    public long AvgTimePerFrame;
    /// <summary>
    /// The explicit conversion of AMMediaType to BitmapInfoHeader reads this field, through
    /// GetVideoInfo.
    /// </summary>
    public BitmapInfoHeader BmiHeader;
  }

  /// <summary>ALLOCATOR_PROPERTIES.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public class AllocatorProperties
  {
    public int cBuffers;
    public int cbBuffer;
    public int cbAlign;
    public int cbPrefix;
  }

  /// <summary>PIN_INFO.</summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct PinInfo
  {
    [MarshalAs(UnmanagedType.Interface)] public IBaseFilter filter;
    public PinDirection dir;
    /// <summary>
    /// Marshalled into a fixed buffer of 128 characters; a longer string is cut to fit.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string name;
  }

  /// <summary>FILTER_INFO.</summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct FilterInfo
  {
    /// <summary>
    /// QueryFilterInfo fills this with the name given by JoinFilterGraph, or else the filter's own
    /// name.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string achName;
    [MarshalAs(UnmanagedType.IUnknown)] public object pGraph;
  }

  /// <summary>REGFILTER2, version 1, with no pins described.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct RegFilter2
  {
    public int dwVersion;
    public Merit dwMerit;
    /// <summary>
    /// Register sets only the version and merit, so this stays 0 and rgPins stays a null pointer:
    /// the filter is registered without pin data.
    /// </summary>
    public int cPins;
    public IntPtr rgPins;
  }

  /// <summary>AM_MEDIA_TYPE; the format block is kept in task memory.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public class AMMediaType
  {
    public Guid majorType;
    public Guid subType;
    /// <summary>
    /// Marshalled as a 4-byte Win32 BOOL, not as a 1-byte value.
    /// </summary>
    [MarshalAs(UnmanagedType.Bool)] public bool fixedSizeSamples;
    [MarshalAs(UnmanagedType.Bool)] public bool temporalCompression;
    public int sampleSize;
    public Guid formatType;
    public IntPtr unkPtr;
    public int formatSize;
    public IntPtr formatPtr;

    /// <summary>Copies another media type, with a copy of its format block.</summary>
    public void Set(AMMediaType mt)
    {
      // The block held so far is freed first, or overwriting the pointer would lose it.
      if (formatPtr != IntPtr.Zero)
        Marshal.FreeCoTaskMem(formatPtr);
      majorType = mt.majorType;
      subType = mt.subType;
      fixedSizeSamples = mt.fixedSizeSamples;
      temporalCompression = mt.temporalCompression;
      sampleSize = mt.sampleSize;
      formatType = mt.formatType;
      formatSize = mt.formatSize;
      // Cleared so that, when the source has no block, this type does not keep a pointer to the
      // block just freed.
      formatPtr = IntPtr.Zero;
      // The copy goes through a managed array into a new allocation, so each type owns its own
      // block and freeing one leaves the other valid.
      if (mt.formatSize > 0 && mt.formatPtr != IntPtr.Zero)
      {
        var bytes = new byte[mt.formatSize];
        Marshal.Copy(mt.formatPtr, bytes, 0, bytes.Length);
        formatPtr = Marshal.AllocCoTaskMem(bytes.Length);
        Marshal.Copy(bytes, 0, formatPtr, bytes.Length);
      }
    }

    /// <summary>Stores a video info header as the media type's format block.</summary>
    public static void SetFormat(ref AMMediaType mt, ref VideoInfoHeader vih)
    {
      if (mt.formatPtr != IntPtr.Zero)
        Marshal.FreeCoTaskMem(mt.formatPtr);
      // Only the block and its size change; a caller must also set formatType to VideoInfo, or
      // GetVideoInfo ignores the block.
      mt.formatSize = Marshal.SizeOf(typeof(VideoInfoHeader));
      mt.formatPtr = Marshal.AllocCoTaskMem(mt.formatSize);
      // The target memory is freshly allocated, so there are no old contents to destroy.
      Marshal.StructureToPtr(vih, mt.formatPtr, false);
    }

    /// <summary>The video info header of the format block, or an empty one.</summary>
    public VideoInfoHeader GetVideoInfo()
    {
      // The size check keeps PtrToStructure from reading past the block; in any of these cases the
      // result is a zeroed header, so the bitmap header taken from it has zero width, height and
      // bit count.
      if (formatType != FormatType.VideoInfo || formatPtr == IntPtr.Zero || formatSize < Marshal.SizeOf(typeof(VideoInfoHeader)))
        return new VideoInfoHeader();
      return (VideoInfoHeader)Marshal.PtrToStructure(formatPtr, typeof(VideoInfoHeader));
    }

    /// <summary>The bitmap header of a video media type.</summary>
    public static explicit operator BitmapInfoHeader(AMMediaType mt) => mt.GetVideoInfo().BmiHeader;
  }
}
