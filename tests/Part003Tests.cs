using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.DirectShowFilter;
using Lantedor.Sdk.DirectShowFilter.DirectShow;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.DirectoryStandIn;
using Microsoft.Win32;
using Xunit;

namespace Lantedor.Tests
{
    public class Part003Tests : IDisposable
    {
        private static readonly DirectShowFilterConfig Defaults = new DirectShowFilterConfig { Cx = 320, Cy = 240, Fps = 15 };
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "part003 " + Guid.NewGuid().ToString("N"));

        public Part003Tests() => Directory.CreateDirectory(m_folder);

        public void Dispose() => Directory.Delete(m_folder, true);

        /// <summary>A stand-in .G64 file (width, height, frame rate, seconds) and its URL, unescaped as the filter takes it.</summary>
        private string MakeFile(string content)
        {
            string path = Path.Combine(m_folder, "clip one.g64");
            File.WriteAllText(path, content);
            return "file://" + path;
        }

        private static (ImageSourceFilter Filter, IPin Pin, Sink Sink) LoadAndConnect(string url)
        {
            var filter = new ImageSourceFilter();
            Assert.Equal(0, filter.Load(url, null));
            var pin = (IPin)filter.Pins[0];
            var sink = new Sink();
            Assert.Equal(0, pin.Connect(sink, null));
            return (filter, pin, sink);
        }

        [Fact]
        public void LiveUrlGivesTheSettings()
        {
            var camera = Guid.NewGuid();
            var p = new FilterParameters(Defaults, $"scnp://operator:p4ss@directory.local/?camguid={camera}&cx=640&cy=480&fps=10&di=ON&vsu=2");
            Assert.Equal(("directory.local", "operator", "p4ss"), (p.Directory, p.Username, p.Password));
            Assert.Equal((-1, camera, 640, 480, 10, true, 2), (p.Camera, p.CameraGuid, p.Cx, p.Cy, p.Fps, p.DeInterlacing, p.StreamUsage));
            Assert.Null(p.ArchiveFile);
        }

        [Fact]
        public void FileUrlKeepsTheConfigurationAndAPathWithSpaces()
        {
            var p = new FilterParameters(Defaults, "file:///videos/my clips/door.g64");
            Assert.Equal("/videos/my clips/door.g64", p.ArchiveFile);
            Assert.Equal((320, 240, 15, -1), (p.Cx, p.Cy, p.Fps, p.Camera));
            Assert.Null(p.Directory);
        }

        [Fact]
        public void SizeIsKeptInRangeAndFpsOutOfRangeIsUnset()
        {
            var low = new FilterParameters(Defaults, "scnp://u:p@d/?cx=10&cy=5&fps=0");
            var high = new FilterParameters(Defaults, "scnp://u:p@d/?CX=5000&cy=2000&fps=31");
            Assert.Equal((160, 100, -1), (low.Cx, low.Cy, low.Fps));
            Assert.Equal((2048, 1536, -1), (high.Cx, high.Cy, high.Fps));
        }

        [Fact]
        public void UnknownKeyOrBadSwitchIsRefused()
        {
            Assert.Equal("zoom", Assert.Throws<ArgumentException>(() => new FilterParameters(Defaults, "scnp://u:p@d/?cam=1&zoom=2")).ParamName);
            Assert.Equal("di", Assert.Throws<ArgumentException>(() => new FilterParameters(Defaults, "scnp://u:p@d/?di=yes")).ParamName);
        }

