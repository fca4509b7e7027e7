using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using Lantedor.Media.CustomEventArgs;
using Lantedor.Media.Engines;
using Lantedor.Media.Engines.AudioRecorder;
using Lantedor.Media.Engines.Exporter;
using Lantedor.Media.Engines.PtzCoordinatesManager;
using Lantedor.Media.Enums;
using Lantedor.Media.Export;
using Lantedor.Media.Extensions.Omnicast;
using Lantedor.Media.Extensions.Omnicast.ActiveX;
using Lantedor.Media.Extensions.Omnicast.Engine;
using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
using Lantedor.Omnicast.Sdk;
using Lantedor.Omnicast.Sdk.Types;
using Lantedor.ServiceModel.Publishing.Core;
using Lantedor.Synergis.Common.Enumerations;
using Xunit;

using HostDateTimeRange = Lantedor.Media.DateTimeRange;
using PlaybackState = Lantedor.Omnicast.Sdk.Types.PlaybackState;

namespace Lantedor.Tests
{
    /// <summary>
    /// 002, the omnp media extension, run against the vendor SDK stand-in: each test uses a directory of its own
    /// (a loopback port), since the extension shares its logged-on proxies across the process.
    /// </summary>
    public class Part002Tests
    {
        private static int s_port = 5500;

