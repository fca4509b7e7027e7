// Stand-in (device): the vendor SDK's enumerations (values that the extension names).
namespace Lantedor.Omnicast.Sdk.Types
{
    public enum GxAppType { Unknown, Archiver, ArchiverEvent_2_2, Camera }
    public enum GxEntityType { SourceEntity }
    public enum GxRenderingMode { Direct3D, RgbRenderless, YuvRenderless }
    public enum GxVideoUsage { Live, Playback }
    public enum PlaybackSpeed { E12 = 12, E25 = 25, E33 = 33, E50 = 50, E100 = 100, E200 = 200, E300 = 300, E400 = 400, E1000 = 1000 }
    public enum PlaybackState { NotInitialized, Starting, StartingArchiver, Buffering, Play, Seeking, SeekCompleted, Advanced, AutoSwitching, ForcedArchiverSwitch, EndOfSequence, RemovedSource, Error }
    public enum QueryComparison { Inferior, Superior, GreaterOrEqual, LessOrEqual }
    public enum QuerySourceFilter { Archiver, Bookmarks }
    public enum ErrorCode { None, Unknown, UnitPlaybackUnavailable = unchecked((int)0x800401BB) }
    public enum SdkErrors { None, LoginAccessDenied, LoginFailed, ExportFailed }
    public enum ExportSessionTaskStatus { Success, Failed }
    public enum BlockReason { None }
    public enum Compression { None }
    public enum VideoCodec { None }
}
