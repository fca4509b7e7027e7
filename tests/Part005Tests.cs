using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Lantedor.Sdk;
using Lantedor.Sdk.Media.Bridge;
using Lantedor.Sdk.Media.Bridge.AnalogMonitor;
using Lantedor.Sdk.Media.Bridge.Export;
using Lantedor.Sdk.Media.Bridge.Ptz;
using Lantedor.Sdk.Media.Bridge.Video;
using Xunit;
using BridgeEngine = Lantedor.Sdk.Bridge.Engine;
using BridgeSdkException = Lantedor.Sdk.Bridge.SdkException;
using Internal = Lantedor.Sdk.Media;

namespace Lantedor.Tests
{
    /// <summary>Part 005: the public media SDK facade over the internal media SDK's stand-ins.</summary>
    public class Part005Tests : IDisposable
    {
        /// <summary>
        /// This is the upper bound for every asynchronous wait here. A timeout fails the assertion
        /// instead of blocking the run.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
        /// <summary>
        /// A new GUID per test instance keeps tests that run in parallel out of each other's files.
        /// The whole folder is deleted in Dispose.
        /// </summary>
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "Part005-" + Guid.NewGuid().ToString("N"));
        readonly Guid m_camera = Guid.NewGuid();
        /// <summary>
        /// Captured once, so the archive bounds and every relative range in a test share one
        /// reference instant.
        /// </summary>
        readonly DateTime m_now = DateTime.UtcNow;
        readonly Engine m_server = new Engine();
        readonly BridgeEngine m_engine;

