using System;
using System.IO;
using System.Linq;
using System.Threading;
using Lantedor.Sdk;
using Lantedor.Sdk.Media.Bridge;
using Lantedor.Sdk.Media.Bridge.Export;

namespace MediaSdkCaller
{
    /// <summary>
    /// Usage: MediaSdkCaller.exe outputFolder password [minutes]
    /// The server stand-in is given one camera with an hour of archive ending now. The caller logs on, exports the
    /// last minutes of that archive to outputFolder/export.g64, then encrypts the file with the password, tries to
    /// decrypt it with a wrong password, and decrypts it with the right one.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: MediaSdkCaller.exe outputFolder password [minutes]");
                return 2;
            }
            Directory.CreateDirectory(args[0]);
            string password = args[1];
            int minutes = args.Length > 2 ? int.Parse(args[2]) : 1;

            // The directory server's part: the camera it knows.
            var server = new Engine();
            var camera = Guid.NewGuid();
            var now = DateTime.UtcNow;
            server.AddCamera(new CameraFeed(camera, 320, 240, 10, now.AddHours(-1), now));

            // The SDK caller's part, through the public SDK.
            var engine = new Lantedor.Sdk.Bridge.Engine(server);
            Console.WriteLine("Logged on: {0}", engine.EndLogOn(engine.BeginLogOn("localhost", "admin", "")));

            string exported = null;
            using (var exporter = new MediaExporter())
            using (var ended = new ManualResetEvent(false))
            {
                exporter.ExportStarted += (s, e) => Console.WriteLine("Export started: {0}", e.CompleteExportFilePath);
                exporter.StatisticsReceived += (s, e) => Console.WriteLine("  {0,5:0.0} % at {1} frames/s", e.ExportPercentComplete, e.FrameRate);
                exporter.ExportEnded += (s, e) =>
                {
                    Console.WriteLine("Export ended: {0} {1}", e.Results, e.ErrorMessage);
                    ended.Set();
                };
                exporter.Initialize(engine, camera);
                exporter.BeginExport(new DateTimeRange(now.AddMinutes(-minutes), now), Path.Combine(args[0], "export"), false);
                ended.WaitOne();
                exported = exporter.ExportFileList.LastOrDefault();
            }
            if (exported == null) return 1;
            Console.WriteLine("Exported {0} ({1} bytes)", exported, new FileInfo(exported).Length);

            using (var crypting = new FileCryptingManager())
            {
                var encrypted = crypting.EndEncryption(crypting.BeginEncryption(exported, password, null, null));
                Console.WriteLine("Encrypted: {0} {1}", encrypted.Success, encrypted.OutputFile);
                var wrong = crypting.EndDecryption(crypting.BeginDecryption(encrypted.OutputFile, password + "?", null, null));
                Console.WriteLine("Decrypted with a wrong password: {0}", wrong.Success);
                var original = File.ReadAllBytes(exported);
                File.Delete(exported);
                var decrypted = crypting.EndDecryption(crypting.BeginDecryption(encrypted.OutputFile, password, null, null));
                Console.WriteLine("Decrypted: {0} {1}, same as exported: {2}", decrypted.Success, decrypted.OutputFile,
                    decrypted.Success && File.ReadAllBytes(decrypted.OutputFile).SequenceEqual(original));
                return decrypted.Success ? 0 : 1;
            }
        }
    }
}