        [Fact]
        public void LiveCameraDeliversFramesOfTheAskedSize()
        {
            var directory = new StandInDirectory { Name = "live-" + Guid.NewGuid().ToString("N") };
            directory.Add(new StandInUser { Name = "admin", Password = "pw" });
            directory.Add(new StandInCamera { LogicalId = 7, Width = 352, Height = 288, FrameRate = 50 });
            ConnectionManager.Instance.AddDirectory(directory);

            Assert.Equal((int)COMHelper.E_FAIL, new ImageSourceFilter().Load($"scnp://admin:wrong@{directory.Name}/?cam=7", null));
            Assert.Equal((int)COMHelper.E_FAIL, new ImageSourceFilter().Load($"scnp://admin:pw@{directory.Name}/?cam=8", null));

            var (filter, pin, sink) = LoadAndConnect($"scnp://admin:pw@{directory.Name}/?cam=7&cx=200&cy=150&fps=25");
            Assert.Equal(0, filter.Run(0));
            Assert.True(sink.WaitFor(3));
            filter.Stop();
            Assert.All(sink.Samples, s => Assert.Equal(200 * 150 * 4, s.Length));
            Assert.Equal(new long[] { 0, 400000, 800000 }, sink.Samples.Take(3).Select(s => s.Start));
            var seeking = (IMediaSeeking)pin;
            seeking.GetCapabilities(out AMSeekingSeekingCapabilities caps);
            Assert.Equal(AMSeekingSeekingCapabilities.Source, caps);
            Assert.Equal(1, seeking.GetDuration(out _));
        }

        [Fact]
        public void FilePlaysSeeksAndEnds()
        {
            var (filter, pin, sink) = LoadAndConnect(MakeFile("64 48 50 1"));
            var seeking = (IMediaSeeking)pin;
            Assert.True(filter.FilePlayback);
            Assert.Equal(0, seeking.SetPositions(new DsLong(5000000), AMSeekingSeekingFlags.AbsolutePositioning, new DsLong(0), AMSeekingSeekingFlags.NoPositioning));
            Assert.Equal(0, filter.Run(0));
            Assert.True(sink.WaitFor(1));
            seeking.GetPositions(out long current, out long stop);
            Assert.InRange(current, 5000000, 9999999);
            Assert.Equal(10000000, stop);
            Assert.Equal(0, sink.Samples[0].Start);
            Assert.Equal(64 * 48 * 4, sink.Samples[0].Length);
            for (int i = 0; i < 100 && !sink.Ended; i++)
                Thread.Sleep(50);
            Assert.True(sink.Ended);
            Assert.InRange(sink.Samples.Count, 20, 26);
            filter.Stop();
        }

        [Fact]
        public void NormalisedFilePausesAndStops_AtTheUrlsRate()
        {
            // The settings beside the filter choose the normalising filter.
            string settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lantedor.Sdk.DirectShowFilter.gconfig");
            // Each version is written beside it and put in its place whole, so the file is never empty while read,
            // and the log targets read from it are not reloaded.
            string original = File.ReadAllText(settings), beside = settings + ".new";
            File.WriteAllText(beside, original.Replace("OverwriteFileFps=\"false\"", "OverwriteFileFps=\"true\""));
            File.Replace(beside, settings, null);
            try
            {
                var (filter, _, sink) = LoadAndConnect(MakeFile("64 48 25 10") + "?fps=4");
                Assert.Equal(0, filter.Run(0));
                Assert.True(sink.WaitFor(2));
                Assert.Equal(0, filter.Pause());
                // Once the frame held at the pause is delivered, the stop comes while the worker waits for another.
                Assert.True(sink.WaitFor(sink.Samples.Count + 1));
                Assert.True(Task.Run(() => filter.Stop()).Wait(5000));
                Assert.Equal(new long[] { 0, 2500000 }, sink.Samples.Take(2).Select(s => s.Start));
            }
            finally
            {
                File.WriteAllText(beside, original);
                File.Replace(beside, settings, null);
            }
        }

        [Fact]
        public void ProbeGivesTheFirstFrameSize()
        {
            var analyser = new FileAnalyser();
            analyser.Probe(new Uri(MakeFile("720 576 25 2")).LocalPath);
            Assert.Equal((720, 576), (analyser.Cx, analyser.Cy));
        }

