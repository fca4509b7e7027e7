// Stub (maker's library): the PTZ events: activated, locked, stopped, zoom by user and its end.
using System;

namespace Lantedor.Synergis.Routables.Events
{
    public abstract class PtzUserEvent : Event
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public Guid ApplicationId { get; set; }

        public override string ToString()
        {
            return base.ToString() + $" by {UserName} ({UserId})";
        }
    }

    public class PtzActivatedEvent : PtzUserEvent
    {
    }

    public class PtzLockedEvent : PtzUserEvent
    {
    }

    public class ZoomByUserEvent : PtzUserEvent
    {
    }

    public class ZoomByUserStoppedEvent : PtzUserEvent
    {
    }

    public class PtzStoppedEvent : Event
    {
    }
}
