// Stub (maker's library): the system configuration: audited activities and the licence's system id.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSystemConfiguration
    {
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
