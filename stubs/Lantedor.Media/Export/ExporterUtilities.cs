// Stub (maker's library): the file an export writes: under the folder asked, a name made of the source and the
// export's start time (in the source's time zone when given), numbered when that file is there; the folder
// created when missing.
using System;
using System.IO;
using System.Linq;

namespace Lantedor.Media.Export
{
    public static class ExporterUtilities
    {
        public static string GetFilePathAndCreateDirectory(string basePath, DateTime startTime, string sourceName, TimeZoneInfo timeZone = null)
        {
            string directory = Path.GetDirectoryName(basePath);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            DateTime time = timeZone == null ? startTime : TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(startTime, DateTimeKind.Utc), timeZone);
            string name = new string((sourceName ?? string.Empty).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            string stem = string.Format("{0}_{1}_{2:yyyy-MM-dd_HH-mm-ss}", Path.Combine(directory ?? string.Empty, Path.GetFileNameWithoutExtension(basePath)), name, time);
            string path = stem + Path.GetExtension(basePath);
            for (int i = 1; File.Exists(path); i++)
                path = string.Format("{0} ({1}){2}", stem, i, Path.GetExtension(basePath));
            return path;
        }
    }
}
