// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>Breaks the Y scale where the values jump.</summary>
    public class AutoScaleBreaks
    {
        /// <summary>Whether breaks are made.</summary>
        public bool Enabled { get; set; }

        /// <summary>The most breaks made.</summary>
        public int MaxCount { get; set; } = 5;
    }
}
