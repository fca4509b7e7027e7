using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using Lantedor.Media;
using Lantedor.Media.Capabilities;
using Lantedor.Media.Engines;
using Lantedor.Media.MediaExtensions;

namespace MediaHost
{
    /// <summary>
    /// Does the media host's part: loads the plug-in assemblies beside this program, creates their
    /// IMediaEngineFactoryManager classes, takes the factory of the URI's scheme, creates each engine for the URI
    /// and runs it briefly on this thread's dispatcher, printing what the engines report.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2 || !Uri.IsWellFormedUriString(args[0], UriKind.Absolute))
            {
                Console.WriteLine("usage: MediaHost.exe <media URI> [export file], e.g. sample://camera1 camera1.export");
                return 1;
            }

            var source = new Uri(args[0]);
            string exportFile = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), source.Host + ".export");
            Dictionary<string, IMediaEngineFactory> factories = LoadFactories(AppDomain.CurrentDomain.BaseDirectory);
            Console.WriteLine("Schemes served: {0}", factories.Count == 0 ? "none" : string.Join(", ", factories.Keys));

            IMediaEngineFactory factory;
            if (!factories.TryGetValue(source.Scheme, out factory))
            {
                Console.WriteLine("No plug-in serves the scheme '{0}'.", source.Scheme);
                return 2;
            }

            if (source.Scheme == "omnp")
            {
                OmnicastDirectory.Seed(source);
            }

            // This host runs no service-host process, so its media token allows extensions in its own process only.
            var context = new MediaContext(new MediaToken(new MediaToken(), HostingCapabilities.InProcess));
            Run("engine runs on dispatcher", () => factory.EngineRunsOnDispatcher(source));
            Run("video engine", () => RunVideo(factory.CreateVideoEngine(source, source.Host, context)));
            Run("audio player engine", () => RunAudio(factory.CreateAudioPlayerEngine(source, source.Host, context)));
            // An omnp stream is named by its whole URI (credentials, version and camera are in it).
            string streamId = source.Scheme == "omnp" ? source.OriginalString : source.Host;
            Run("exporter engine", () => RunExporter(factory.CreateExportEngine(source, source.Host, context), streamId, exportFile));
            Run("audio recorder engine", () => RunRecorder(factory.CreateAudioRecorderEngine(source, source.Host, context), source));
            Run("PTZ engine", () => RunPtz(factory.CreatePtzEngine(source, source.Host, context), source));
            return 0;
        }

        private static Dictionary<string, IMediaEngineFactory> LoadFactories(string pluginFolder)
        {
            var factories = new Dictionary<string, IMediaEngineFactory>();
            foreach (string file in Directory.GetFiles(pluginFolder, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (BadImageFormatException)
                {
                    continue;
                }

                foreach (Type type in types.Where(IsFactoryManager))
                {
                    try
                    {
                        var manager = (IMediaEngineFactoryManager)Activator.CreateInstance(type);
                        foreach (var pair in manager.GetMediaFactories())
                        {
                            Console.WriteLine("{0} ({1}) serves '{2}'", type.FullName, Path.GetFileName(file), pair.Key);
                            factories[pair.Key] = pair.Value;
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("{0} ({1}) failed to start: {2}", type.FullName, Path.GetFileName(file), Inner(e).Message);
                    }
                }
            }

            return factories;
        }

        /// <summary>A class implementing IMediaEngineFactoryManager; a type that cannot load here (WPF under Mono) is none.</summary>
        private static bool IsFactoryManager(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && typeof(IMediaEngineFactoryManager).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static object RunVideo(Lantedor.Media.Engines.Player.IVideoPlayerEngine engine)
        {
            if (engine == null)
            {
                return null;
            }

            using (engine)
            {
                engine.Started += (s, e) => Console.WriteLine("  video started");
                engine.Stopped += (s, e) => Console.WriteLine("  video stopped");
                Console.WriteLine("  features: {0}; playback: {1}", engine.FeatureCapabilities, engine.PlaybackCapabilities);
                engine.PlayLive();
                Pump(TimeSpan.FromSeconds(1));
                Console.WriteLine("  state after going live: {0}; {1} frames/s, {2} bits/s", engine.State, engine.FrameRate, engine.BitRate);
                engine.Stop();
                Pump(TimeSpan.FromMilliseconds(200));
                return engine.GetType().Name + ", state " + engine.State;
            }
        }

        private static object RunAudio(Lantedor.Media.Engines.Player.IAudioPlayerEngine engine)
        {
            if (engine == null)
            {
                return null;
            }

            using (engine)
            {
                engine.Started += (s, e) => Console.WriteLine("  audio started");
                engine.Stopped += (s, e) => Console.WriteLine("  audio stopped");
                engine.PlayLive();
                Pump(TimeSpan.FromMilliseconds(500));
                engine.Stop();
                Pump(TimeSpan.FromMilliseconds(200));
                return engine.GetType().Name + ", state " + engine.State;
            }
        }

        private static object RunExporter(Lantedor.Media.Engines.Exporter.IExporterEngine engine, string streamId, string exportFile)
        {
            if (engine == null)
            {
                return null;
            }

            using (engine)
            using (var ended = new ManualResetEvent(false))
            {
                foreach (var rule in engine.ExportRules)
                {
                    Console.WriteLine("  export {0}: {1} to {2}, capabilities {3}", rule.Key, rule.Value.EarliestExportDate, rule.Value.LatestExportDate, rule.Value.Capabilities);
                }

                engine.ExportStarted += (s, e) => Console.WriteLine("  export started: {0}", e.FilePath);
                // An engine that counts no bytes (omnp reports the percentage only) leaves the count at 0.
                engine.StatisticsReceived += (s, e) => Console.WriteLine("  export statistics: {0} %{1}", e.ExportPercentComplete, e.TotalBytesTransfered > 0 ? ", " + e.TotalBytesTransfered + " bytes" : string.Empty);
                engine.ExportEnded += (s, e) =>
                {
                    Console.WriteLine("  export ended: {0}{1}", e.Result, e.Message == null ? string.Empty : " (" + e.Message + ")");
                    ended.Set();
                };
                engine.Initialize(new ExportConfiguration(streamId));
                DateTime now = DateTime.UtcNow;
                engine.BeginExport(new DateTimeRange(now.AddSeconds(-10), now), exportFile, false, Lantedor.Media.Export.ExportFormat.G64);
                ended.WaitOne(TimeSpan.FromSeconds(10));
                return engine.GetType().Name + ", files " + string.Join(", ", engine.ExportFileList);
            }
        }

        /// <summary>What the host hands an exporter engine: its directory, the stream to export, no network adapter.</summary>
        private sealed class ExportConfiguration : Lantedor.Media.Engines.Exporter.IExportConfiguration
        {
            public ExportConfiguration(string streamId)
            {
                StreamId = streamId;
            }

            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy { get; } = new Lantedor.Synergis.DirectoryStandIn.StandInDirectory();

            public string StreamId { get; private set; }

            public string FriendlyName
            {
                get { return StreamId; }
            }

            public System.Net.NetworkInformation.PhysicalAddress NetworkAdapterBinding
            {
                get { return System.Net.NetworkInformation.PhysicalAddress.None; }
            }
        }

        private static object RunRecorder(Lantedor.Media.Engines.AudioRecorder.IAudioRecorderEngine engine, Uri source)
        {
            if (engine == null)
            {
                return null;
            }

            using (engine)
            {
                Console.WriteLine("  initialized: {0}", engine.Initialize(source.OriginalString, source.Host, null));
                Console.WriteLine("  recording started: {0}", engine.StartRecording().Result);
                Pump(TimeSpan.FromMilliseconds(300));
                Console.WriteLine("  camera receives talk-back: {0}", OmnicastDirectory.IsReceivingTalkBack(source));
                engine.StopRecording();
                Pump(TimeSpan.FromMilliseconds(300));
                Console.WriteLine("  camera receives talk-back after stop: {0}", OmnicastDirectory.IsReceivingTalkBack(source));
                return engine.GetType().Name;
            }
        }

        private static object RunPtz(Lantedor.Media.Engines.PtzCoordinatesManager.IPtzCoordinatesManagerEngine engine, Uri source)
        {
            if (engine == null)
            {
                return null;
            }

            using (engine)
            {
                engine.CoordinatesReceived += (s, e) => Console.WriteLine("  PTZ position: pan {0}, tilt {1}, zoom {2}", e.Coordinates.Pan, e.Coordinates.Tilt, e.Coordinates.Zoom);
                engine.Initialize(Guid.Empty, source.OriginalString, Lantedor.Media.Enums.ReceivingMode.Event, source.Host, null);
                Pump(TimeSpan.FromMilliseconds(300));
                engine.ControlPtz(Lantedor.Synergis.Common.Enumerations.PtzCommandType.MoveRelativePosition, 10, 5);
                engine.ControlPtz(Lantedor.Synergis.Common.Enumerations.PtzCommandType.MoveRelativePosition, -3, 0);
                Pump(TimeSpan.FromMilliseconds(300));
                return engine.GetType().Name;
            }
        }

        /// <summary>Runs this thread's dispatcher for a while, so that engine events posted to it are raised.</summary>
        private static void Pump(TimeSpan duration)
        {
            var frame = new DispatcherFrame();
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            using (new Timer(_ => dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => frame.Continue = false)), null, duration, Timeout.InfiniteTimeSpan))
            {
                Dispatcher.PushFrame(frame);
            }
        }

        private static void Run(string what, Func<object> action)
        {
            try
            {
                object result = action();
                Console.WriteLine("{0}: {1}", what, result ?? "none");
            }
            catch (Exception e)
            {
                Console.WriteLine("{0}: {1}: {2}", what, Inner(e).GetType().Name, Inner(e).Message);
            }
        }

        private static Exception Inner(Exception e)
        {
            return e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
        }
    }
}
