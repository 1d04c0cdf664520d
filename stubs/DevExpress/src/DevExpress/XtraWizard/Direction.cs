// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraWizard
{
    /// <summary>Which way the wizard moves.</summary>
    public enum Direction
    {
        /// <summary>To the next page.</summary>
        Forward,
        /// <summary>To the previous page.</summary>
        Backward
    }
}
