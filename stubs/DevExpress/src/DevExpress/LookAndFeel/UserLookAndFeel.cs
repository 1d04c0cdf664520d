// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.LookAndFeel
{
    /// <summary>The skin settings of a control or of the application; skins are not drawn by this stand-in.</summary>
    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel s_Default = new UserLookAndFeel();
        private string m_SkinName = "DevExpress Style";
        private LookAndFeelStyle m_Style = LookAndFeelStyle.Skin;

        /// <summary>The application's settings.</summary>
        public static UserLookAndFeel Default { get { return s_Default; } }

        /// <summary>Raised when the skin or style changes.</summary>
        public event EventHandler StyleChanged;

        /// <summary>The skin's name.</summary>
        public string SkinName
        {
            get { return m_SkinName; }
            set
            {
                m_SkinName = value;
                OnStyleChanged();
            }
        }

        /// <summary>The style.</summary>
        public LookAndFeelStyle Style
        {
            get { return m_Style; }
            set
            {
                m_Style = value;
                OnStyleChanged();
            }
        }

        /// <summary>Whether the application's settings are used.</summary>
        public bool UseDefaultLookAndFeel { get; set; } = true;

        /// <summary>Whether the Windows XP theme is used.</summary>
        public bool UseWindowsXPTheme { get; set; }

        /// <summary>The settings in force: the application's when this one uses them.</summary>
        public UserLookAndFeel ActiveLookAndFeel
        {
            get { return (UseDefaultLookAndFeel && (this != s_Default)) ? s_Default : this; }
        }

        private void OnStyleChanged()
        {
            StyleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
