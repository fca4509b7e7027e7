/*
 * Drives the sample media extension the way the media host does. The host's factory manager
 * discovers the extension under the "sample" scheme, creates exporter, audio and video engines,
 * and the tests use them through host interfaces while the author objects sit behind adapters.
 * Other tests pass author objects, exceptions, capability enums, mappings and custom messages
 * through ToInternal and ToBridge. They check that the same object, or equal values, come back.
 * One lazily built factory is shared by every test, and reflection is used to reach the adapters'
 * non-public properties and conversion methods.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using Lantedor.Media;
using Lantedor.Media.Engines;
using Lantedor.Media.Engines.Exporter;
using Lantedor.Media.Engines.Player;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension;
using Lantedor.Sdk.Media.Extension.Engines;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.DirectoryStandIn;
using SampleMediaExtension;
using Xunit;

using Bridge = Lantedor.Sdk.Media.Extension.Bridge;
using BridgeContract = Lantedor.Sdk.Media.Extension.Bridge.Contract;
using BridgeExport = Lantedor.Sdk.Media.Extension.Bridge.Export;
using BridgeVideo = Lantedor.Sdk.Media.Extension.Bridge.Video;
using Internal = Lantedor.Sdk.Media.Extension;
using InternalContract = Lantedor.Sdk.Media.Extension.Contract;
using InternalExport = Lantedor.Sdk.Media.Extension.Export;
using InternalVideo = Lantedor.Sdk.Media.Extension.Video;
using HostExportFormat = Lantedor.Media.Export.ExportFormat;
using HostExportResult = Lantedor.Media.Export.ExportResult;

namespace Lantedor.Tests
{
    /// <summary>
    /// The extension author's contract (007) and its adapters (008), driven as the media host drives them: the
    /// sample extension (examples/SampleMediaExtension, copied beside the tests) is found by 006's discovery.
    /// </summary>
    public class Part007And008Tests
    {
        /// <summary>The host's plug-in reads each contract once per process, so one factory manager serves every test.</summary>
        private static readonly Lazy<IMediaEngineFactory> s_sample = new Lazy<IMediaEngineFactory>(() => new MediaEngineFactoryManager().GetMediaFactories()["sample"]);

        /// <summary>
        /// Minimal configuration that Initialize needs before BeginExport: the stream and friendly
        /// names match the "cam1" given to CreateExportEngine, and no network adapter is bound.
        /// </summary>
        private class ExportConfiguration : IExportConfiguration
        {
            public IDatastoreProxy Proxy { get; } = new StandInDirectory();
            public string StreamId { get { return "cam1"; } }
            public string FriendlyName { get { return "cam1"; } }
            public PhysicalAddress NetworkAdapterBinding { get { return PhysicalAddress.None; } }
        }

        /// <summary>An author's PTZ extension, which the sample has not.</summary>
        private class PtzAuthor : SampleExtension, BridgeVideo.IPtzExtension
        {
            /// <summary>
            /// Keeps the last command received, so a test can check that an internal PTZ command
            /// arrived as the matching bridge command.
            /// </summary>
            public Lantedor.Sdk.Bridge.PtzCommandType Command { get; private set; }

            public void ControlPtz(Lantedor.Sdk.Bridge.PtzCommandType commandType, int arg1, int arg2)
            {
                Command = commandType;
            }
        }

        private static Uri Camera
        {
            // A new Uri on every read; its "sample" scheme is the key under which the factory was
            // looked up.
            get { return new Uri("sample://cam1"); }
        }

        /// <summary>Exports ten seconds through the sample and returns how the export ended.</summary>
        private static Lantedor.Media.Export.ExportEndedEventArgs Export(string file)
        {
            // Engine and wait handle are both disposed when Export returns, whether or not the
            // ended event came.
            using (IExporterEngine engine = s_sample.Value.CreateExportEngine(Camera, "cam1", new MediaContext(new MediaToken())))
            using (var ended = new ManualResetEventSlim())
            {
                Lantedor.Media.Export.ExportEndedEventArgs result = null;
                // Subscribed before BeginExport, so an export that ends inside BeginExport is
                // still recorded.
                engine.ExportEnded += (s, e) => { result = e; ended.Set(); };
                engine.Initialize(new ExportConfiguration());
                engine.BeginExport(new DateTimeRange(DateTime.Today, DateTime.Today.AddSeconds(10)), file, false, HostExportFormat.G64);
                // Waits up to five seconds; a missing ExportEnded fails the test here rather than
                // returning null to the caller.
                Assert.True(ended.Wait(5000));
                return result;
            }
        }

        [Fact]
        public void SampleExtension_IsFoundAndDrivenThroughTheAdapters()
        {
            // A fresh GUID in the name keeps each run's export file apart in the shared temp
            // folder.
            string file = Path.Combine(Path.GetTempPath(), "part007-" + Guid.NewGuid() + ".export");
            try
            {
                Lantedor.Media.Export.ExportEndedEventArgs ended = Export(file);

                Assert.Equal(HostExportResult.Success, ended.Result);
                string[] lines = File.ReadAllLines(file);
                // A ten-second range gives eleven lines, and the first starts with the stream name
                // and the start time in round-trip "o" format.
                Assert.Equal(11, lines.Length);
                Assert.StartsWith("cam1 " + DateTime.Today.ToString("o"), lines[0]);
            }
            finally
            {
                // Runs even when an assertion fails; File.Delete does not throw for a file that
                // was never written.
                File.Delete(file);
            }

            // Records the order of the audio events, so a repeat or a swap fails the final
            // comparison.
            var events = new System.Collections.Generic.List<string>();
            using (IAudioPlayerEngine audio = s_sample.Value.CreateAudioPlayerEngine(Camera, "cam1", new MediaContext(new MediaToken())))
            {
                audio.Started += (s, e) => events.Add("started");
                audio.Stopped += (s, e) => events.Add("stopped");
                audio.PlayLive();
                audio.Stop();
            }

            // Exactly Started then Stopped must have been raised by the time the engine is
            // disposed.
            Assert.Equal(new[] { "started", "stopped" }, events);
        }

        [Fact]
        public void CustomMessage_FromThePlaybackExtension_MakesTheMetadataExtensionOfTheSessionReport()
        {
            using (IVideoPlayerEngine video = s_sample.Value.CreateVideoEngine(Camera, "cam1", new MediaContext(new MediaToken())))
            {
                // No frame rate is known before playback starts.
                Assert.Equal(0, video.FrameRate);

                // The playback extension goes live and tells the session; the metadata extension then reports.
                video.PlayLive();

                // These values appear only after the playback extension's custom message has
                // reached the metadata extension through the session.
                Assert.Equal(30, video.FrameRate);
                Assert.Equal(2000000, video.BitRate);
            }
        }

        [Fact]
        public void ExceptionOfTheAuthor_ReachesTheHostWithItsMessage()
        {
            // The folder does not exist, so the author's write fails and that failure must travel
            // back to the host.
            string file = Path.Combine(Path.GetTempPath(), "no-such-folder-" + Guid.NewGuid(), "clip.export");

            Lantedor.Media.Export.ExportEndedEventArgs ended = Export(file);

            // A failed export ends with Unknown, and the author's wrapped exception keeps the
            // DirectoryNotFoundException as its inner cause.
            Assert.Equal(HostExportResult.Unknown, ended.Result);
            var exception = Assert.IsType<Bridge.ExtensionContractException>(ended.Exception);
            Assert.Equal("The sample could not export to " + file, exception.Message);
            Assert.IsType<DirectoryNotFoundException>(exception.InnerException);
            Assert.Equal(exception.Message, exception.ToInternal().Message);

            // The other way: the host's exception seen by an author keeps its message and cause.
            var inner = new InvalidOperationException("cause");
            // Going from the internal exception to the bridge one keeps the message and the very
            // same inner exception instance.
            Bridge.ExtensionContractException bridged = new Internal.ExtensionContractException("refused", inner).ToBridge();
            Assert.Equal("refused", bridged.Message);
            Assert.Same(inner, bridged.InnerException);
            // An exception built with a message only also converts.
            Assert.Equal("only message", new Bridge.ExtensionContractException("only message").ToInternal().Message);
        }

        [Fact]
        public void HostedExtension_GetsTheCallersName_LoadsTheInterfaceItAsksFor_AndRaisesToTheSession()
        {
            var token = new MediaToken();
            // The engine is kept alive by the using block while its session is inspected; "tile 3"
            // is the name the author must see as FriendlyName.
            using (s_sample.Value.CreateVideoEngine(Camera, "tile 3", new MediaContext(token)))
            {
                // Single fails if discovery registered no contract, or more than one, for the
                // "sample" scheme.
                InternalContract.IExtensionContract contract = ImplementationFactoryManager.Instance.ExtensionContracts.Single(c => c.Scheme == "sample");
                // The session is keyed by the same token given to the engine's media context.
                ExtensionSession session = ExtensionSessionProvider.Instance.GetSession(token, contract);
                // Discovery loaded its own copy of the adapters' assembly, so their author objects are read by name.
                Bridge.IMediaExtension author = Author(session.Get(typeof(InternalVideo.IVideoExtension), "tile 3"), "IVideoExtensionInstance");
                Bridge.IMediaExtension playback = Author(session.Get(typeof(InternalVideo.IVideoPlaybackExtension), "tile 3"), "IVideoPlaybackExtensionInstance");

                Assert.Equal("tile 3", author.FriendlyName);
                // Asking the hosting context for the bridge playback interface must return the
                // very author object that the session holds behind its adapter.
                Bridge.IMediaExtension loaded = author.HostingContext.Load(typeof(BridgeVideo.IVideoPlaybackExtension));
                Assert.Same(playback, Assert.IsAssignableFrom<BridgeVideo.IVideoPlaybackExtension>(loaded));

                UnhandledExceptionEventArgs raised = null;
                // If the exception is not raised synchronously, raised stays null and the next
                // assertion throws.
                session.UnhandledException += (s, e) => raised = e;
                var problem = new InvalidOperationException("camera gone");
                author.HostingContext.RaiseUnhandledException(problem);
                Assert.Same(problem, raised.ExceptionObject);
            }
        }

        /// <summary>
        /// Reads a non-public instance property of an adapter by name; a wrong name makes
        /// GetProperty return null and GetValue throw.
        /// </summary>
        private static Bridge.IMediaExtension Author(object adapter, string property)
        {
            return (Bridge.IMediaExtension)adapter.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(adapter);
        }

        [Fact]
        public void CapabilityEnums_CrossToTheHostSideAndBack_MemberForMember()
        {
            // Collects each static non-public ToInternal in the bridge assembly whose first
            // parameter is an enum; exactly nine such conversions are expected.
            MethodInfo[] toInternal = typeof(Bridge.IMediaExtension).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.NonPublic))
                .Where(m => m.Name == "ToInternal" && m.GetParameters()[0].ParameterType.IsEnum).ToArray();
            Assert.Equal(9, toInternal.Length);

            foreach (MethodInfo method in toInternal)
            {
                Type bridgeType = method.GetParameters()[0].ParameterType;
                // The paired ToBridge must be the only static non-public method of that name in
                // the same type, or Single throws.
                MethodInfo toBridge = method.DeclaringType.GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Single(m => m.Name == "ToBridge");
                foreach (object value in Enum.GetValues(bridgeType))
                {
                    object converted = method.Invoke(null, new[] { value });
                    // Members are matched by name rather than number, and converting back must
                    // give the original value.
                    Assert.Equal(Enum.GetName(bridgeType, value), Enum.GetName(method.ReturnType, converted));
                    Assert.Equal(value, toBridge.Invoke(null, new[] { converted }));
                }
            }
        }

        [Fact]
        public void Wrappers_CrossToTheHostSideAndBack()
        {
            // The author's objects, each wrapped by its adapter and unwrapped again.
            var playback = new SamplePlayback();
            InternalVideo.IVideoPlaybackExtension playbackAdapter = playback.ToInternal();
            Assert.Same(playback, playbackAdapter.ToBridge());
            // Capability flags are compared as raw integers, so both enums must use the same bit
            // values.
            Assert.Equal((int)playback.VideoPlaybackCapabilities, (int)playbackAdapter.VideoPlaybackCapabilities);
            var metadata = new SampleMetadata();
            Assert.Same(metadata, metadata.ToInternal().ToBridge());
            var audio = new SampleAudioPlayer();
            Assert.Same(audio, audio.ToInternal().ToBridge());
            var exporter = new SampleExporter();
            InternalExport.IExportExtension exportAdapter = exporter.ToInternal();
            Assert.Same(exporter, exportAdapter.ToBridge());
            // For G64 the rule reports progress and new-file events with a maximum of 3600, and
            // converting the rule keeps the same flags.
            InternalExport.ExportRule rule = exportAdapter.GetExportRules(Lantedor.Sdk.Media.Export.ExportFormat.G64);
            Assert.Equal(InternalExport.ExportExtensionCapabilities.Progress | InternalExport.ExportExtensionCapabilities.ExportingNewFileEvent, rule.Capabilities);
            Assert.Equal(3600, rule.MaximumExportTime);
            Assert.Equal(BridgeExport.ExportExtensionCapabilities.Progress | BridgeExport.ExportExtensionCapabilities.ExportingNewFileEvent, rule.ToBridge().Capabilities);

            var ptz = new PtzAuthor();
            InternalVideo.IPtzExtension ptzAdapter = ptz.ToInternal();
            Assert.Same(ptz, ptzAdapter.ToBridge());
            // The internal Home command must reach the author as the bridge Home command.
            ptzAdapter.ControlPtz(Lantedor.Sdk.PtzCommandType.Home, 0, 0);
            Assert.Equal(Lantedor.Sdk.Bridge.PtzCommandType.Home, ptz.Command);

            // The contract and its mappings.
            var contract = new SampleContract();
            InternalContract.IExtensionContract contractAdapter = contract.ToInternal();
            Assert.Same(contract, contractAdapter.ToBridge());
            InternalContract.ExtensionMapping mapping = contractAdapter.ExtensionMappings.First();
            Assert.Equal(typeof(InternalExport.IExportExtension), mapping.MediaExtensionType);
            Assert.Equal(typeof(BridgeExport.IExportExtension), mapping.ToBridge().MediaExtensionType);
            // A concrete class such as SampleExporter is refused as a mapping type with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new BridgeContract.ExtensionMapping { MediaExtensionType = typeof(SampleExporter) });

            // A custom message keeps its content, locality and source both ways.
            var message = new BridgeContract.CustomMessage("seek") { IsLocal = true, Source = typeof(SampleVideo) };
            InternalContract.CustomMessage sent = message.ToInternal();
            Assert.Equal("seek", sent.GetContent<string>());
            Assert.Equal(typeof(SampleVideo), sent.Source);
            // Wrapping the message in event args and converting it there and back keeps its
            // Source.
            Assert.Equal(typeof(SampleVideo), new BridgeContract.CustomMessageEventArgs(message).ToInternal().Message.ToBridge().Source);
        }

        [Fact]
        public void CustomMessage_SentThroughTheBridgeWrapper_KeepsItsSource()
        {
            // The internal adapter is wrapped again in Bridge.MediaExtension, so the message
            // crosses both layers.
            InternalVideo.IVideoMetadataExtension metadata = new SampleMetadata().ToInternal();
            double frameRate = 0;
            metadata.FrameRateRefreshed += (s, e) => frameRate = e.FrameRate;

            // The sample reads the source of each message it gets.
            new Bridge.MediaExtension(metadata).ReceiveCustomMessage(new BridgeContract.CustomMessage("live") { Source = typeof(BridgeVideo.IVideoPlaybackExtension) });

            // A frame rate of 30 shows that the message reached the sample with its playback
            // Source intact.
            Assert.Equal(30, frameRate);
        }
    }
}
