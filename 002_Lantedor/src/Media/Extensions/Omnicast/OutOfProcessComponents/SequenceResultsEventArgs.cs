/*
 * Carries the outcome of a sequence query as data-contract types: a completion flag plus a list of
 * results, each holding a start time, end time and archiver id, convertible to a DateTimeRange.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
	/// <summary>
	/// Event Arguments from a seqence query completion.
	/// </summary>
	[DataContract]
	public class SequenceResultsEventArgs : EventArgs
	{
		[DataMember]
		public bool Completed { get; private set; }

		[DataMember]
		public List<SequenceResult> Results { get; private set; }

		/// <summary>
		/// Stores the given list reference as is, so a null list stays null.
		/// </summary>
		public SequenceResultsEventArgs(bool completed, List<SequenceResult> results)
		{
			Completed = completed;
			Results = results;
		}
	}

	[DataContract]
	public class SequenceResult
	{
		[DataMember]
		public DateTime StartTime { get; private set; }

		[DataMember]
		public DateTime EndTime { get; private set; }

		[DataMember]
		public Guid Archiver { get; private set; }

		public SequenceResult(DateTime startTime, DateTime endTime, Guid archiver)
		{
			StartTime = startTime; 
			EndTime = endTime; 
			Archiver = archiver;
		}

		/// <summary>
		/// Passes StartTime and EndTime unchanged, with the start first.
		/// </summary>
		public DateTimeRange ToDateTimeRange()
		{
			return new DateTimeRange(StartTime, EndTime);
		}
	}
}
