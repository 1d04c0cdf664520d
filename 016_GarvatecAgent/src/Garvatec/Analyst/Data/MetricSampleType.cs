namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// What the number in each sample of a custom sampled metric means.
    /// </summary>
    public enum MetricSampleType
    {
        /// <summary>
        /// The sample is the whole count as of its time (e.g. the length of a queue); values over
        /// an interval are the average of its samples.
        /// </summary>
        TotalCount = 0
    }
}
