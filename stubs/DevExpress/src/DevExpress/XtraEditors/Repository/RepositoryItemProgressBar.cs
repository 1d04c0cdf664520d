// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a progress bar.</summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int m_Minimum;
        private int m_Maximum = 100;

        /// <summary>The value of an empty bar.</summary>
        public int Minimum
        {
            get { return m_Minimum; }
            set
            {
                m_Minimum = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>The value of a full bar.</summary>
        public int Maximum
        {
            get { return m_Maximum; }
            set
            {
                m_Maximum = value;
                OnPropertiesChanged();
            }
        }
    }
}
