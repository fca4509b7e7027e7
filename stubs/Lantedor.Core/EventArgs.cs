// Stub (maker's library): event arguments carrying one value.
namespace Lantedor
{
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
