// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>Where an axis sits.</summary>
    public enum AxisAlignment
    {
        /// <summary>Near the origin.</summary>
        Near,
        /// <summary>Far from the origin.</summary>
        Far,
        /// <summary>At zero.</summary>
        Zero
    }
}
