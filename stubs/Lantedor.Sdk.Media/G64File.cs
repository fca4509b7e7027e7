// Stand-in (codec): the G64 archive file format is the maker's; the stand-in exporter writes, and the stand-in
// players and converter read, this plain layout instead: a header (camera, picture size, frame rate, time range,
// watermark flag) then one record a frame (time, key frame).
using System;
using System.Collections.Generic;
using System.IO;

namespace Lantedor.Sdk.Media
{
    internal class G64File
    {
        const string Magic = "G64-STAND-IN";

        public Guid CameraGuid;
        public int Width, Height;
        public double FrameRate;
        public DateTimeRange Range;
        public bool Watermark;
        public List<KeyValuePair<DateTime, bool>> Frames = new List<KeyValuePair<DateTime, bool>>();

        public void Write(string path)
        {
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Magic);
                writer.Write(CameraGuid.ToByteArray());
                writer.Write(Width);
                writer.Write(Height);
                writer.Write(FrameRate);
                writer.Write(Range.StartTime.Ticks);
                writer.Write(Range.EndTime.Ticks);
                writer.Write(Watermark);
                writer.Write(Frames.Count);
                foreach (var frame in Frames)
                {
                    writer.Write(frame.Key.Ticks);
                    writer.Write(frame.Value);
                }
            }
        }

        /// <summary>An SdkException when the file is missing or is not such a file.</summary>
        public static G64File Read(string path)
        {
            if (!File.Exists(path)) throw new SdkException("File not found: " + path);
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(path)))
                {
                    if (reader.ReadString() != Magic) throw new SdkException("Not a G64 file: " + path);
                    var file = new G64File
                    {
                        CameraGuid = new Guid(reader.ReadBytes(16)),
                        Width = reader.ReadInt32(),
                        Height = reader.ReadInt32(),
                        FrameRate = reader.ReadDouble(),
                        Range = new DateTimeRange(new DateTime(reader.ReadInt64()), new DateTime(reader.ReadInt64())),
                        Watermark = reader.ReadBoolean(),
                    };
                    for (int count = reader.ReadInt32(); count > 0; count--)
                    {
                        file.Frames.Add(new KeyValuePair<DateTime, bool>(new DateTime(reader.ReadInt64()), reader.ReadBoolean()));
                    }
                    return file;
                }
            }
            catch (IOException exception)
            {
                throw new SdkException("Not a G64 file: " + path, exception);
            }
        }
    }
}
