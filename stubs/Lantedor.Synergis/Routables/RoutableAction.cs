// Stub (maker's library): an action sent to a recipient entity.
using System;

namespace Lantedor.Synergis.Routables
{
    public abstract class RoutableAction : Routable
    {
        protected RoutableAction()
            : base(RoutableType.Action)
        {
        }

        public Guid Recipient { get; set; }
    }
}
