// Stand-in (G64 reader): an archived video file. The stand-in .G64 file is text: "<width> <height> <fps> <seconds>";
// its video is that long, ending when the file was last written.
using System;
using System.IO;

namespace Lantedor.Video.IO
{
    public class VideoFile
    {
        public VideoFile(string path, bool readOnly)
        {
            Path = path;
            string[] fields = File.ReadAllText(path).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length != 4 || !int.TryParse(fields[0], out int width) || !int.TryParse(fields[1], out int height)
                || !int.TryParse(fields[2], out int fps) || !double.TryParse(fields[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double seconds)
                || width <= 0 || height <= 0 || fps <= 0 || seconds <= 0)
            {
                throw new InvalidDataException("Not a G64 file: " + path);
            }
            Width = width;
            Height = height;
            FrameRate = fps;
            EndTime = File.GetLastWriteTimeUtc(path);
            StartTime = EndTime - TimeSpan.FromSeconds(seconds);
        }

        public string Path { get; }

        public int Width { get; }

        public int Height { get; }

        public int FrameRate { get; }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }
    }
}
