// Stub (maker's library): the system configuration: audited activities and the licence's system id, the local network.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSystemConfiguration
    {
        /// <summary>The network this client is on.</summary>
        Guid LocalNetwork { get; }
        bool IsEnabledAuditLog(Guid activityType);
        IBOLicense License { get; }
    }

    public interface IBOLicense
    {
        IBOLicenseObject ActualLicenseObject { get; }
    }

    public interface IBOLicenseObject
    {
        string SystemId { get; }
    }
}
