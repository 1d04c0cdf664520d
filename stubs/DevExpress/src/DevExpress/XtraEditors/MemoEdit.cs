// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        /// <summary>Creates an editor with a vertical scroll bar.</summary>
        public MemoEdit()
        {
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        }

        /// <summary>The editor's settings.</summary>
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }

        /// <summary>Creates memo settings.</summary>
        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemMemoEdit();
        }
    }
}
