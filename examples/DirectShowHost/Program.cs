using System;
using System.Runtime.InteropServices;
using System.Threading;
using Lantedor.Sdk.DirectShowFilter;
using Lantedor.Sdk.DirectShowFilter.DirectShow;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.DirectoryStandIn;

namespace DirectShowHost
{
    /// <summary>
    /// Does what a DirectShow graph does with the source filter: loads the URL given on the command line,
    /// connects the output pin to a sample sink (the downstream filter's input pin and its allocator), runs the
    /// filter, takes a few samples, seeks when the source is a file, and stops.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: DirectShowHost <scnp://user:password@directory/?cam=N&cx=&cy=&fps= | file.g64[?cx=&cy=]>");
                return 2;
            }

            // The directory server's part: one directory with a user and a camera (logical id 1).
            var directory = new StandInDirectory { Name = "localhost" };
            directory.Add(new StandInUser { Name = "admin", Password = "secret" });
            var camera = directory.Add(new StandInCamera { Name = "Entrance", LogicalId = 1, Width = 640, Height = 480, FrameRate = 30 });
            ConnectionManager.Instance.AddDirectory(directory);
            Console.WriteLine($"directory localhost: user admin/secret, camera 1 ({camera.EntityGuid}) 640x480 at 30 fps");

            var filter = new ImageSourceFilter();
            int hr = filter.Load(args[0], null);
            Console.WriteLine($"Load: 0x{hr:X8}");
            if (hr < 0)
            {
                return 1;
            }
            Console.WriteLine($"parameters: {filter.FilterParameters.Cx}x{filter.FilterParameters.Cy}, fps {filter.FilterParameters.Fps}, file '{filter.FilterParameters.ArchiveFile}'");

            filter.EnumPins(out IEnumPins pins);
            var found = new IPin[1];
            pins.Next(1, found, IntPtr.Zero);
            IPin pin = found[0];
            pin.QueryId(out string pinId);

            // As a graph does, the pin is connected with the first of the types it lists.
            pin.EnumMediaTypes(out IEnumMediaTypes types);
            var listed = new IntPtr[1];
            types.Next(1, listed, IntPtr.Zero);
            var offered = (AMMediaType)Marshal.PtrToStructure(listed[0], typeof(AMMediaType));
            Marshal.FreeCoTaskMem(listed[0]);

            var sink = new SampleSink();
            hr = pin.Connect(sink, offered);
            Marshal.FreeCoTaskMem(offered.formatPtr);
            Console.WriteLine($"Connect pin '{pinId}': 0x{hr:X8}");
            if (hr < 0)
            {
                return 1;
            }
            var mt = new AMMediaType();
            pin.ConnectionMediaType(mt);
            var vih = mt.GetVideoInfo();
            Console.WriteLine($"media type: {(mt.subType == MediaSubType.RGB32 ? "RGB32" : "RGB24")} {vih.BmiHeader.Width}x{vih.BmiHeader.Height}, "
                + $"{vih.AvgTimePerFrame} per frame, sample size {mt.sampleSize}; allocator {sink.Allocator.cBuffers} x {sink.Allocator.cbBuffer} bytes");

            filter.Run(0);
            sink.WaitFor(5);

            var seeking = (IMediaSeeking)pin;
            if (filter.FilePlayback)
            {
                seeking.GetDuration(out long duration);
                Console.WriteLine($"duration {TimeSpan.FromTicks(duration)}; seek to the middle");
                // The filter stops while its position changes, so no sample of the old position is in flight; then it runs again.
                filter.Stop();
                hr = seeking.SetPositions(new DsLong(duration / 2), AMSeekingSeekingFlags.AbsolutePositioning, new DsLong(0), AMSeekingSeekingFlags.NoPositioning);
                Console.WriteLine($"SetPositions: 0x{hr:X8}");
                filter.Run(0);
                sink.WaitFor(sink.Count + 3);
                seeking.GetPositions(out long current, out long stop);
                Console.WriteLine($"position {TimeSpan.FromTicks(current)} of {TimeSpan.FromTicks(stop)}");
            }

            filter.Stop();
            Console.WriteLine($"stopped after {sink.Count} samples{(sink.EndOfStream ? ", end of stream" : "")}");
            return 0;
        }
    }

    /// <summary>The downstream filter's input pin: it accepts the offered type and prints each sample it gets.</summary>
    internal sealed class SampleSink : IPin, IMemInputPin
    {
        private int m_count;

        public AllocatorProperties Allocator { get; } = new AllocatorProperties();

        public int Count => m_count;

        public bool EndOfStream { get; private set; }

        public void WaitFor(int count)
        {
            for (int i = 0; i < 100 && m_count < count && !EndOfStream; i++)
            {
                Thread.Sleep(100);
            }
        }

        public int Receive(IMediaSample sample)
        {
            sample.GetTime(out long start, out long stop);
            int n = Interlocked.Increment(ref m_count);
            Console.WriteLine($"sample {n}: {sample.GetActualDataLength()} bytes, {TimeSpan.FromTicks(start)} - {TimeSpan.FromTicks(stop)}, sync point {sample.IsSyncPoint() == 0}");
            return 0;
        }

        int IPin.EndOfStream()
        {
            EndOfStream = true;
            Console.WriteLine("end of stream");
            return 0;
        }

        public int ReceiveConnection(IPin pReceivePin, AMMediaType pmt) => 0;
        public int NotifyAllocator(IMemAllocator pAllocator, bool bReadOnly) => pAllocator.GetProperties(Allocator);
        public int GetAllocatorRequirements(AllocatorProperties pProps) => (int)COMHelper.E_NOTIMPL;
        public int GetAllocator(out IMemAllocator ppAllocator) { ppAllocator = null; return (int)COMHelper.VFW_E_NOT_CONNECTED; }
        public int ReceiveMultiple(IMediaSample[] pSamples, int nSamples, out int nSamplesProcessed) { nSamplesProcessed = 0; return (int)COMHelper.E_NOTIMPL; }
        public int ReceiveCanBlock() => 1;
        public int Connect(IPin pReceivePin, AMMediaType pmt) => (int)COMHelper.E_NOTIMPL;
        public int Disconnect() => 0;
        public int ConnectedTo(out IPin ppPin) { ppPin = null; return (int)COMHelper.E_NOTIMPL; }
        public int ConnectionMediaType(AMMediaType pmt) => (int)COMHelper.E_NOTIMPL;
        public int QueryPinInfo(out PinInfo pInfo) { pInfo = new PinInfo { dir = PinDirection.Input, name = "In" }; return 0; }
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
