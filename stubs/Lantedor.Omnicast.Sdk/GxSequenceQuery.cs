// Stand-in (device): the vendor SDK's sequence query control; answers from the sequences that
// GxDirectoryStandIn holds for the camera, in one result set marked completed.
using System;
using Lantedor.Omnicast.Sdk.Data;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk
{
    public class GxSequenceQuery : IDisposable
    {
        private GxUIProxy m_proxy;
        private DateTime m_start = DateTime.MinValue;
        private DateTime m_end = DateTime.MaxValue;

        public event EventHandler<SequenceQueryResultEventArgs> SequenceQueryResultsReceived;

        public Guid Guid { get; set; }
        public QuerySourceFilter SourceFilter { get; set; }

        public void CreateInstance(GxUIProxy proxy)
        {
            m_proxy = proxy;
        }

        public void Destroy(GxUIProxy proxy)
        {
            m_proxy = null;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The comparison is ignored in this stub; the time only bounds an overlap test, unlike the
        /// SDK, where the comparison decides how it is matched.
        /// </summary>
        public void SetStartDateTime(QueryComparison comparison, DateTime startTime)
        {
            m_start = startTime;
        }

        public void SetEndDateTime(QueryComparison comparison, DateTime endTime)
        {
            m_end = endTime;
        }

        public void ExecuteQuery()
        {
            var results = new SequenceDataSet();
            if (m_proxy != null && m_proxy.IsLoggedOn)
            {
                foreach (var sequence in GxDirectoryStandIn.FindSequences(Guid, m_start, m_end))
                    results.Sequences.Add(new SequenceDataSet.SequencesRow { ArchiverGuid = sequence.Item2, StartTime = sequence.Item3, EndTime = sequence.Item4 });
            }
            SequenceQueryResultsReceived?.Invoke(this, new SequenceQueryResultEventArgs(results, true));
        }
    }
}
