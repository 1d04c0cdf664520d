using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Session and event counts of one application over one interval, calculated by the repository.
    /// </summary>
    public class ApplicationMetric
    {
        /// <summary>The key of the metric row.</summary>
        public Guid Id { get; set; }

        /// <summary>The key of the application.</summary>
        public Guid ApplicationId { get; set; }

        /// <summary>The key of the interval the counts cover.</summary>
        public Guid ApplicationMetricIntervalId { get; set; }

        /// <summary>The start of the period (UTC).</summary>
        public DateTime PeriodStart { get; set; }

        /// <summary>The end of the period (UTC).</summary>
        public DateTime PeriodEnd { get; set; }

        /// <summary>The number of sessions in the period.</summary>
        public int SessionCount { get; set; }

        /// <summary>The number of sessions that ended with an error in the period.</summary>
        public int ErrorSessionCount { get; set; }

        /// <summary>The number of distinct session events in the period.</summary>
        public int SessionEventCount { get; set; }

        /// <summary>The number of computers that ran the application in the period.</summary>
        public int ComputerCount { get; set; }

        /// <summary>The number of users that ran the application in the period.</summary>
        public int UserCount { get; set; }

        /// <summary>The application.</summary>
        public virtual Application Application { get; set; }

        /// <summary>The interval.</summary>
        public virtual ApplicationMetricInterval Interval { get; set; }
    }
}
