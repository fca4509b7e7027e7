// Stub (maker's library): an event raised on a source entity at a time.
using System;

namespace Lantedor.Synergis.Routables.Events
{
    public abstract class Event : Routable
    {
        protected Event()
            : base(RoutableType.Event)
        {
        }

        public Guid SourceEntity { get; set; }
        public DateTime Timestamp { get; set; }

        public override string ToString()
        {
            return $"{GetType().Name} on {SourceEntity} at {Timestamp:O}";
        }
    }
}
