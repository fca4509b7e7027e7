/*
 * Tests how hand-written media extensions are discovered, matched to URIs, checked against their
 * contracts, grouped into one session per media token and driven by the export, audio and video
 * engines. Small test doubles implement the SDK extension interfaces and either record what they
 * are asked to do or raise their events when a test tells them to. FactoryFor builds a contract's
 * factory, and SessionWith puts the doubles into a token's session. In every test the contract is
 * made known, through ReadContract or FactoryFor, before SessionWith asks for its session. Each
 * test takes a new scheme from NewScheme, because the shared provider refuses a second contract of
 * one type and scheme, as one test asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Media;
using Lantedor.Media.Engines.Exporter;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk;
using Lantedor.Sdk.Media.Extension;
using Lantedor.Sdk.Media.Extension.Audio;
using Lantedor.Sdk.Media.Extension.Common;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Engines;
using Lantedor.Sdk.Media.Extension.Export;
using Lantedor.Sdk.Media.Extension.Video;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.DirectoryStandIn;
using Xunit;

using HostingCapabilities = Lantedor.Media.Capabilities.HostingCapabilities;
using ExtensionHosting = Lantedor.Sdk.Media.Extension.Common.HostingCapabilities;
using HostExportFormat = Lantedor.Media.Export.ExportFormat;
using HostExportResult = Lantedor.Media.Export.ExportResult;
using SdkExport = Lantedor.Sdk.Media.Export;
using SdkVideo = Lantedor.Sdk.Media.Video;

namespace Lantedor.Tests
{
    public class Part006Tests
    {
        /// <summary>
        /// Counter behind NewScheme. Interlocked raises it atomically, so calls made at the same
        /// time still get distinct schemes.
        /// </summary>
        private static int s_schemeCount;

        #region Hand-made extension (what a third party writes)

        /// <summary>
        /// Test contract whose URI claim is a swappable delegate. By default Claims accepts every
        /// URI, and IsSpecificUri only forwards to it.
        /// </summary>
        private class Contract : IExtensionContract
        {
            public Contract(string scheme, params ExtensionMapping[] mappings)
            {
                Scheme = scheme;
                // Keeps the params array as it is. With no mappings passed it is empty, so the
                // contract declares no extensions.
                ExtensionMappings = mappings;
            }

            /// <summary>
            /// A public field, so a test can narrow the claim in an object initializer, for example
            /// uri =&gt; uri.Host == "cam1".
            /// </summary>
            public Func<Uri, bool> Claims = uri => true;
            public string Scheme { get; private set; }
            public IEnumerable<ExtensionMapping> ExtensionMappings { get; private set; }
            public bool IsDispatcherThreadRequired { get; set; }
            public bool IsSpecificUri(Uri source) { return Claims(source); }
            public void Dispose() { }
        }

        /// <summary>
        /// A second contract type for the same scheme. The factory test uses it to make two
        /// contracts of different types claim one URI, which tests a different case from a second
        /// contract of the same type.
        /// </summary>
        private class OtherContract : Contract
        {
            public OtherContract(string scheme, params ExtensionMapping[] mappings) : base(scheme, mappings) { }
        }

        /// <summary>
        /// Base class of the extension doubles. It records every custom message it receives and
        /// whether it was disposed, so tests can check message relay and disposal when a session is
        /// recreated. Tests read HostingContext only after SessionWith has put the double into a
        /// session.
        /// </summary>
        private abstract class Extension : IMediaExtension
        {
            public readonly List<CustomMessage> Received = new List<CustomMessage>();
            public bool IsDisposed;
            public string FriendlyName { get; set; }
            public IHostingContext HostingContext { get; set; }
            public bool IsHostedRemotely { get; set; }
            public void InitializeExtension() { }
            public void ResetState() { }
            public void ReceiveCustomMessage(CustomMessage message) { Received.Add(message); }
            public void Dispose() { IsDisposed = true; }
        }

        /// <summary>
        /// Export double. Progressive and Failure choose which path the engine sees: progressive
        /// exports report their own files, and a set Failure makes EndExport throw.
        /// </summary>
        private class Exporter : Extension, IExportExtension
        {
            public bool Progressive;
            public Exception Failure;
            public string StreamId;
            public event EventHandler<SdkExport.ExportStartedEventArgs> ExportingNewFile;
            public event EventHandler<SdkExport.ExportStatisticsEventArgs> StatisticsReceived;

            /// <summary>
            /// Keeps the stream id so the test can check that engine.Initialize passed on the
            /// configuration's StreamId, "s1".
            /// </summary>
            public void Initialize(string streamId, IEngine engine, string networkAdapterBinding) { StreamId = streamId; }

            /// <summary>
            /// After a 100 ms delay, raises ExportingNewFile (only when Progressive) and then one
            /// statistics event at 100 percent and bit rate 512. It then calls the callback with
            /// the finished continuation task. Example: the file path "/tmp/clip" is reported as
            /// "/tmp/clip.1".
            /// </summary>
            public IAsyncResult BeginExport(SdkExport.ExportParameters parameters, AsyncCallback callback, object state)
            {
                // The work takes a while, as an export does: the engine reports the start of a plain export after BeginExport.
                return Task.Delay(100).ContinueWith(_ =>
                {
                    if (Progressive)
                    {
                        // Only a progressive exporter names its files itself; the engine reports
                        // the start of a plain export.
                        ExportingNewFile?.Invoke(this, new SdkExport.ExportStartedEventArgs(parameters.FilePath + ".1"));
                    }

                    StatisticsReceived?.Invoke(this, new SdkExport.ExportStatisticsEventArgs { ExportPercentComplete = 100, BitRate = 512 });
                    // The format becomes the task's result. EndExport does not read it.
                    return parameters.Format;
                }).ContinueWith(t => callback(t));
            }

            /// <summary>
            /// Runs after the callback. Throwing Failure here is how the progressive test makes the
            /// export end with the Failure result and the "disk full" message.
            /// </summary>
            public bool EndExport(IAsyncResult asyncResult)
            {
                if (Failure != null)
                {
                    throw Failure;
                }

                return true;
            }

            public void CancelExport(bool deleteExportedFiles) { }

            public ExportRule GetExportRules(SdkExport.ExportFormat format)
            {
                // Advertises the new-file event only when Progressive. This decides whether the
                // engine reports the requested file path or waits for the extension's own files.
                return new ExportRule { Capabilities = Progressive ? ExportExtensionCapabilities.ExportingNewFileEvent : ExportExtensionCapabilities.None };
            }
        }

        /// <summary>
        /// Audio double whose start and stop methods raise their events at once, on the calling
        /// thread. That lets a test fire Start after the engine is disposed and check nothing
        /// reaches it.
        /// </summary>
        private class AudioPlayer : Extension, IAudioPlayerExtension
        {
            public event EventHandler Start;
            public event EventHandler Stop;
            public void StartPlayingAudio() { Start?.Invoke(this, EventArgs.Empty); }
            public void StopPlayingAudio() { Stop?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Minimal video double. Initialize always succeeds, and its events are never raised.
        /// </summary>
        private class Video : Extension, IVideoExtension
        {
            public event EventHandler<SdkVideo.ErrorEventArgs> ErrorOccured;
            public event EventHandler Reinitialize;
            public bool Initialize(SdkVideo.InitializationParameters initializationParameters) { return true; }
        }

        /// <summary>
        /// Metadata double. Refresh raises the bit rate event first and then the frame rate event,
        /// so the video test can check that only the capabilities set here are followed.
        /// </summary>
        private class Metadata : Extension, IVideoMetadataExtension
        {
            public Lantedor.Sdk.Media.Extension.Video.VideoMetadataCapabilities VideoMetadataCapabilities { get; set; }
            public event EventHandler<Lantedor.Sdk.Media.IpSourceRefreshedEventArgs> IpSourceRefreshed;
            public event EventHandler<Lantedor.Sdk.Media.IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed;
            public event EventHandler<Lantedor.Sdk.Media.StartedSinceRefreshedEventArgs> StartedSinceRefreshed;
            public event EventHandler<Lantedor.Sdk.Media.RtpPacketsLostRefreshedEventArgs> PacketsLostRefreshed;
            public event EventHandler<Lantedor.Sdk.Media.FrameRateRefreshedEventArgs> FrameRateRefreshed;
            public event EventHandler<Lantedor.Sdk.Media.BitRateRefreshedEventArgs> BitRateRefreshed;
            public event EventHandler<SdkVideo.EncodingTypeChangedEventArgs> EncodingTypeChanged;
            public event EventHandler<SdkVideo.AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFrameIntervalRefreshed;
            public bool Initialize(SdkVideo.InitializationParameters initializationParameters) { return true; }
            public void Refresh(double bitRate, double frameRate)
            {
                BitRateRefreshed?.Invoke(this, new Lantedor.Sdk.Media.BitRateRefreshedEventArgs(bitRate));
                FrameRateRefreshed?.Invoke(this, new Lantedor.Sdk.Media.FrameRateRefreshedEventArgs(frameRate));
            }
        }

        /// <summary>
        /// Playback double that records, in order, the names of the commands that reach it, so the
        /// test can compare them with the engine's advertised capabilities.
        /// </summary>
        private class Playback : Extension, IVideoPlaybackExtension
        {
            public readonly List<string> Calls = new List<string>();
            public Lantedor.Sdk.Media.Extension.Video.VideoPlaybackCapabilities VideoPlaybackCapabilities { get; set; }
            public bool IsForward { get; set; }
            public bool IsKeyFrameOnly { get; set; }
            public float PlaySpeed { get; set; }
            public bool SkipHoles { get; set; }
            public SdkVideo.PlaybackState PlaybackState { get; set; }
            public event EventHandler<SdkVideo.PlaybackStateChangeEventArgs> PlaybackStateChange;
            public event EventHandler InvalidSequenceList;
            public event EventHandler PlayingModeChange;
            public event EventHandler<SdkVideo.MediaAvailableChangedEventArgs> MediaAvailableChange;
            public event EventHandler<Lantedor.Sdk.Media.BufferingProgressChangedEventArgs> BufferingProgress;
            public bool Initialize(SdkVideo.InitializationParameters initializationParameters) { return true; }
            public List<Lantedor.Sdk.Media.DateTimeRange> GetBufferBoundaries() { return null; }
            public List<Lantedor.Sdk.Media.DateTimeRange> GetKeyFramesOnlyBufferBoundaries() { return null; }
            /// <summary>
            /// Records "pause" if called. The video test expects no such entry, because its
            /// capabilities leave out Pause.
            /// </summary>
            public void Pause(bool synchronized) { Calls.Add("pause"); }
            public void ShowNextFrame(bool synchronized) { }
            public void ShowPreviousFrame(bool synchronized) { }
            public void ReceiveFrameTime(DateTime frameTime) { }
            public void ResetSynchronization() { }
            public void Resume(bool synchronizedCommand) { Calls.Add("resume"); }
            public void RewindFrom(DateTime seekTime, bool synchronizedCommand) { }
            public void RewindFromCurrentPosition(bool synchronizedCommand) { }
            public void Seek(DateTime seekTime, bool synchronizedCommand) { Calls.Add("seek"); }
            public void Stop(bool synchronizedCommand) { Calls.Add("stop"); }
            public void StopSynchronization() { }
            public void Synchronize(DateTime time, bool forward) { }
            public IAsyncResult BeginGetPlaybackSequenceList(Lantedor.Sdk.Media.DateTimeRange dateTimeRange, AsyncCallback callback, object state) { return null; }
            public List<Lantedor.Sdk.Media.DateTimeRange> EndGetPlaybackSequenceList(IAsyncResult asyncResult) { return null; }
            public void SwitchingToLive() { Calls.Add("live"); }
            public void SetPlaySpeed(float playSpeed, bool synchronizedCommand) { }
        }

        /// <summary>
        /// Plain export configuration. Leaving Proxy null lets a test check that the engine refuses
        /// the configuration.
        /// </summary>
        private class ExportConfiguration : IExportConfiguration
        {
            public IDatastoreProxy Proxy { get; set; }
            public string StreamId { get; set; }
            public PhysicalAddress NetworkAdapterBinding { get; set; }
            public string FriendlyName { get; set; }
        }

        /// <summary>
        /// Builds one interface-to-class mapping for a contract. Hosting defaults to Locally; one
        /// test passes Remotely to check that such a contract is refused.
        /// </summary>
        private static ExtensionMapping Map<TInterface, TClass>(string serviceId, ExtensionHosting hosting = ExtensionHosting.Locally)
        {
            return new ExtensionMapping
            {
                ServiceId = serviceId,
                MediaExtensionType = typeof(TInterface),
                ClientImplementation = typeof(TClass),
                HostingCapability = hosting,
            };
        }

        /// <summary>
        /// Gives "tst1", then "tst2" and so on, one new scheme per call in this process.
        /// </summary>
        private static string NewScheme()
        {
            return "tst" + Interlocked.Increment(ref s_schemeCount);
        }

        /// <summary>A factory of a new scheme holding the contract, the way MediaEngineFactoryManager fills one.</summary>
        private static ExternalMediaFactory FactoryFor(Contract contract)
        {
            // The factory takes the contract's own scheme, so URIs built as Scheme + "://cam1" are
            // sent to it.
            var factory = new ExternalMediaFactory(contract.Scheme);
            factory.AddContract(contract);
            return factory;
        }

        /// <summary>Puts the extensions in the token's session, as a hosting process would.</summary>
        private static ExtensionSession SessionWith(Contract contract, MediaToken token, params Extension[] extensions)
        {
            // Gets the token's session for this contract. Because no recreate flag is passed, an
            // existing session is returned rather than replaced.
            var session = ExtensionSessionProvider.Instance.GetSession(token, contract);
            foreach (Extension extension in extensions)
            {
                // Single requires exactly one contract declaration whose interface the double
                // implements. A double with no mapping, or with two matching mappings, throws
                // here.
                ContractDeclaration declaration = session.GetSessionContracts().Single(d => d.InterfaceType.IsInstanceOfType(extension));
                // Setting a declaration that already holds an extension replaces it, as the
                // sessions test checks.
                session.Set(declaration, extension);
            }

            return session;
        }

        #endregion

        /// <summary>
        /// Depends on the files deployed beside the plug-in. Exactly one contract is found, so the
        /// broken DLL is skipped rather than failing discovery.
        /// </summary>
        [Fact]
        public void Discovery_LoadsTheExtensionDllsBesideThePlugIn_AndSkipsOneThatFailsToLoad()
        {
            // Beside Lantedor.Sdk.Media.Extension.dll stand SampleMediaExtension.dll and BrokenMediaExtension.dll (not an assembly).
            IExtensionContract contract = Assert.Single(ImplementationFactoryManager.Instance.ExtensionContracts);

            Assert.Equal("sample", contract.Scheme);
            // The discovered contract claims a URI of its own scheme.
            Assert.True(contract.IsSpecificUri(new Uri("sample://camera1")));
            Assert.Contains(contract.ExtensionMappings, m => m.MediaExtensionType == typeof(IExportExtension));
        }

        [Fact]
        public void Factory_FindsTheOneContractClaimingTheUri()
        {
            // Claims only the host cam1. IsDispatcherThreadRequired is true, so a claimed URI must
            // report that its engine runs on the dispatcher.
            var contract = new Contract(NewScheme()) { IsDispatcherThreadRequired = true, Claims = uri => uri.Host == "cam1" };
            var factory = FactoryFor(contract);

            Assert.True(factory.EngineRunsOnDispatcher(new Uri(contract.Scheme + "://cam1")));
            // A URI that no contract of the scheme claims is refused, not served by a guess.
            Assert.Throws<MediaExtensionException>(() => factory.EngineRunsOnDispatcher(new Uri(contract.Scheme + "://cam2")));

            // Two contracts (of two types) claiming the same URI are refused too.
            factory.AddContract(new OtherContract(contract.Scheme) { Claims = uri => true });
            // The same cam1 URI that was accepted before is now refused, because both contract
            // types claim it.
            Assert.Throws<MediaExtensionException>(() => factory.EngineRunsOnDispatcher(new Uri(contract.Scheme + "://cam1")));
        }

        [Fact]
        public void Contracts_SecondOfOneTypeAndScheme_AndServiceIdsWithADot_AreRefused()
        {
            string scheme = NewScheme();
            // The first contract of this scheme and type is accepted; the next lines check the
            // refused cases.
            ExtensionSessionProvider.Instance.ReadContract(new Contract(scheme));

            Assert.Throws<ExtensionContractException>(() => ExtensionSessionProvider.Instance.ReadContract(new Contract(scheme)));
            // A service id containing a dot is refused.
            Assert.Throws<ExtensionContractException>(() => ExtensionSessionProvider.Instance.ReadContract(new Contract(NewScheme(), Map<IExportExtension, Exporter>("export.main"))));
            // Two mappings of one interface are refused even though their service ids differ.
            Assert.Throws<ExtensionContractException>(() => ExtensionSessionProvider.Instance.ReadContract(new Contract(NewScheme(), Map<IExportExtension, Exporter>("a"), Map<IExportExtension, Exporter>("b"))));
        }

        [Fact]
        public void Sessions_OnePerToken_RecreationDisposesTheOldOnesExtensions()
        {
            var contract = new Contract(NewScheme(), Map<IAudioPlayerExtension, AudioPlayer>("audio"));
            ExtensionSessionProvider.Instance.ReadContract(contract);
            var token = new MediaToken();
            var audio = new AudioPlayer();
            ExtensionSession session = SessionWith(contract, token, audio);

            // A token built from the first token with InProcess hosting finds the same session,
            // while a brand-new token gets a different one.
            Assert.Same(session, ExtensionSessionProvider.Instance.GetSession(new MediaToken(token, HostingCapabilities.InProcess), contract));
            Assert.NotSame(session, ExtensionSessionProvider.Instance.GetSession(new MediaToken(), contract));
            Assert.Same(audio, session.Get(typeof(IAudioPlayerExtension), "tile"));
            // Asking for an interface the contract does not declare gives null rather than
            // throwing.
            Assert.Null(session.Get(typeof(IExportExtension), "tile"));

            // The third argument forces a new session. The old session's extensions are disposed,
            // and the new session becomes the one stored for the token.
            ExtensionSession recreated = ExtensionSessionProvider.Instance.GetSession(token, contract, true);

            Assert.NotSame(session, recreated);
            Assert.True(audio.IsDisposed);
            Assert.Same(recreated, ExtensionSessionProvider.Instance.GetSession(token, contract));

            // The one extension of a session, set again, is replaced and the session goes on.
            var replacement = new AudioPlayer();
            // SessionWith gets the recreated session and sets two players into its only audio
            // declaration; the second one replaces the first.
            SessionWith(contract, token, new AudioPlayer(), replacement);
            Assert.Same(replacement, recreated.Get(typeof(IAudioPlayerExtension), "tile"));
        }

        [Fact]
        public void CustomMessages_ReachTheOtherExtensionsOfTheSession()
        {
            var contract = new Contract(NewScheme(), Map<IExportExtension, Exporter>("export"), Map<IAudioPlayerExtension, AudioPlayer>("audio"));
            ExtensionSessionProvider.Instance.ReadContract(contract);
            var exporter = new Exporter();
            var audio = new AudioPlayer();
            ExtensionSession session = SessionWith(contract, new MediaToken(), exporter, audio);
            var relayed = new List<CustomMessage>();
            session.CustomMessageReceived += (s, e) => relayed.Add(e.Message);

            // The message comes from the exporter, so only the other extensions of the session
            // receive it.
            exporter.HostingContext.PropagateCustomMessage("seek 10:00");

            Assert.Empty(exporter.Received);
            CustomMessage message = Assert.Single(audio.Received);
            Assert.Equal("seek 10:00", message.GetContent<string>());
            // Source is the declared interface of the sender, not its class, and IsLocal is true
            // for a message sent within this process.
            Assert.Equal(typeof(IExportExtension), message.Source);
            Assert.True(message.IsLocal);
            // Session listeners receive the same message instance that the extensions received.
            Assert.Same(message, Assert.Single(relayed));
        }

        [Fact]
        public void Export_ThroughAnExtension_ReportsStartedStatisticsAndEnded()
        {
            var contract = new Contract(NewScheme(), Map<IExportExtension, Exporter>("export"));
            var factory = FactoryFor(contract);
            var token = new MediaToken();
            var exporter = new Exporter();
            SessionWith(contract, token, exporter);
            // The MediaContext wraps the same token, so the engine finds the session that
            // SessionWith filled.
            IExporterEngine engine = factory.CreateExportEngine(new Uri(contract.Scheme + "://cam1"), "cam1", new MediaContext(token));
            var events = new List<string>();
            var ended = new ManualResetEventSlim();
            engine.ExportStarted += (s, e) => events.Add("started " + e.FilePath);
            engine.StatisticsReceived += (s, e) => events.Add("statistics " + e.ExportPercentComplete);
            engine.ExportEnded += (s, e) => { events.Add("ended " + e.Result); ended.Set(); };

            // With no Proxy the configuration is refused with ArgumentException, and the second,
            // complete configuration is then accepted.
            Assert.Throws<ArgumentException>(() => engine.Initialize(new ExportConfiguration { StreamId = "s1", NetworkAdapterBinding = PhysicalAddress.None }));
            engine.Initialize(new ExportConfiguration { Proxy = new StandInDirectory(), StreamId = "s1", NetworkAdapterBinding = PhysicalAddress.None });
            Assert.Equal("s1", exporter.StreamId);
            // The export rules list G64 first and then Native.
            Assert.Equal(new[] { HostExportFormat.G64, HostExportFormat.Native }, engine.ExportRules.Keys.ToArray());

            // A plain export: the exporter is not progressive, so the engine itself reports the
            // requested path as started.
            engine.BeginExport(new DateTimeRange(DateTime.Today, DateTime.Today.AddMinutes(1)), "/tmp/clip.g64", false, HostExportFormat.G64);

            // The export finishes on a background task after about 100 ms, so the test waits up to
            // five seconds for the ended event.
            Assert.True(ended.Wait(5000));
            // Expected order: started, then statistics, then ended with Success.
            Assert.Equal(new[] { "started /tmp/clip.g64", "statistics 100", "ended Success" }, events);
            // The file list is just the requested path.
            Assert.Equal(new[] { "/tmp/clip.g64" }, engine.ExportFileList);
        }

        [Fact]
        public void Export_ProgressiveExtension_ReportsItsOwnFiles_AndAFailedExportEnds()
        {
            var contract = new Contract(NewScheme(), Map<IExportExtension, Exporter>("export"));
            var token = new MediaToken();
            // Progressive and failing together: files come from the extension, and EndExport
            // throws.
            var exporter = new Exporter { Progressive = true, Failure = new Lantedor.Media.Export.ExportException(HostExportResult.Failure, "disk full") };
            var factory = FactoryFor(contract);
            SessionWith(contract, token, exporter);
            IExporterEngine engine = factory.CreateExportEngine(new Uri(contract.Scheme + "://cam1"), "cam1", new MediaContext(token));
            var started = new List<string>();
            Lantedor.Media.Export.ExportEndedEventArgs end = null;
            var ended = new ManualResetEventSlim();
            engine.ExportStarted += (s, e) => started.Add(e.FilePath);
            engine.ExportEnded += (s, e) => { end = e; ended.Set(); };

            // The path has no extension. The double reports it with ".1" appended.
            engine.BeginExport(new DateTimeRange(DateTime.Today, DateTime.Today.AddMinutes(1)), "/tmp/clip", false, HostExportFormat.Native);

            Assert.True(ended.Wait(5000));
            // Only the extension's own file is reported, not "/tmp/clip" itself.
            Assert.Equal(new[] { "/tmp/clip.1" }, started);
            // The exception's result and message are carried into the ended event.
            Assert.Equal(HostExportResult.Failure, end.Result);
            Assert.Equal("disk full", end.Message);
        }

        [Fact]
        public void AudioPlayer_StartsAndStopsWithItsExtension()
        {
            var contract = new Contract(NewScheme(), Map<IAudioPlayerExtension, AudioPlayer>("audio"));
            var token = new MediaToken();
            var audio = new AudioPlayer();
            var factory = FactoryFor(contract);
            SessionWith(contract, token, audio);
            var engine = factory.CreateAudioPlayerEngine(new Uri(contract.Scheme + "://cam1"), "cam1", new MediaContext(token));
            var events = new List<string>();
            // Each handler reads State while the event is raised, so the entries show the state at
            // that moment.
            engine.Started += (s, e) => events.Add("started " + engine.State);
            engine.Stopped += (s, e) => events.Add("stopped " + engine.State);

            engine.PlayLive();
            engine.Stop();
            engine.Dispose();
            // Raised after Dispose; the expected list has only two entries, so the disposed engine
            // must not react to it.
            audio.StartPlayingAudio();

            Assert.Equal(new[] { "started Started", "stopped Stopped" }, events);
        }

        [Fact]
        public void Engines_ForAnUndeclaredExtension_OrOutOfProcess_AreRefused()
        {
            // The audio mapping asks for remote hosting, and there is no export mapping at all.
            var contract = new Contract(NewScheme(), Map<IAudioPlayerExtension, AudioPlayer>("audio", ExtensionHosting.Remotely));
            var factory = FactoryFor(contract);
            var uri = new Uri(contract.Scheme + "://cam1");

            // No export extension is declared, so creating an export engine fails while the engine
            // is being initialized.
            Assert.Throws<Lantedor.Media.Engines.EngineInitializationException>(() => factory.CreateExportEngine(uri, "cam1", new MediaContext(new MediaToken())));
            // The token allows out-of-process hosting and the contract asks for it, which client extensions do not support.
            var refused = Assert.Throws<ExtensionContractException>(() => factory.CreateAudioPlayerEngine(uri, "cam1", new MediaContext(new MediaToken())));
            // Remote hosting of a client extension ends in NotImplementedException, which is
            // wrapped as a contract error.
            Assert.IsType<NotImplementedException>(refused.InnerException);
        }

        [Fact]
        public void VideoPlayer_HandsEachCallToTheExtensionThatCanServeIt()
        {
            var contract = new Contract(NewScheme(), Map<IVideoExtension, Video>("video"), Map<IVideoPlaybackExtension, Playback>("playback"), Map<IVideoMetadataExtension, Metadata>("metadata"));
            ExtensionSessionProvider.Instance.ReadContract(contract);
            var video = new Video { FriendlyName = "cam1" };
            // Play, SwitchToLive and Stop are set and Pause is not, so the engine advertises plain
            // Playback and must not forward Pause.
            var playback = new Playback { VideoPlaybackCapabilities = Lantedor.Sdk.Media.Extension.Video.VideoPlaybackCapabilities.Play | Lantedor.Sdk.Media.Extension.Video.VideoPlaybackCapabilities.SwitchToLive | Lantedor.Sdk.Media.Extension.Video.VideoPlaybackCapabilities.Stop };
            var metadata = new Metadata { VideoMetadataCapabilities = Lantedor.Sdk.Media.Extension.Video.VideoMetadataCapabilities.BitRate };
            ExtensionSession session = SessionWith(contract, new MediaToken(), video, playback, metadata);

            // Built directly from the video double and the session that holds the playback and
            // metadata doubles.
            var engine = new ExtensionVideoPlayerEngine(video, session);
            engine.InitializeEngine();
            // Raised after InitializeEngine, so the engine is already listening. Only the bit
            // rate, 512, is supposed to be taken.
            metadata.Refresh(512, 25);
            engine.PlayLive();
            engine.Pause();
            engine.Resume();
            engine.Stop();

            Assert.Equal(Lantedor.Media.Enums.PlaybackCapabilities.Playback, engine.PlaybackCapabilities);
            Assert.Equal(Lantedor.Media.Enums.StatisticsCapabilities.BitrateRefresh, engine.StatisticsCapabilities);
            // PlayLive reaches the extension as "live". Pause is dropped, while Resume and Stop
            // are passed through.
            Assert.Equal(new[] { "live", "resume", "stop" }, playback.Calls);
            // Only the reported statistics are followed.
            Assert.Equal(512, engine.BitRate);
            // The frame rate of 25 was raised but is not followed, because the metadata
            // capabilities list only BitRate.
            Assert.Equal(0, engine.FrameRate);

            // After Dispose, neither new statistics nor play commands should get through: the bit
            // rate stays 512 and the call count stays 3.
            engine.Dispose();
            metadata.Refresh(1024, 30);
            engine.PlayLive();
            Assert.Equal(512, engine.BitRate);
            Assert.Equal(3, playback.Calls.Count);
        }

        [Fact]
        public void ServiceRepository_ReadersShare_AWriterIsAlone()
        {
            var contract = new Contract(NewScheme(), Map<IAudioPlayerExtension, AudioPlayer>("audio"));
            ExtensionSessionProvider.Instance.ReadContract(contract);
            var audio = new AudioPlayer();
            SessionWith(contract, new MediaToken(), audio);
            IHostingContext context = audio.HostingContext;
            // For a context, Create gives back the service held in that context's session.
            Assert.Same(audio, ServiceRepository<IAudioPlayerExtension>.Create(context));

            // Two read accesses can be held together; the second one does not wait for the first.
            using (var read1 = ServiceRepository<IAudioPlayerExtension>.GetReadAccess(context))
            using (var read2 = ServiceRepository<IAudioPlayerExtension>.GetReadAccess(context))
            {
                Assert.Same(audio, read2.Service);
            }

            // This write access is held open while the next lines check which other accesses are
            // blocked.
            var write = ServiceRepository<IAudioPlayerExtension>.GetWriteAccess(context);
            // GetAccess returns at once even while the writer holds its access.
            using (ServiceRepository<IAudioPlayerExtension>.GetAccess(context))
            {
                // Free access does not wait for the writer.
            }

            // A second writer on another thread must still be waiting after 300 ms, and must get
            // in within five seconds once the first writer is released.
            var otherWriter = Task.Run(() => ServiceRepository<IAudioPlayerExtension>.GetWriteAccess(context).Dispose());
            Assert.False(otherWriter.Wait(300));
            write.Dispose();
            Assert.True(otherWriter.Wait(5000));

            // A writer waits while a read is held, and gets in once it is released.
            var read = ServiceRepository<IAudioPlayerExtension>.GetReadAccess(context);
            var writer = Task.Run(() => ServiceRepository<IAudioPlayerExtension>.GetWriteAccess(context).Dispose());
            Assert.False(writer.Wait(300));
            read.Dispose();
            Assert.True(writer.Wait(5000));
        }
    }
}
