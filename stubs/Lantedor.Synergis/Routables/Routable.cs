// Stub (maker's library): what is routed through the directory's event manager: events and actions.
namespace Lantedor.Synergis.Routables
{
    public enum RoutableType
    {
        Event,
        Action
    }

    public abstract class Routable
    {
        protected Routable(RoutableType routableType)
        {
            RoutableType = routableType;
        }

        public RoutableType RoutableType { get; }
    }
}
