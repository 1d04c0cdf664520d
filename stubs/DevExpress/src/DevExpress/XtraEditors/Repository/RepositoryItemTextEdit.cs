// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a text editor.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly FormatInfo m_DisplayFormat = new FormatInfo();
        private readonly FormatInfo m_EditFormat = new FormatInfo();
        private bool m_UseSystemPasswordChar;
        private int m_MaxLength;

        /// <summary>How the value is shown.</summary>
        public FormatInfo DisplayFormat { get { return m_DisplayFormat; } }

        /// <summary>How the value is shown while edited.</summary>
        public FormatInfo EditFormat { get { return m_EditFormat; } }

        /// <summary>Whether the text is hidden as a password.</summary>
        public bool UseSystemPasswordChar
        {
            get { return m_UseSystemPasswordChar; }
            set
            {
                m_UseSystemPasswordChar = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>The longest text allowed, 0 for no limit.</summary>
        public int MaxLength
        {
            get { return m_MaxLength; }
            set
            {
                m_MaxLength = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>The text shown for no value.</summary>
        public string NullText { get; set; } = string.Empty;

        /// <summary>The prompt shown for no value.</summary>
        public string NullValuePrompt { get; set; }

        /// <summary>Whether the prompt is also shown for an empty value.</summary>
        public bool NullValuePromptShowForEmptyValue { get; set; }
    }
}
