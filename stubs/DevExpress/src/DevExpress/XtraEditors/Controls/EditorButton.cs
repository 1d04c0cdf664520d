// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A button of a button editor.</summary>
    public class EditorButton
    {
        /// <summary>Creates a button of a kind.</summary>
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        /// <summary>The kind.</summary>
        public ButtonPredefines Kind { get; set; }
    }
}
