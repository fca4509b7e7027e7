// Stub (maker's library): an action adding records to the audit (activity) trail.
using System.Collections.Generic;

namespace Lantedor.Synergis.Routables.Actions
{
    public class InsertActivityTrailsAction : RoutableAction
    {
        public List<AuditTrail.ActivityTrailInfo.ActivityTrailInfo> InsertList { get; } = new List<AuditTrail.ActivityTrailInfo.ActivityTrailInfo>();
    }
}
