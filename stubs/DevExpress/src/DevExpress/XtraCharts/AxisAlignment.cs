// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
