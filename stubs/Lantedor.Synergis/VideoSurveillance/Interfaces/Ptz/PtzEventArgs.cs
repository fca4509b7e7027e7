// Stub (maker's library): carries an event the PTZ management agent raised.
using System;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    public class PtzEventArgs : EventArgs
    {
        public PtzEventArgs(Event ev)
        {
            Event = ev;
        }

        public Event Event { get; }
    }
}
