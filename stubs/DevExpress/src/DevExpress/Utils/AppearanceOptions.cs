// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>Which settings of an appearance are used.</summary>
    public class AppearanceOptions
    {
        private bool m_UseBackColor;
        private bool m_UseForeColor;
        private bool m_UseFont;

        /// <summary>Raised when a colour or font setting changes.</summary>
        internal event System.EventHandler Changed;

        /// <summary>Use the back colour.</summary>
        public bool UseBackColor
        {
            get { return m_UseBackColor; }
            set
            {
                m_UseBackColor = value;
                Changed?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>Use the fore colour.</summary>
        public bool UseForeColor
        {
            get { return m_UseForeColor; }
            set
            {
                m_UseForeColor = value;
                Changed?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>Use the font.</summary>
        public bool UseFont
        {
            get { return m_UseFont; }
            set
            {
                m_UseFont = value;
                Changed?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>Use the text options.</summary>
        public bool UseTextOptions { get; set; }

        /// <summary>Use the border colour.</summary>
        public bool UseBorderColor { get; set; }
    }
}