        public Part005Tests()
        {
            Directory.CreateDirectory(m_folder);
            // The 8 and 6 are the width and height later read from decoded frames. The archive
            // runs from ten minutes back to the captured instant.
            m_server.AddCamera(new CameraFeed(m_camera, 8, 6, 20, m_now.AddMinutes(-10), m_now));
            m_engine = new BridgeEngine(m_server);
            // The Begin and End calls are paired to log on synchronously. Tests that build a new
            // BridgeEngine without logging on show that the facades refuse such an engine.
            m_engine.EndLogOn(m_engine.BeginLogOn("localhost", "admin", ""));
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Runs a single export to completion and hands back the first exported file, or null when
        /// no file was written, with the end result in result.
        /// </summary>
        string Export(DateTimeRange range, out ExportResults result)
        {
            using (var exporter = new MediaExporter())
            using (var ended = new ManualResetEvent(false))
            {
                // The end handler writes this value and then signals. It is read only after the
                // wait succeeds, so it holds the reported result.
                var outcome = ExportResults.Undefined;
                exporter.ExportEnded += (s, e) => { outcome = e.Results; ended.Set(); };
                exporter.Initialize(m_engine, m_camera);
                exporter.BeginExport(range, Path.Combine(m_folder, "export"), false);
                Assert.True(ended.WaitOne(Wait));
                result = outcome;
                return exporter.ExportFileList.Count == 0 ? null : exporter.ExportFileList[0];
            }
        }

        [Fact]
        public void VideoSourceFilter_HandsOutDecodedFramesOfTheCameraSize_WithItselfAsSender()
        {
            using (var filter = new VideoSourceFilter())
            using (var decoded = new ManualResetEvent(false))
            {
                object sender = null;
                int width = 0, bitmapHeight = 0;
                filter.FrameDecoded += (s, e) =>
                {
                    sender = s;
                    width = e.DecodedFrameContent.Width;
                    // The bitmap is disposed inside the handler, so only its height leaves it.
                    using (var frame = e.DecodedFrameContent.GetBitmap()) bitmapHeight = frame.Bitmap.Height;
                    decoded.Set();
                };
                var states = new List<PlayerState>();
                filter.PlayerStateChanged += (s, e) => states.Add(e.State);
                filter.Initialize(m_engine, m_camera);
                filter.PlayLive();
                Assert.True(decoded.WaitOne(Wait));
                filter.Stop();
                Assert.Same(filter, sender);
                Assert.Equal(8, width);
                Assert.Equal(6, bitmapHeight);
                // Stop ends with the Stopped state, but IsPlayingLiveStream still reports true
                // afterward.
                Assert.Equal("Starting,Playing,Stopped", string.Join(",", states));
                Assert.True(filter.IsPlayingLiveStream);
            }
        }

        [Fact]
        public void VideoSourceFilter_StepsThroughTheArchive_AndReportsWhatWasPlayed()
        {
            using (var filter = new VideoSourceFilter())
            {
                filter.Initialize(m_engine, m_camera);
                var start = m_now.AddMinutes(-5);
                filter.Seek(start);
                // Seeking is asynchronous, so the test spins until a frame at or after the target
                // has been rendered.
                Assert.True(SpinWait.SpinUntil(() => filter.LastRenderedFrameTime >= start, Wait));
                filter.Pause();
                var shown = filter.LastRenderedFrameTime;
                filter.PlayNextFrame();
                // One step forward moves the rendered time by exactly 50 ms. A step forward and
                // then a step back returns to that same frame.
                Assert.Equal(shown.AddMilliseconds(50), filter.LastRenderedFrameTime);
                filter.PlayNextFrame();
                filter.PlayPreviousFrame();
                Assert.Equal(shown.AddMilliseconds(50), filter.LastRenderedFrameTime);
                Assert.Equal(PlayerState.Paused, filter.State);
                var ranges = filter.GetPlaybackAuditReport().PlaybackRanges;
                Assert.NotEmpty(ranges);
                // Every range in the audit report lies between the seek target and one second
                // after it, which covers the few frames shown.
                Assert.All(ranges, r => Assert.True(r.StartTime >= start && r.EndTime <= start.AddSeconds(1)));
                filter.Seek(m_now.AddMinutes(1));
                // Seeking past the end of the archive leads to the EndReached state.
                Assert.True(SpinWait.SpinUntil(() => filter.State == PlayerState.EndReached, Wait));
            }
        }

        [Fact]
        public void VideoSourceFilter_UnknownCamera_ThrowsThePublicSdkException()
        {
            using (var filter = new VideoSourceFilter())
            {
                var error = Assert.Throws<BridgeSdkException>(() => filter.Initialize(m_engine, Guid.NewGuid()));
                // The public exception wraps the internal SdkException as its inner exception.
                Assert.IsAssignableFrom<SdkException>(error.InnerException);
            }
        }

        [Fact]
        public void Synchronizer_KeepsOneClock()
        {
            using (var synchronizer = new MediaPlayerSynchronizer())
            {
                var time = m_now.AddMinutes(-3);
                synchronizer.PlayArchive(time);
                synchronizer.Pause();
                Assert.Equal(MediaPlayerSynchronizerState.Paused, synchronizer.State);
                var paused = synchronizer.CurrentSynchronizationTime;
                // The paused time is within one minute of the requested time.
                Assert.True(paused >= time && paused < time.AddMinutes(1));
                synchronizer.PlaySpeed = PlaySpeed.Speed4X;
                // Changing the speed while paused leaves the synchronization time where it was.
                Assert.Equal(paused, synchronizer.CurrentSynchronizationTime);
                synchronizer.PlayLive();
                Assert.True(synchronizer.IsPlayingLive);
                Assert.False(synchronizer.IsSynchronizationActive);
            }
        }

        [Fact]
        public void Export_WritesTheRangeTheArchiveCovers()
        {
            using (var exporter = new MediaExporter())
            using (var ended = new ManualResetEvent(false))
            {
                var events = new List<string>();
                object sender = null;
                exporter.ExportStarted += (s, e) => events.Add("started " + Path.GetFileName(e.CompleteExportFilePath));
                exporter.StatisticsReceived += (s, e) => sender = s;
                exporter.ExportEnded += (s, e) => { events.Add("ended " + e.Results); ended.Set(); };
                exporter.Initialize(m_engine, m_camera);
                // The range starts before the archive does, ten minutes back, and still ends
                // Successful. The file name comes from the "export" base path with a .g64
                // extension.
                exporter.BeginExport(new DateTimeRange(m_now.AddMinutes(-20), m_now.AddMinutes(-9)), Path.Combine(m_folder, "export"), true);
                Assert.True(ended.WaitOne(Wait));
                Assert.Equal(new[] { "started export.g64", "ended Successful" }, events);
                // Statistics events report the public exporter as their sender.
                Assert.Same(exporter, sender);
                Assert.True(File.Exists(exporter.ExportFileList[0]));
            }
        }

        [Fact]
        public void Export_OutsideTheArchive_EndsWithNoVideo_AndNeedsALoggedOnEngine()
        {
            ExportResults result;
            // This range ends an hour before the archive starts, so no file is written and the
            // helper returns null.
            Assert.Null(Export(new DateTimeRange(m_now.AddHours(-2), m_now.AddHours(-1)), out result));
            Assert.Equal(ExportResults.NoVideoAvailable, result);
            using (var exporter = new MediaExporter())
            {
                // An engine that was never logged on is refused at Initialize.
                Assert.Throws<BridgeSdkException>(() => exporter.Initialize(new BridgeEngine(), m_camera));
            }
        }

        [Fact]
        public void G64ToAsf_ConvertsAnExport()
        {
            ExportResults exported;
            var input = Export(new DateTimeRange(m_now.AddSeconds(-5), m_now), out exported);
            using (var converter = new G64ToAsfConverter())
            using (var finished = new ManualResetEvent(false))
            {
                var results = new List<ConversionResult>();
                int progress = 0;
                converter.ProgressChanged += (s, e) => progress = e.ProgressPercentage;
                converter.ConversionFinished += (s, e) => { results.Add(e.Result); finished.Set(); };
                var profile = converter.GetAsfProfilesInformation()[0].Profile;
                var output = Path.Combine(m_folder, "export.asf");
                // The converter is initialized again after the first run, so one instance handles
                // both a real file and a missing one in turn.
                converter.Initialize(input, true, false, false, output, profile);
                converter.BeginConversion();
                Assert.True(finished.WaitOne(Wait));
                // The event must be reset before the second run, or the next WaitOne would return
                // at once.
                finished.Reset();
                converter.Initialize(Path.Combine(m_folder, "missing.g64"), true, false, false, output, profile);
                converter.BeginConversion();
                Assert.True(finished.WaitOne(Wait));
                Assert.Equal("Successful,FileNotFound", string.Join(",", results));
                // The last progress reported during the runs is 100.
                Assert.Equal(100, progress);
                Assert.True(new FileInfo(output).Length > 0);
            }
        }

        [Fact]
        public void FileCrypting_RoundTrips_AndAWrongPasswordFails()
        {
            var file = Path.Combine(m_folder, "clip.g64");
            File.WriteAllText(file, "frames");
            using (var crypting = new FileCryptingManager())
            {
                var encrypted = crypting.EndEncryption(crypting.BeginEncryption(file, "secret", null, null));
                Assert.True(encrypted.Success);
                File.Delete(file);
                // Passwords are case-sensitive, so "Secret" fails to decrypt data encrypted with
                // "secret".
                var wrong = crypting.EndDecryption(crypting.BeginDecryption(encrypted.OutputFile, "Secret", null, null));
                Assert.False(wrong.Success);
                // The source was deleted before decrypting, so this shows the failed decryption
                // wrote nothing back at its path.
                Assert.False(File.Exists(file));
                var decrypted = crypting.EndDecryption(crypting.BeginDecryption(encrypted.OutputFile, "secret", null, null));
                Assert.True(decrypted.Success);
                Assert.Equal("frames", File.ReadAllText(decrypted.OutputFile));
                // A task that did not come from BeginEncryption is refused with the public
                // exception.
                Assert.Throws<BridgeSdkException>(() => crypting.EndEncryption(System.Threading.Tasks.Task.FromResult(0)));
            }
        }

        [Fact]
        public void Ptz_MovesByCommands_AndRefusesPositionsOutOfRange()
        {
            using (var ptz = new PtzCoordinatesManager())
            {
                var positions = new List<string>();
                object sender = null;
                ptz.CoordinatesReceived += (s, e) => { sender = s; positions.Add(e.Coordinates.Pan + "," + e.Coordinates.Tilt + "," + e.Coordinates.Zoom); };
                double normalizedPan = 0;
                ptz.NormalizedCoordinatesReceived += (s, e) => normalizedPan = e.Coordinates.SphericalSpacePanValue;
                ptz.Initialize(m_engine, m_camera);
                // The absolute position is reported as pan 90 and tilt -10, with a zoom of 1.
                ptz.ControlPtz(Lantedor.Sdk.Bridge.PtzCommandType.PanTilt, 90, -10);
                // A relative move adds 10 to pan, leaves tilt at -10 and reports a zoom of 2.
                ptz.SetCoordinates(PtzCoordinatesType.Relative, 10, 0, 2);
                Assert.Equal(new[] { "90,-10,1", "100,-10,2" }, positions);
                Assert.Same(ptz, sender);
                // The normalized pan is in radians, so 100 degrees is 100π/180.
                Assert.Equal(100 * Math.PI / 180, normalizedPan, 9);
                Assert.Throws<BridgeSdkException>(() => ptz.SetCoordinates(PtzCoordinatesType.Absolute, 0, 95, 1));
                // The rejected tilt of 95 leaves its error code in ErrorDetails.
                Assert.Equal(ErrorCode.InvalidTiltValue, ptz.ErrorDetails.Code);
                var normalized = new PtzNormalizedCoordinates { SphericalSpacePanValue = -Math.PI / 2 };
                ptz.SetNormalizedCoordinates(normalized);
                // A normalized pan of -π/2 becomes -90 degrees, while tilt and zoom keep their
                // previous values.
                Assert.Equal("-90,-10,2", positions[positions.Count - 1]);
                // The successful call clears the error left by the rejected one.
                Assert.Null(ptz.ErrorDetails);
            }
        }

        [Fact]
        public void AudioRecorder_RecordsOnceInitialized()
        {
            var recorder = new AudioRecorder();
            // Recording before Initialize is refused, and so is a second start while recording. A
            // start after a stop succeeds.
            Assert.Throws<BridgeSdkException>(() => recorder.StartRecording());
            recorder.Initialize(m_engine, m_camera);
            recorder.StartRecording();
            Assert.Throws<BridgeSdkException>(() => recorder.StartRecording());
            recorder.StopRecording();
            recorder.StartRecording();
            recorder.Dispose();
        }

        [Fact]
        public void AnalogMonitor_ReportsTheStreamsItPlays_AndTheBlockingUser()
        {
            var role = Guid.NewGuid();
            var user = Guid.NewGuid();
            var controller = new AnalogMonitorControllerFactory().CreateAnalogMonitorController(m_engine, role);
            var played = new List<Guid>();
            var blocked = new List<Guid>();
            // Each DisplayAnalogMonitorState call raises StreamBeginPlay with the test camera as
            // the source and the role as the monitor ID.
            controller.StreamBeginPlay += (s, e) => { Assert.Same(controller, s); Assert.Equal(role, e.AnalogMonitorId); played.Add(e.SourceId); };
            controller.BlockedCameraRequested += (s, e) => blocked.Add(e.UserId);
            controller.DisplayAnalogMonitorState();
            controller.CameraBlockingUserId = user;
            controller.DisplayAnalogMonitorState();
            Assert.Equal(new[] { m_camera, m_camera }, played);
            // The blocked-camera event is raised only by the call made after a blocking user was
            // set.
            Assert.Equal(new[] { user }, blocked);
            Assert.Throws<BridgeSdkException>(() => new AnalogMonitorControllerFactory().CreateAnalogMonitorController(new BridgeEngine(), role));
        }

        [Fact]
        public void PlaybackCache_ClearsTheCameraFolder()
        {
            var cache = Directory.CreateDirectory(Path.Combine(m_folder, m_camera.ToString()));
            var other = Directory.CreateDirectory(Path.Combine(m_folder, Guid.NewGuid().ToString()));
            var controller = new PlaybackCacheController(m_engine) { CacheRootLocation = m_folder };
            // Only the folder named after the camera's GUID under the cache root is removed. Its
            // sibling folders stay.
            controller.ClearPlaybackCache(m_camera);
            Assert.False(cache.Exists);
            Assert.True(Directory.Exists(other.FullName));
        }

        [Fact]
        public void Conversions_WrapTheSameObject_AndKeepNull()
        {
            var range = new Internal.DateTimeRange(m_now, m_now.AddHours(1));
            var bridge = range.ToBridge();
            // The bridge object wraps the internal instance, and converting back returns that same
            // instance, not a copy.
            Assert.Same(range, bridge.ToInternal());
            Assert.True(bridge.ContainsTime(m_now.AddMinutes(1)));
            // Each conversion passes null through as null.
            Assert.Null(((Internal.DateTimeRange)null).ToBridge());
            Assert.Null(((DateTimeRange)null).ToInternal());
            Assert.Null(((List<Internal.PlaybackRange>)null).ToBridge());
            Assert.Null(((Lantedor.Sdk.Bridge.IEngine)null).ToInternal());
            Assert.Same(m_server, m_engine.ToInternal());
        }

        [Fact]
        public void EnumConversions_KeepTheNames()
        {
            // Each enum maps to the member with the same name on the other side, in both
            // directions.
            Assert.Equal(Internal.PlaySpeed.SpeedHalfX, PlaySpeed.SpeedHalfX.ToInternal());
            Assert.Equal(ExportResults.NoVideoAvailable, Internal.Export.ExportResults.NoVideoAvailable.ToBridge());
            Assert.Equal(PtzCoordinatesType.Relative, PtzCoordinatesType.Relative.ToInternal().ToBridge());
            Assert.Equal(Lantedor.Sdk.PtzCommandType.Home, Lantedor.Sdk.Bridge.PtzCommandType.Home.ToInternal());
            Assert.Equal(Lantedor.Sdk.StreamingType.Playback, Lantedor.Sdk.Bridge.StreamingType.Playback.ToInternal());
        }

        [Fact]
        public void GeneralConverter_FindsTheConverterByRuntimeType()
        {
            var range = new Internal.DateTimeRange();
            Assert.Same(range, ((DateTimeRange)range.TryConvertToBridge()).ToInternal());
            var filter = new Internal.VideoSourceFilter();
            // The converter is chosen by the object's runtime type, so an internal filter comes
            // back wrapped as the public VideoSourceFilter.
            Assert.Same(filter, Assert.IsType<VideoSourceFilter>(filter.TryConvertToBridge()).ToInternal());
            var other = new object();
            // An object with no matching converter is returned unchanged.
            Assert.Same(other, other.TryConvertToBridge());
            Assert.Null(GeneralSdkBridgeConverter.TryConvertToBridge(null));
        }

        [Fact]
        public void Exceptions_KeepTheirMessageAndInnerException()
        {
            var inner = new InvalidOperationException("cause");
            var media = new SdkMediaException(SdkMediaError.CacheIsInUse, "boom", inner);
            Assert.Equal("boom", media.Message);
            Assert.Same(inner, media.InnerException);
            Assert.Equal(SdkMediaError.CacheIsInUse, media.ErrorCode);
            var noAudio = new NoAudioOnCameraException("no audio");
            Assert.Equal("no audio", noAudio.Message);
            // Converting to the internal exception keeps the message.
            Assert.Equal("no audio", noAudio.ToInternal().Message);
        }
    }
}
