// Stub (maker's library): one audit-trail record: who did what to which entity, from which application.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.AuditTrail.ActivityTrailInfo
{
    public class ActivityTrailInfo
    {
        public string InitiatorEntityName { get; set; }
        public Guid InitiatorEntityId { get; set; }
        public EntityType InitiatorEntityType { get; set; }
        public string InitiatorEntityVersion { get; set; }
        public Guid Activity { get; set; }
        public string Description { get; set; }
        public string ImpactedEntityName { get; set; }
        public Guid ImpactedEntityId { get; set; }
        public EntityType ImpactedEntityType { get; set; }
        public string ImpactedEntityVersion { get; set; }
        public string Machine { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public string ApplicationVersion { get; set; }
    }
}
