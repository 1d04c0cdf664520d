namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The width of the intervals a metric's samples are summarised over when its values are
    /// calculated; a count of intervals multiplies the units from Millisecond to Year.
    /// </summary>
    public enum MetricSampleInterval
    {
        /// <summary>An interval the caller chooses from the metric's time range; calculated like <see cref="Shortest"/>.</summary>
        Default = 0,

        /// <summary>No summarising: one value for each sample.</summary>
        Shortest = 1,

        /// <summary>The same as <see cref="Shortest"/>: one value for each step from sample to sample.</summary>
        Step = Shortest,

        /// <summary>Milliseconds.</summary>
        Millisecond = 2,

        /// <summary>Tenths of a second.</summary>
        TenthSecond = 3,

        /// <summary>Half seconds.</summary>
        HalfSecond = 4,

        /// <summary>Seconds.</summary>
        Second = 5,

        /// <summary>Ten seconds.</summary>
        TenSecond = 6,

        /// <summary>Twenty seconds.</summary>
        TwentySecond = 7,

        /// <summary>Thirty seconds.</summary>
        ThirtySecond = 8,

        /// <summary>Minutes.</summary>
        Minute = 9,

        /// <summary>Hours.</summary>
        Hour = 10,

        /// <summary>Days.</summary>
        Day = 11,

        /// <summary>Weeks.</summary>
        Week = 12,

        /// <summary>Calendar months.</summary>
        Month = 13,

        /// <summary>Calendar years.</summary>
        Year = 14,

        /// <summary>One value for the whole time range asked for.</summary>
        Session = 15
    }
}
