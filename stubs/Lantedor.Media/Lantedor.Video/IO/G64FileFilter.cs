// Stand-in (G64 reader): selects the file a player plays. The other arguments (source, user and decryption
// details of the real reader) are not used: the stand-in file has none of them.
using System;

namespace Lantedor.Video.IO
{
    public class G64FileFilter
    {
        public G64FileFilter(VideoFile file, object source, Guid camera, object user, Guid application, Guid archiver, object certificate, object password, object callback)
        {
            File = file;
        }

        public VideoFile File { get; }
    }
}
