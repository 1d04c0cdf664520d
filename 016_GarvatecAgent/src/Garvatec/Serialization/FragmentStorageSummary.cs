using System;

namespace Garvatec.Serialization
{
    /// <summary>
    /// One file of a session: which it is, the time it covers and its size.
    /// </summary>
    public class FragmentStorageSummary
    {
        /// <summary>
        /// Creates the summary of one file of a session.
        /// </summary>
        internal FragmentStorageSummary(Guid fileId, int fileSequence, DateTimeOffset startDateTime, DateTimeOffset endDateTime, long fragmentSize)
        {
            FileId = fileId;
            FileSequence = fileSequence;
            StartTime = startDateTime;
            EndTime = endDateTime;
            FragmentSize = fragmentSize;
        }

        /// <summary>The id of the file.</summary>
        public Guid FileId { get; private set; }

        /// <summary>The position of the file within its session, from 1.</summary>
        public int FileSequence { get; private set; }

        /// <summary>When the file began.</summary>
        public DateTimeOffset StartTime { get; private set; }

        /// <summary>When the file last recorded something.</summary>
        public DateTimeOffset EndTime { get; private set; }

        /// <summary>The size of the file in bytes.</summary>
        public long FragmentSize { get; private set; }
    }
}
