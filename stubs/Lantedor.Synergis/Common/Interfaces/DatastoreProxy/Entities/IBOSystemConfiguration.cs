// Stand-in (server): the system configuration entity of the directory.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSystemConfiguration
    {
        /// <summary>The network this client is on.</summary>
        Guid LocalNetwork { get; }
    }
}
