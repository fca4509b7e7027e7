// Stand-in (codec): the internal media SDK's G64-to-ASF converter. The ASF writer is the maker's codec; this one reads
// a stand-in G64 file (see G64File) and writes, on a worker thread, an .asf file holding the ASF header object id,
// the chosen profile, the options and one record a frame, raising ProgressChanged and ConversionFinished.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Media.Export
{
    public class G64ToAsfConverter : IDisposable
    {
        static readonly Guid AsfHeaderObject = new Guid("75B22630-668E-11CF-A6D9-00AA0062CE6C");
        static readonly List<AsfProfile> Profiles = new List<AsfProfile>
        {
            new AsfProfile("Low", "Video, 256 Kbps", new Guid("A5F0C1E2-0001-4000-8000-000000000256")),
            new AsfProfile("High", "Video, 1 Mbps", new Guid("A5F0C1E2-0002-4000-8000-000000001024")),
        };

        string m_input, m_output;
        bool m_displayDateTime, m_writeCameraName, m_exportAudio;
        Guid m_profile;
        volatile bool m_cancel;
        bool m_deleteOnCancel;
        Task m_conversion;
        volatile bool m_busy;

        public event EventHandler<ConversionFinishedEventArgs> ConversionFinished;
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public List<AsfProfile> GetAsfProfilesInformation()
        {
            return Profiles.Select(p => new AsfProfile(p.Name, p.Description, p.Profile)).ToList();
        }

        public void Initialize(string filePath, bool displayDateTime, bool writeCameraName, bool exportAudio, string outputFilePath, Guid profileId)
        {
            m_input = filePath;
            m_output = outputFilePath;
            m_displayDateTime = displayDateTime;
            m_writeCameraName = writeCameraName;
            m_exportAudio = exportAudio;
            m_profile = profileId;
        }

        public void BeginConversion()
        {
            if (m_input == null || m_output == null) throw new SdkException("The converter is not initialized.");
            if (m_busy) throw new SdkException("A conversion is running.");
            m_cancel = false;
            m_busy = true;
            m_conversion = Task.Run(() => Convert());
        }

        public void CancelConversion(bool deleteConversionFile)
        {
            m_deleteOnCancel = deleteConversionFile;
            m_cancel = true;
        }

        public void Dispose()
        {
            m_cancel = true;
            if (m_conversion != null) m_conversion.Wait();
        }

        void Convert()
        {
            if (!File.Exists(m_input))
            {
                Finish(ConversionResult.FileNotFound, "File not found: " + m_input, null);
                return;
            }
            if (!Profiles.Any(p => p.Profile == m_profile))
            {
                Finish(ConversionResult.ErrorOccured, "Unknown ASF profile " + m_profile + ".", null);
                return;
            }
            try
            {
                var file = G64File.Read(m_input);
                if (file.Frames.Count == 0)
                {
                    Finish(ConversionResult.NoVideoAvailable, "The file holds no frame.", null);
                    return;
                }
                using (var writer = new BinaryWriter(File.Create(m_output)))
                {
                    writer.Write(AsfHeaderObject.ToByteArray());
                    writer.Write(m_profile.ToByteArray());
                    writer.Write(m_displayDateTime);
                    writer.Write(m_writeCameraName ? file.CameraGuid.ToString() : "");
                    writer.Write(m_exportAudio);
                    writer.Write(file.Frames.Count);
                    int percent = -1;
                    for (int i = 0; i < file.Frames.Count; i++)
                    {
                        if (m_cancel) break;
                        writer.Write(file.Frames[i].Key.Ticks);
                        writer.Write(file.Frames[i].Value);
                        int now = 100 * (i + 1) / file.Frames.Count;
                        if (now / 10 != percent / 10)
                        {
                            percent = now;
                            var handler = ProgressChanged;
                            if (handler != null) handler(this, new ProgressChangedEventArgs(now, null));
                        }
                    }
                }
                if (m_cancel)
                {
                    if (m_deleteOnCancel) File.Delete(m_output);
                    Finish(ConversionResult.Cancelled, "The conversion was cancelled.", null);
                    return;
                }
                Finish(ConversionResult.Successful, null, null);
            }
            catch (Exception exception)
            {
                Finish(ConversionResult.ErrorOccured, exception.Message, exception);
            }
        }

        void Finish(ConversionResult result, string message, Exception exception)
        {
            m_busy = false;
            var handler = ConversionFinished;
            if (handler != null) handler(this, new ConversionFinishedEventArgs(result, message, exception));
        }
    }
}