        [Fact]
        public void MediaTypesOfferedAndAccepted()
        {
            var filter = new ImageSourceFilter();
            Assert.Equal(0, filter.Load(MakeFile("99 50 25 2"), null));
            var pin = filter.Pins[0];
            var mt = new AMMediaType();
            Assert.Equal(0, pin.GetMediaType(0, ref mt));
            var header = (BitmapInfoHeader)mt;
            Assert.Equal((MediaSubType.RGB32, 99, 50, 32, 99 * 50 * 4), (mt.subType, header.Width, header.Height, (int)header.BitCount, mt.sampleSize));
            Assert.Equal(400000, mt.GetVideoInfo().AvgTimePerFrame);
            Assert.Equal(0, pin.CheckMediaType(mt));
            Assert.Equal(0, pin.GetMediaType(1, ref mt));
            Assert.Equal((MediaSubType.RGB24, 99 * 50 * 3), (mt.subType, mt.sampleSize));
            Assert.Equal(0, pin.CheckMediaType(mt));
            Assert.Equal((int)COMHelper.VFW_S_NO_MORE_ITEMS, pin.GetMediaType(2, ref mt));
            Assert.Equal((int)COMHelper.E_INVALIDARG, pin.GetMediaType(-1, ref mt));

            // The pin lists the same types, in the same order.
            Assert.Equal(0, pin.EnumMediaTypes(out IEnumMediaTypes types));
            var listed = new IntPtr[3];
            IntPtr fetched = Marshal.AllocHGlobal(4);
            AMMediaType At(IntPtr p) => (AMMediaType)Marshal.PtrToStructure(p, typeof(AMMediaType));
            try
            {
                Assert.Equal(1, types.Next(3, listed, fetched));
                Assert.Equal(2, Marshal.ReadInt32(fetched));
                Assert.Equal((MediaSubType.RGB32, 99 * 50 * 4, 99), (At(listed[0]).subType, At(listed[0]).sampleSize, ((BitmapInfoHeader)At(listed[0])).Width));
                Assert.Equal((MediaSubType.RGB24, 99 * 50 * 3), (At(listed[1]).subType, At(listed[1]).sampleSize));
                Assert.Equal(0, types.Reset());
                Assert.Equal(0, types.Skip(1));
                Assert.Equal(0, types.Clone(out IEnumMediaTypes clone));
                Assert.Equal(0, clone.Next(1, listed, IntPtr.Zero));
                Assert.Equal(MediaSubType.RGB24, At(listed[0]).subType);
            }
            finally
            {
                Marshal.FreeHGlobal(fetched);
            }

            mt.subType = Guid.NewGuid();
            Assert.Equal((int)COMHelper.E_FAIL, pin.CheckMediaType(mt));
            mt.subType = MediaSubType.RGB24;
            mt.formatType = Guid.NewGuid();
            Assert.Equal((int)COMHelper.E_FAIL, pin.CheckMediaType(mt));
            mt.formatType = FormatType.VideoInfo;
            mt.majorType = Guid.NewGuid();
            Assert.Equal((int)COMHelper.E_FAIL, pin.CheckMediaType(mt));
        }

        [Fact]
        public void BufferSizeNeedsAConnectionAndCoversPaddedRows()
        {
            var filter = new ImageSourceFilter();
            Assert.Equal(0, filter.Load(MakeFile("99 50 25 2"), null));
            var stream = filter.SourceStream;
            var alloc = new IMemAllocatorImpl();
            var prop = new AllocatorProperties();
            Assert.Equal((int)COMHelper.VFW_E_NOT_CONNECTED, stream.DecideBufferSize(ref alloc, ref prop));

            var mt = new AMMediaType();
            stream.GetMediaType(1, ref mt);
            var sink = new Sink();
            Assert.Equal(0, ((IPin)stream).Connect(sink, mt));
            Assert.Equal((3, 100 * 50 * 3), (sink.Allocator.cBuffers, sink.Allocator.cbBuffer));

            prop = new AllocatorProperties { cBuffers = 5 };
            Assert.Equal(0, stream.DecideBufferSize(ref alloc, ref prop));
            Assert.Equal((5, 100 * 50 * 3), (prop.cBuffers, prop.cbBuffer));
        }

