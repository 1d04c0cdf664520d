// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>How a check editor looks.</summary>
    public enum CheckStyles
    {
        /// <summary>A check box.</summary>
        Standard,
        /// <summary>A radio button.</summary>
        Radio,
        /// <summary>A radio button image.</summary>
        UseRadioImage,
        /// <summary>User images.</summary>
        UserDefined
    }
}
