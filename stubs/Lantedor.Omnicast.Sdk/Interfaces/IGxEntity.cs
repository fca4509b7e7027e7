// Stand-in (device): an entity of the vendor SDK's directory.
using System;
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk.Interfaces
{
    public interface IGxEntity : IDisposable
    {
        GxAppType ApplicationType { get; }
        Guid Guid { get; }
        string Name { get; }
        string TimeZoneId { get; }
        Guid PTZMotorGuid { get; }
        bool IsBlocked();
        void LockPtz(bool isLocking);
    }
}