        [Fact]
        public void SeekingRules()
        {
            var filter = new ImageSourceFilter();
            Assert.Equal(0, filter.Load(MakeFile("64 48 25 10"), null));
            var seeking = (IMediaSeeking)filter.SourceStream;

            seeking.GetCapabilities(out AMSeekingSeekingCapabilities caps);
            Assert.True(caps.HasFlag(AMSeekingSeekingCapabilities.CanSeekAbsolute | AMSeekingSeekingCapabilities.CanGetDuration));
            var asked = AMSeekingSeekingCapabilities.CanSeekAbsolute;
            Assert.Equal(0, seeking.CheckCapabilities(ref asked));
            asked |= AMSeekingSeekingCapabilities.CanPlayBackwards;
            Assert.Equal(1, seeking.CheckCapabilities(ref asked));

            Assert.Equal(0, seeking.GetDuration(out long duration));
            Assert.Equal(100000000, duration);
            Assert.Equal(0, seeking.SetPositions(new DsLong(30000000), AMSeekingSeekingFlags.AbsolutePositioning, null, 0));
            Assert.Equal(0, seeking.SetPositions(new DsLong(20000000), AMSeekingSeekingFlags.RelativePositioning, null, 0));
            seeking.GetPositions(out long current, out _);
            Assert.Equal(50000000, current);
            Assert.Equal((int)COMHelper.E_INVALIDARG, seeking.SetPositions(new DsLong(1), AMSeekingSeekingFlags.IncrementalPositioning, null, 0));
            Assert.Equal((int)COMHelper.E_INVALIDARG, seeking.SetPositions(new DsLong(1), AMSeekingSeekingFlags.AbsolutePositioning, null, AMSeekingSeekingFlags.ReturnTime));

            Assert.Equal((int)COMHelper.E_INVALIDARG, seeking.SetRate(-1));
            Assert.Equal(0, seeking.SetRate(2));
            seeking.GetRate(out double rate);
            Assert.Equal(2, rate);

            Assert.Equal(0, seeking.ConvertTimeFormat(out long target, null, 42, TimeFormat.MediaTime));
            Assert.Equal(42, target);
            Assert.Equal((int)COMHelper.E_INVALIDARG, seeking.ConvertTimeFormat(out _, TimeFormat.MediaTime, 42, TimeFormat.Frame));
            Assert.Equal((int)COMHelper.E_INVALIDARG, seeking.SetTimeFormat(TimeFormat.Frame));
            Assert.Equal(1, seeking.IsUsingTimeFormat(TimeFormat.Frame));
        }

        [Fact]
        public void PinEnumeration()
        {
            var filter = new ImageSourceFilter();
            filter.AddPin(new ImageSourceStream("Second", filter));
            Assert.Equal("Output", filter.Pins[0].Name);
            Assert.Equal(0, filter.EnumPins(out IEnumPins pins));
            var got = new IPin[2];
            IntPtr fetched = Marshal.AllocHGlobal(4);
            try
            {
                Assert.Equal((int)COMHelper.E_INVALIDARG, pins.Next(2, got, IntPtr.Zero));
                Assert.Equal(0, pins.Next(1, got, fetched));
                Assert.Same(filter.Pins[0], got[0]);
                Assert.Equal(0, pins.Clone(out IEnumPins clone));
                Assert.Equal(0, clone.Next(1, got, IntPtr.Zero));
                Assert.Same(filter.Pins[1], got[0]);

                Assert.Equal(1, pins.Next(2, got, fetched));
                Assert.Equal(1, Marshal.ReadInt32(fetched));
                Assert.Same(filter.Pins[1], got[0]);
                Assert.Equal(1, pins.Next(1, got, fetched));

                Assert.Equal(0, pins.Reset());
                Assert.Equal(0, pins.Skip(1));
                Assert.Equal(1, pins.Skip(2));
                Assert.Equal(1, pins.Next(1, got, fetched));
                Assert.Equal(0, Marshal.ReadInt32(fetched));
            }
            finally
            {
                Marshal.FreeHGlobal(fetched);
            }
        }

