namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The kind of samples a metric holds.
    /// </summary>
    public enum SampleType
    {
        /// <summary>Each sample is one reading of a value (sampled metrics).</summary>
        Simple = 0,

        /// <summary>Values are summaries calculated from many samples.</summary>
        Statistical = 1,

        /// <summary>Each sample records one event with a set of named values (event metrics).</summary>
        EventMetric = 2
    }
}
