// Stand-in (device): the result set of a sequence query (one row per recorded sequence).
using System;
using System.Collections.Generic;

namespace Lantedor.Omnicast.Sdk.Data
{
    public class SequenceDataSet
    {
        public SequenceDataSet()
        {
            Sequences = new List<SequencesRow>();
        }

        public List<SequencesRow> Sequences { get; private set; }

        public class SequencesRow
        {
            public Guid ArchiverGuid { get; set; }
            public DateTime EndTime { get; set; }
            public DateTime StartTime { get; set; }
        }
    }
}
