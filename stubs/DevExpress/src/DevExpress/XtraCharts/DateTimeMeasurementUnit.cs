// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>A unit of time on a date-time axis.</summary>
    public enum DateTimeMeasurementUnit
    {
        /// <summary>Milliseconds.</summary>
        Millisecond,
        /// <summary>Seconds.</summary>
        Second,
        /// <summary>Minutes.</summary>
        Minute,
        /// <summary>Hours.</summary>
        Hour,
        /// <summary>Days.</summary>
        Day,
        /// <summary>Weeks.</summary>
        Week,
        /// <summary>Months.</summary>
        Month,
        /// <summary>Quarters.</summary>
        Quarter,
        /// <summary>Years.</summary>
        Year
    }
}