        [Fact]
        public void RegistrationWritesAndRemovesTheSourceKeys()
        {
            var filter = new ImageSourceFilter();
            var mapper = new Mapper();
            string clsid = typeof(ImageSourceFilter).GUID.ToString("B");

            Assert.Equal(0, filter.Register(mapper));
            Assert.Equal(("Lantedor SecurityCenter Live Source Filter", new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86"), Merit.Normal), mapper.Registered);
            Assert.Equal(clsid, Registry.ClassesRoot.OpenSubKey("scnp").GetValue("Source Filter"));
            Assert.Equal(clsid, Registry.ClassesRoot.OpenSubKey("SCArchiveSourceFilter").GetValue("Source Filter"));
            Assert.Equal(clsid, Registry.ClassesRoot.OpenSubKey(@"Media Type\Extensions\.G64").GetValue("Source Filter"));

            Assert.Equal(0, filter.Unregister(mapper));
            Assert.Null(Registry.ClassesRoot.OpenSubKey("scnp"));
            Assert.Equal(typeof(ImageSourceFilter).GUID, mapper.Unregistered);
        }

        [Fact]
        public void LogTargetsComeFromTheConfigurationFile()
        {
            LogTargetManager.Instance.Init();
            string marker = Guid.NewGuid().ToString();
            Trace.WriteLine(marker);
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lantedor.Sdk.DirectShowFilter.log");
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains(marker, reader.ReadToEnd());
        }

        /// <summary>The system's filter mapper, as far as registration uses it.</summary>
        private sealed class Mapper : IFilterMapper2
        {
            public (string, Guid, Merit) Registered;
            public Guid Unregistered;

            public int CreateCategory(Guid clsidCategory, int dwCategoryMerit, string Description) => 0;

            public int UnregisterFilter(Guid pclsidCategory, string szInstance, Guid Filter)
            {
                Unregistered = Filter;
                return 0;
            }

            public int RegisterFilter(Guid clsidFilter, string Name, IntPtr ppMoniker, Guid pclsidCategory, string szInstance, ref RegFilter2 prf2)
            {
                Registered = (Name, pclsidCategory, prf2.dwMerit);
                return 0;
            }
        }

        /// <summary>The downstream filter's input pin: accepts what is offered and keeps each sample's size and times.</summary>
        private sealed class Sink : IPin, IMemInputPin
        {
            public readonly List<(int Length, long Start)> Samples = new List<(int, long)>();
            public readonly AllocatorProperties Allocator = new AllocatorProperties();
            public volatile bool Ended;

            public bool WaitFor(int count)
            {
                for (int i = 0; i < 100 && Samples.Count < count; i++)
                    Thread.Sleep(50);
                return Samples.Count >= count;
            }

            public int Receive(IMediaSample pSample)
            {
                pSample.GetTime(out long start, out _);
                lock (Samples)
                    Samples.Add((pSample.GetActualDataLength(), start));
                return 0;
            }

            public int EndOfStream()
            {
                Ended = true;
                return 0;
            }

            public int NotifyAllocator(IMemAllocator pAllocator, bool bReadOnly) => pAllocator.GetProperties(Allocator);
            public int ReceiveConnection(IPin pReceivePin, AMMediaType pmt) => 0;
            public int GetAllocatorRequirements(AllocatorProperties pProps) => (int)COMHelper.E_NOTIMPL;
            public int GetAllocator(out IMemAllocator ppAllocator) { ppAllocator = null; return (int)COMHelper.E_NOTIMPL; }
            public int ReceiveMultiple(IMediaSample[] pSamples, int nSamples, out int nSamplesProcessed) { nSamplesProcessed = 0; return (int)COMHelper.E_NOTIMPL; }
            public int ReceiveCanBlock() => 1;
            public int Connect(IPin pReceivePin, AMMediaType pmt) => (int)COMHelper.E_NOTIMPL;
            public int Disconnect() => 0;
            public int ConnectedTo(out IPin ppPin) { ppPin = null; return (int)COMHelper.E_NOTIMPL; }
            public int ConnectionMediaType(AMMediaType pmt) => (int)COMHelper.E_NOTIMPL;
            public int QueryPinInfo(out PinInfo pInfo) { pInfo = new PinInfo(); return 0; }
            public int QueryDirection(out PinDirection pPinDir) { pPinDir = PinDirection.Input; return 0; }
            public int QueryId(out string Id) { Id = "In"; return 0; }
            public int QueryAccept(AMMediaType pmt) => 0;
            public int EnumMediaTypes(out IEnumMediaTypes ppEnum) { ppEnum = null; return (int)COMHelper.E_NOTIMPL; }
            public int QueryInternalConnections(IntPtr ppPins, ref int nPin) => (int)COMHelper.E_NOTIMPL;
            public int BeginFlush() => 0;
            public int EndFlush() => 0;
            public int NewSegment(long tStart, long tStop, double dRate) => 0;
        }
    }
}
