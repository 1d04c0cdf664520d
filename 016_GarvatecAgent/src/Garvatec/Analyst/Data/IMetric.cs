using System;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// One instance of a metric definition, with its samples.
    /// </summary>
    public interface IMetric
    {
        /// <summary>The full unique name of the metric.</summary>
        string Name { get; }

        /// <summary>The definition the metric is an instance of.</summary>
        IMetricDefinition Definition { get; }

        /// <summary>A caption for the metric.</summary>
        string Caption { get; }

        /// <summary>A description of the metric.</summary>
        string Description { get; }

        /// <summary>The time of the first sample.</summary>
        DateTimeOffset StartDateTime { get; }

        /// <summary>The time of the last sample.</summary>
        DateTimeOffset EndDateTime { get; }

        /// <summary>
        /// Calculates the metric's values over intervals of the width given within the range given.
        /// </summary>
        /// <param name="interval">The unit of the intervals.</param>
        /// <param name="intervals">How many units one interval spans.</param>
        /// <param name="startDateTime">The start of the range, or null for the first sample.</param>
        /// <param name="endDateTime">The end of the range, or null for the last sample.</param>
        IMetricValueCollection CalculateValues(MetricSampleInterval interval, int intervals, DateTimeOffset? startDateTime, DateTimeOffset? endDateTime);
    }
}
