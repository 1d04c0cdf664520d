// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A progress bar.</summary>
    public class ProgressBarControl : ProgressBar
    {
        private readonly RepositoryItemProgressBar m_Properties = new RepositoryItemProgressBar();

        /// <summary>Creates a bar from 0 to 100.</summary>
        public ProgressBarControl()
        {
            m_Properties.PropertiesChanged += (sender, e) =>
            {
                Minimum = Math.Min(m_Properties.Minimum, m_Properties.Maximum);
                Maximum = m_Properties.Maximum;
            };
        }

        /// <summary>The bar's settings.</summary>
        public RepositoryItemProgressBar Properties { get { return m_Properties; } }

        /// <summary>The position, kept within the range.</summary>
        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        /// <summary>The position as a value.</summary>
        public object EditValue
        {
            get { return Position; }
            set { Position = Convert.ToInt32(value); }
        }

        /// <summary>Whether the progress is also shown on the task bar button.</summary>
        public bool ShowProgressInTaskBar { get; set; }
    }
}