        private static string B64(string text)
        {
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>A directory that knows the user and one camera (with a PTZ motor); returns the camera's URL.</summary>
        private static string NewCamera(out Guid camera, out string directory)
        {
            directory = "127.0.0.1:" + Interlocked.Increment(ref s_port);
            camera = Guid.NewGuid();
            GxDirectoryStandIn.AddUser(directory, "operator", "secret");
            GxEntity entity = GxDirectoryStandIn.AddEntity(camera, "Lobby camera", GxAppType.Camera);
            entity.PTZMotorGuid = Guid.NewGuid();
            return string.Format("omnp://{0}:{1}@{2}?version=48&cameraguid={3}", B64("operator"), B64("secret"), directory, camera);
        }

        /// <summary>Waits until what the extension queued on its MTA thread (and what that queued) has run.</summary>
        private static void Flush()
        {
            for (int i = 0; i < 4; i++)
            {
                MessagePump.Instance.SafeInvoke(() => { });
            }
        }

        private static IMediaEngineFactory Factory()
        {
            return new OmnicastMediaEngineFactoryManager().GetMediaFactories()["omnp"];
        }

        private class ExportConfiguration : IExportConfiguration
        {
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy { get; set; }
            public string StreamId { get; set; }
            public PhysicalAddress NetworkAdapterBinding { get; set; }
            public string FriendlyName { get; set; }
        }

        [Fact]
        public void Registration_ServesOmnpWithTheEnginesThatRunWithoutWpf()
        {
            IMediaEngineFactory factory = Factory();
            var source = new Uri("omnp://127.0.0.1?version=48&cameraguid=" + Guid.NewGuid());

            Assert.True(factory.EngineRunsOnDispatcher(source));
            using (IExporterEngine exporter = factory.CreateExportEngine(source, "export", null))
            using (IAudioRecorderEngine recorder = factory.CreateAudioRecorderEngine(source, "talk", null))
            using (IPtzCoordinatesManagerEngine ptz = factory.CreatePtzEngine(source, "ptz", null))
            {
                Assert.Equal(ExporterCapabilities.FromTimeRangeProcessor, exporter.ExportRules[ExportFormat.Native].Capabilities);
                Assert.NotNull(recorder);
                Assert.NotNull(ptz);
            }
        }

        [Fact]
        public void UrlInformation_ReadsCredentialsDirectoryVersionCameraAndStream()
        {
            Guid camera = Guid.NewGuid();
            var info = OmnicastUrlInformation.Parse(string.Format("omnp://{0}:{1}@127.0.0.1:5500?version=410&cameraguid={2}&stream=2", B64("operator"), B64("s:cret"), camera));

            Assert.Equal("operator", info.Username);
            Assert.Equal("s:cret", info.Password);
            Assert.Equal("127.0.0.1:5500", info.Directory);
            Assert.Equal("4.1", info.Version);
            Assert.Equal(camera, info.CameraGuid);
            Assert.Equal(2, info.StreamUsage);

            var noPassword = OmnicastUrlInformation.Parse(string.Format("omnp://{0}@127.0.0.1?version=48&cameraguid={1}&directorylist=backup", B64("operator"), camera));
            Assert.Equal(string.Empty, noPassword.Password);
            Assert.Equal("backup", noPassword.Directory);
            Assert.Equal(0, noPassword.StreamUsage);
        }

        [Fact]
        public void UrlInformation_RefusesAUrlWithoutCameraOrQuery()
        {
            Assert.Throws<ArgumentException>(() => OmnicastUrlInformation.Parse("omnp://127.0.0.1?version=48"));
            Assert.Throws<ArgumentException>(() => OmnicastUrlInformation.Parse("omnp://127.0.0.1"));
        }

        [Fact]
        public void ProxySupplier_SharesOneProxyPerUserAndKeepsItAfterTheLastReleaseUntilCleanup()
        {
            Guid camera;
            string directory;
            NewCamera(out camera, out directory);
            object first = new object(), second = new object();
            GxControlsSupplier supplier = GxControlsSupplier.Instance;

            GxProxyWrapper proxy = supplier.GetProxy("4.8", directory, "operator", "secret", PhysicalAddress.None, first);
            Assert.Same(proxy, supplier.GetProxy("4.8", directory, "operator", "secret", PhysicalAddress.None, second));
            Assert.NotSame(proxy, supplier.GetProxy("4.8", directory, "guest", "secret", PhysicalAddress.None, first));
            Assert.Equal(2, proxy.ReferenceCounter);

            // Released by both owners, the proxy waits for its keep-alive time; taken again meanwhile, it stays.
            proxy.Release(first);
            proxy.Release(second);
            Assert.Same(proxy, supplier.GetProxy("4.8", directory, "operator", "secret", PhysicalAddress.None, first));
            supplier.CleanupResources();
            Flush();
            Assert.NotNull(proxy.Proxy);

            // Released again, the cleanup logs it off and drops it: the next caller gets a new one.
            proxy.LogOnAsynch();
            Assert.True(proxy.IsLoggedOn);
            proxy.Release(first);
            supplier.CleanupResources();
            Flush();
            Assert.Null(proxy.Proxy);
            Assert.NotSame(proxy, supplier.GetProxy("4.8", directory, "operator", "secret", PhysicalAddress.None, first));
        }

        [Fact]
        public void VideoSupplier_HandsReleasedControlsOutAgainUnlessANewOneIsForced()
        {
            Flush();
            var live = GxVideoSupplier.GetLiveVideoControl(false);
            var playback = GxVideoSupplier.GetPlaybackVideoControl(false);
            GxVideoSupplier.ReleaseLiveControl(live);
            GxVideoSupplier.ReleaseLiveControl(live);
            GxVideoSupplier.ReleasePlaybackControl(playback);

            Assert.NotSame(playback, GxVideoSupplier.GetPlaybackVideoControl(true));
            Assert.Same(playback, GxVideoSupplier.GetPlaybackVideoControl(false));
            Assert.Same(live, GxVideoSupplier.GetLiveVideoControl(false));
            Assert.NotSame(live, GxVideoSupplier.GetLiveVideoControl(false));

            // Live controls not to be reused are disposed on release.
            GxVideoSupplier.ReuseLiveControls = false;
            try
            {
                GxVideoSupplier.ReleaseLiveControl(live);
                Flush();
                Assert.True(live.IsDisposed);
            }
            finally
            {
                GxVideoSupplier.ReuseLiveControls = true;
            }
        }

        [Fact]
        public void ControlsFactory_MakesAnotherServiceDomainWhenTheFirstIsLost()
        {
            string serviceId;
            int lost = 0;
            EventHandler onLost = (s, e) => lost++;
            ExternalOmnicastControlsFactory.CurrentServiceDomainLost += onLost;
            try
            {
                IOmnicastAudioRecorder recorder = ExternalOmnicastControlsFactory.GetAudioRecorder(out serviceId, true);
                var domain = ((OmnicastAudioRecorder)recorder).ServiceDomain;
                Assert.NotEqual("Default", domain.ServiceDomainId);

                domain.AutoDestroy();
                Assert.Equal(1, lost);
                Assert.True(((OmnicastAudioRecorder)recorder).IsDisposed);

                IOmnicastExporter exporter = ExternalOmnicastControlsFactory.GetExporter(out serviceId, true);
                var newDomain = ((OmnicastExporter)exporter).ServiceDomain;
                Assert.NotEqual(domain.ServiceDomainId, newDomain.ServiceDomainId);
                Assert.True(newDomain.ServiceExists(serviceId));

                ExternalOmnicastControlsFactory.ReleaseService(serviceId);
                Assert.False(newDomain.ServiceExists(serviceId));
                Assert.True(((OmnicastExporter)exporter).IsDisposed);

                // A domain ended with no notice (the factory's cleanup) is found gone when the next service is
                // made there, and another domain takes the service.
                ExternalOmnicastControlsFactory.CleanupResources();
                Assert.True(newDomain.IsDestroyed);
                exporter = ExternalOmnicastControlsFactory.GetExporter(out serviceId, true);
                var rebuilt = ((OmnicastExporter)exporter).ServiceDomain;
                Assert.False(rebuilt.IsDestroyed);
                Assert.True(rebuilt.ServiceExists(serviceId));
                Assert.Equal(1, lost);
                ExternalOmnicastControlsFactory.ReleaseService(serviceId);
            }
            finally
            {
                ExternalOmnicastControlsFactory.CurrentServiceDomainLost -= onLost;
            }
        }

        [Fact]
        public void TalkBack_SendsToTheCameraOnceTheProxyIsLoggedOnAndStops()
        {
            Guid camera;
            string directory;
            string url = NewCamera(out camera, out directory);

            using (IAudioRecorderEngine recorder = Factory().CreateAudioRecorderEngine(new Uri(url), "talk", null))
            {
                Assert.True(recorder.Initialize(url, "talk", null));
                Assert.True(recorder.StartRecording().Result);
                Flush();
                Assert.True(GxDirectoryStandIn.IsReceivingTalkBack(camera));

                recorder.StopRecording();
                Flush();
                Assert.False(GxDirectoryStandIn.IsReceivingTalkBack(camera));
            }

            Assert.Throws<NotSupportedException>(() => new OmnicastAudioRecorderEngine().Initialize(url, "talk", new AudioSourceFactory()));
        }

        private class AudioSourceFactory : Lantedor.Media.Audio.IAudioSourceFactory
        {
        }

        private static List<ExportEndedEventArgs> Export(string url, HostDateTimeRange range, string folder, out IExporterEngine engine, List<string> started)
        {
            var ended = new List<ExportEndedEventArgs>();
            engine = Factory().CreateExportEngine(new Uri(url), "export", null);
            engine.ExportStarted += (s, e) => started.Add(e.FilePath);
            engine.ExportEnded += (s, e) => ended.Add(e);
            engine.Initialize(new ExportConfiguration { StreamId = url, NetworkAdapterBinding = PhysicalAddress.None, FriendlyName = "export" });
            engine.BeginExport(range, Path.Combine(folder, "clip.gsc"), false, ExportFormat.Native);
            Flush();
            return ended;
        }

        [Fact]
        public void Export_SplitsTheRangeWhereTheArchiverChangesAndWritesOneFilePerPart()
        {
            Guid camera;
            string directory;
            string url = NewCamera(out camera, out directory);
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            var start = new DateTime(2026, 1, 5, 10, 0, 0, DateTimeKind.Utc);
            GxDirectoryStandIn.AddSequence(camera, first, start.AddMinutes(-5), start.AddSeconds(30));
            GxDirectoryStandIn.AddSequence(camera, second, start.AddSeconds(20), start.AddSeconds(60));
            GxDirectoryStandIn.AddSequence(camera, first, start.AddSeconds(90), start.AddSeconds(91));
            string folder = Path.Combine(Path.GetTempPath(), "part002-export-" + Guid.NewGuid().ToString("N"));
            var started = new List<string>();

            IExporterEngine engine;
            List<ExportEndedEventArgs> ended = Export(url, new HostDateTimeRange(start, start.AddMinutes(2)), folder, out engine, started);
            using (engine)
            {
                Assert.Equal(ExportResult.Success, ended.Single().Result);
                Assert.Equal(3, started.Count);
                Assert.Equal(started, engine.ExportFileList);

                // The first archiver up to where its sequence ends, the second from there, the first again for the
                // last sequence, stretched to the two seconds an export takes at least.
                string[] headers = started.Select(f => File.ReadLines(f).First()).ToArray();
                Assert.Contains("archiver=" + first + " start=" + start.ToString("O") + " end=" + start.AddSeconds(30).ToString("O"), headers[0]);
                Assert.Contains("archiver=" + second + " start=" + start.AddSeconds(30).ToString("O") + " end=" + start.AddSeconds(60).ToString("O"), headers[1]);
                Assert.Contains("archiver=" + first + " start=" + start.AddSeconds(90).ToString("O") + " end=" + start.AddSeconds(92).ToString("O"), headers[2]);
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Export_WithARefusedLogOn_EndsWithoutConnection()
        {
            Guid camera;
            string directory;
            string url = NewCamera(out camera, out directory).Replace(B64("secret"), B64("wrong"));
            var started = new List<string>();
            // The user's proxy, logged on with the right password, is not handed to a caller giving another one.
            GxProxyWrapper proxy = GxControlsSupplier.Instance.GetProxy("4.8", directory, "operator", "secret", PhysicalAddress.None, this);
            proxy.LogOnAsynch();
            Assert.True(proxy.IsLoggedOn);

            IExporterEngine engine;
            List<ExportEndedEventArgs> ended = Export(url, new HostDateTimeRange(DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow), Path.GetTempPath(), out engine, started);
            using (engine)
            {
                Assert.Equal(ExportResult.NoConnection, ended.Single().Result);
                Assert.Empty(started);
            }
            proxy.Release(this);
        }

        [Fact]
        public void Export_LostServiceEndsTheExportWithAnErrorAndTheRetryRuns()
        {
            Guid camera;
            string directory;
            string url = NewCamera(out camera, out directory);
            var start = new DateTime(2026, 1, 6, 10, 0, 0, DateTimeKind.Utc);
            GxDirectoryStandIn.AddSequence(camera, Guid.NewGuid(), start, start.AddMinutes(1));
            var range = new HostDateTimeRange(start, start.AddSeconds(30));
            string file = Path.Combine(Path.GetTempPath(), "part002-export-" + Guid.NewGuid().ToString("N"), "clip.gsc");
            string serviceId;
            var helper = (OmnicastAudioRecorder)ExternalOmnicastControlsFactory.GetAudioRecorder(out serviceId, true);
            var ended = new List<ExportEndedEventArgs>();

            using (IExporterEngine engine = Factory().CreateExportEngine(new Uri(url), "export", null))
            {
                engine.ExportEnded += (s, e) => ended.Add(e);
                engine.Initialize(new ExportConfiguration { StreamId = url, NetworkAdapterBinding = PhysicalAddress.None, FriendlyName = "export" });
                // The helper service is lost while the export waits its turn on the extension's thread.
                using (var gate = new ManualResetEvent(false))
                {
                    MessagePump.Instance.SafeBeginInvoke(() => gate.WaitOne());
                    engine.BeginExport(range, file, false, ExportFormat.Native);
                    helper.ServiceDomain.AutoDestroy();
                    gate.Set();
                    Flush();
                }
                Assert.Equal(ExportResult.ApplicationError, ended.Single().Result);

                engine.BeginExport(range, file, false, ExportFormat.Native);
                Flush();
                Assert.Equal(ExportResult.Success, ended.Last().Result);
            }
            Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void Ptz_CommandsMoveTheCameraThePositionComesBackAndTheFeedStopsOnDispose()
        {
            Guid camera;
            string directory;
            string url = NewCamera(out camera, out directory);
            var coordinates = new List<PtzCoordinatesEventArgs>();

            IPtzCoordinatesManagerEngine ptz = Factory().CreatePtzEngine(new Uri(url), "ptz", null);
            ptz.CoordinatesReceived += (s, e) => coordinates.Add(e);
            ptz.Initialize(camera, url, ReceivingMode.Event, "ptz", null);
            Flush();
            ptz.ControlPtz(PtzCommandType.MoveRelativePosition, 10, -5);
            ptz.ControlPtz(PtzCommandType.MoveRelativePosition, 5, 0);
            Flush();

            Assert.Equal(new[] { 10f, 15f }, coordinates.Select(c => c.Coordinates.Pan));
            Assert.Equal(-5f, coordinates.Last().Coordinates.Tilt);

            GxProxyWrapper proxy = GxControlsSupplier.Instance.GetProxy("4.8", directory, "operator", "secret", PhysicalAddress.None, this);
            Assert.NotEmpty(proxy.Proxy.PtzFeeds);
            ptz.Dispose();
            Flush();
            Assert.Empty(proxy.Proxy.PtzFeeds);
        }

        [Fact]
        public void Player_ReportsTheSequencesOfTheTimelineRange()
        {
            Guid camera;
            string directory;
            string url = NewCamera(out camera, out directory);
            Guid archiver = Guid.NewGuid();
            var start = new DateTime(2026, 2, 1, 8, 0, 0, DateTimeKind.Utc);
            GxDirectoryStandIn.AddSequence(camera, archiver, start, start.AddMinutes(10));
            GxDirectoryStandIn.AddSequence(camera, archiver, start.AddHours(5), start.AddHours(6));
            var results = new List<SequenceResultsEventArgs>();

            using (OmnicastPlayerWrapper wrapper = ExternalOmnicastControlsFactory.GetPlayer(false))
            {
                IOmnicastPlayer player = wrapper.Service;
                player.SequenceQueryResultReceived += (s, e) => results.Add(e);
                player.Initialize(url, false, true, string.Empty);
                player.LogOnAsync();
                Flush();
                Assert.True(player.IsLoggedOn);

                player.SetTimeLineRange(start.AddMinutes(-1), start.AddHours(1));
                Flush();

                SequenceResult sequence = results.Single().Results.Single();
                Assert.True(results.Single().Completed);
                Assert.Equal(start, sequence.StartTime);
                Assert.Equal(start.AddMinutes(10), sequence.EndTime);
                Assert.Equal(archiver, sequence.Archiver);
                ExternalOmnicastControlsFactory.ReleaseService(wrapper.ServiceName);
                Flush();
            }
        }

        [Fact]
        public void Player_CopiesEachRgbFrameIntoTheRenderersMemoryAndAsksItToPaint()
        {
            Guid camera;
            string directory;
            string url = NewCamera(out camera, out directory);
            string memoryName = "part002-frames-" + Guid.NewGuid().ToString("N");
            const int FrameSize = 320 * 240 * 4;

            using (var memory = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew(memoryName, FrameSize))
            using (var painted = new ManualResetEvent(false))
            using (OmnicastPlayerWrapper wrapper = ExternalOmnicastControlsFactory.GetPlayer(false))
            {
                IOmnicastPlayer player = wrapper.Service;
                var dimensions = new List<Lantedor.Media.Video.VideoDimensionEventArgs>();
                player.VideoDimensionsChanged += (s, e) => dimensions.Add(e);
                wrapper.RenderingCoordinator.RenderNextFrameNeededWithTime += (s, e) => painted.Set();
                player.Initialize(url, false, false, string.Empty);
                player.LogOnAsync();
                Flush();
                Assert.True(player.InitializeRenderingMemory(memoryName, FrameSize));

                player.StartLiveVideo(camera);
                Assert.True(painted.WaitOne(TimeSpan.FromSeconds(5)));
                player.StopLiveVideo();
                Flush();

                Assert.Equal(320, dimensions.First().StreamWidth);
                Assert.Equal(FrameSize, dimensions.First().FrameSizeInBytes);
                var pixels = new byte[FrameSize];
                using (var view = memory.CreateViewAccessor())
                {
                    view.ReadArray(0, pixels, 0, FrameSize);
                }
                Assert.All(Enumerable.Range(0, 320 * 240), i => Assert.Equal(255, pixels[i * 4 + 3]));
                ExternalOmnicastControlsFactory.ReleaseService(wrapper.ServiceName);
                Flush();
            }
        }

        [Fact]
        public void Player_PlaysARecordedRangeAndReportsAnArchiverThatCannotPlay()
        {
            Guid camera;
            string directory;
            string url = NewCamera(out camera, out directory);
            Guid archiver = GxDirectoryStandIn.AddEntity(Guid.NewGuid(), "Archiver", GxAppType.Archiver).Guid;
            var start = new DateTime(2026, 3, 1, 12, 0, 0, DateTimeKind.Utc);
            GxDirectoryStandIn.AddSequence(camera, archiver, start, start.AddMinutes(5));
            var opened = new List<bool>();
            var states = new List<PlaybackState>();
            int unavailable = 0;

            using (OmnicastPlayerWrapper wrapper = ExternalOmnicastControlsFactory.GetPlayer(false))
            {
                IOmnicastPlayer player = wrapper.Service;
                player.AsyncSequenceOpened += (s, e) => opened.Add(e.ContainsVideo);
                player.VideoPlaybackStateChanged += (s, e) => states.Add(e.State);
                player.UnitPlaybackUnavailable += (s, e) => unavailable++;
                player.Initialize(url, false, true, string.Empty);
                player.LogOnAsync();
                Flush();

                player.OpenSequenceArchiver(camera, archiver, start, start.AddMinutes(5), true);
                player.Play();
                player.Seek(start.AddMinutes(1));
                Flush();
                Assert.Equal(new[] { true }, opened);
                Assert.Equal("Starting Play Seeking SeekCompleted", string.Join(" ", states));
                Assert.Equal(0, unavailable);

                // A range with no recording is only logged; an archiver the directory does not know cannot play it.
                player.OpenSequenceArchiver(camera, archiver, start.AddHours(1), start.AddHours(2), true);
                player.OpenSequenceArchiver(camera, Guid.NewGuid(), start, start.AddMinutes(5), true);
                Flush();
                Assert.Equal(new[] { true, false, false }, opened);
                Assert.Equal(1, unavailable);
                ExternalOmnicastControlsFactory.ReleaseService(wrapper.ServiceName);
                Flush();
            }
        }
    }
}
