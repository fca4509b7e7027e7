// Stub (maker's library): identifies one media (a tile, a player) across the engines the host creates for it,
// with the hosting modes (in or out of process) the host allows for its extensions. A copy made with fewer
// hosting modes stands for the same media.
using System;
using Lantedor.Media.Capabilities;

namespace Lantedor.Media.MediaExtensions
{
    [Serializable]
    public sealed class MediaToken : IEquatable<MediaToken>
    {
        private readonly Guid m_id;
        private readonly HostingCapabilities m_hostingCapabilities;

        public MediaToken()
            : this(Guid.NewGuid(), HostingCapabilities.All)
        {
        }

        public MediaToken(MediaToken token, HostingCapabilities hostingCapabilities)
            : this(token.m_id, token.m_hostingCapabilities & hostingCapabilities)
        {
        }

        private MediaToken(Guid id, HostingCapabilities hostingCapabilities)
        {
            m_id = id;
            m_hostingCapabilities = hostingCapabilities;
        }

        /// <summary>The hosting modes of the given set that this token allows.</summary>
        public HostingCapabilities GetAppliableCapabilities(HostingCapabilities capabilities)
        {
            return capabilities & m_hostingCapabilities;
        }

        public bool Equals(MediaToken other)
        {
            return other != null && other.m_id == m_id;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MediaToken);
        }

        public override int GetHashCode()
        {
            return m_id.GetHashCode();
        }

        public override string ToString()
        {
            return m_id.ToString("N");
        }
    }
}
