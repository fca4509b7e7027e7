using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents
{
    /// <summary>
    /// Used to retrieve the result of the sequence calculation once it's done.
    /// </summary>
    [DataContract]
    public class SequenceResultsEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether the full time range was completely calculated.
        /// </summary>
        [DataMember]
        public bool Completed { get; private set; }

        /// <summary>
        /// Gets the results of the sequence calculation.
        /// </summary>
        [DataMember]
        public List<SequenceResult> Results { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SequenceResultsEventArgs"/>.
        /// </summary>
        /// <param name="completed">Value indicating whether the request was completed.</param>
        /// <param name="results">The total resulting sequences.</param>
        public SequenceResultsEventArgs(bool completed, List<SequenceResult> results)
        {
            // The list is stored as given, not copied, so later changes by the caller show
            // through.
            Completed = completed;
            Results = results;
        }
    }

    /// <summary>
    /// The result for each individual source.
    /// </summary>
    [DataContract]
    public class SequenceResult
    {
        /// <summary>
        /// Gets the start time of the result.
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Gets the end time of the result.
        /// </summary>
        [DataMember]
        public DateTime EndTime { get; private set; }

        /// <summary>
        /// Gets the id of the archiver that's the source of the result.
        /// </summary>
        [DataMember]
        public Guid Archiver { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SequenceResult"/> class.
        /// </summary>
        /// <param name="startTime">The result start time.</param>
        /// <param name="endTime">The result end time.</param>
        /// <param name="archiver">The source archiver.</param>
        public SequenceResult(DateTime startTime, DateTime endTime, Guid archiver)
        {
            // No check is made that the start is before the end; the values are kept as passed.
            StartTime = startTime;
            EndTime = endTime;
            Archiver = archiver;
        }

        /// <summary>
        /// Converts the sequence result into it's <see cref="DateTimeRange"/> representation.
        /// </summary>
        /// <returns>The result converted into a <see cref="DateTimeRange"/>.</returns>
        public DateTimeRange ToDateTimeRange()
        {
            // Drops the archiver id; only the time span is carried over.
            return new DateTimeRange(StartTime, EndTime);
        }
    }
}
