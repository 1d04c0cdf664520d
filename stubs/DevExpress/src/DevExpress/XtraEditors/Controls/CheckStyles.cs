// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
