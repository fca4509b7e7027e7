// Stub (maker's library): one value of an audit-trail description, and whether it keeps its current format.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public class Parameter
    {
        public Parameter(object value, bool keepCurrentFormat)
        {
            Value = value;
            KeepCurrentFormat = keepCurrentFormat;
        }

        public object Value { get; }
        public bool KeepCurrentFormat { get; }
    }
}
