// Stub (maker's library): an application connected to the directory.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOApplication : IBOEntity
    {
        ApplicationType AppType { get; }
        string ApplicationVersion { get; }
        string MachineName { get; }
    }
}
