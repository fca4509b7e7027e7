// Stub (maker's library): the sink of a media pipeline that only gathers statistics (what an engine without a
// decoding pipeline hands the host as its sink).
namespace Lantedor.Media.Activities
{
    public interface IDataSink
    {
    }

    public class StatisticsSink : IDataSink
    {
    }
}
