// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraEditors
{
    /// <summary>How a label sizes itself to its text.</summary>
    public enum LabelAutoSizeMode
    {
        /// <summary>Not sized.</summary>
        None,
        /// <summary>Width and height.</summary>
        Default,
        /// <summary>Width.</summary>
        Horizontal,
        /// <summary>Height, wrapping the text.</summary>
        Vertical,
        /// <summary>Height, wrapping only when needed.</summary>
        SmartVertical,
        /// <summary>Keeps the height.</summary>
        UseHeight
    }
}
