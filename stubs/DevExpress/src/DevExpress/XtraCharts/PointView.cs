// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>What a point label shows.</summary>
    public enum PointView
    {
        /// <summary>The values.</summary>
        Values,
        /// <summary>The argument.</summary>
        Argument,
        /// <summary>The series name.</summary>
        SeriesName,
        /// <summary>The argument and the values.</summary>
        ArgumentAndValues,
        /// <summary>The series name and the values.</summary>
        SeriesNameAndValues
    }
}
