namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// How the values of one column of an event metric are summarised over an interval.
    /// </summary>
    public enum EventMetricValueTrend
    {
        /// <summary>No summary chosen; calculated as an average.</summary>
        None = 0,

        /// <summary>The average of the values in the interval.</summary>
        Average = 1,

        /// <summary>The sum of the values in the interval.</summary>
        Sum = 2,

        /// <summary>The average of all values from the start of the range to the end of the interval.</summary>
        RunningAverage = 3,

        /// <summary>The sum of all values from the start of the range to the end of the interval.</summary>
        RunningSum = 4,

        /// <summary>The number of samples in the interval that have a value.</summary>
        Count = 5,

        /// <summary>The sum of the values in the interval per second of the interval.</summary>
        Rate = 6
    }
}
