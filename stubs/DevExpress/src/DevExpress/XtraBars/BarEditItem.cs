// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>A bar item that holds an editor and its value.</summary>
    public class BarEditItem : BarItem
    {
        private object m_EditValue;

        /// <summary>Raised when the value changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>The editor settings.</summary>
        public RepositoryItem Edit { get; set; }

        /// <summary>The value held.</summary>
        public object EditValue
        {
            get { return m_EditValue; }
            set
            {
                if (Equals(m_EditValue, value))
                {
                    return;
                }

                m_EditValue = value;
                OnChanged();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The width of the editor.</summary>
        public int Width { get; set; }
    }
}
