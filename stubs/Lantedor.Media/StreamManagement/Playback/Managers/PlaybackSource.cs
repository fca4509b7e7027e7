// Stub (maker's library): where a recorded sequence is played from; two sources at the same location are equal.
using System.Collections.Generic;
using Lantedor.Media;

namespace Lantedor.StreamManagement.Playback.Managers
{
    public class PlaybackSource<T>
    {
        public PlaybackSource(T location)
        {
            Location = location;
        }

        public T Location { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as PlaybackSource<T>;
            return other != null && EqualityComparer<T>.Default.Equals(Location, other.Location);
        }

        public override int GetHashCode()
        {
            return Location == null ? 0 : Location.GetHashCode();
        }

        public override string ToString()
        {
            return Location == null ? string.Empty : Location.ToString();
        }
    }
}
