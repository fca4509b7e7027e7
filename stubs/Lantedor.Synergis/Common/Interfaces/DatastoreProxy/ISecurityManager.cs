// Stub (maker's library): privilege checks.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ISecurityManager
    {
        bool IsPrivilegeGranted(Privilege privilege, Guid privilegedEntityId, Guid entityId);
    }
}
