// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
