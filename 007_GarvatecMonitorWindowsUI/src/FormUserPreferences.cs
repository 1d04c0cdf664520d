using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// The per-user settings of a form: its window state and place are kept between runs, and forms
    /// add settings of their own by deriving from this class.
    /// </summary>
    public class FormUserPreferences : ApplicationSettingsBase, IDisposable
    {
        private readonly Form m_Form;
        private readonly bool m_RestoreWindowPlacement;
        private bool m_Disposed;

        /// <summary>
        /// Keep the settings of the form given, restoring its window place when it loads.
        /// </summary>
        public FormUserPreferences(Form form)
            : this(form, true, null)
        {
        }

        /// <summary>
        /// Keep the settings of the form given.
        /// </summary>
        /// <param name="form">The form whose settings are kept.</param>
        /// <param name="restoreWindowPlacement">True to give the form back its window place and state when it loads.</param>
        /// <param name="settingsKey">Tells apart the settings of several forms of one type; null to share one set per type.</param>
        public FormUserPreferences(Form form, bool restoreWindowPlacement, string settingsKey)
            : base(settingsKey ?? string.Empty)
        {
            if (form == null)
                throw new ArgumentNullException("form");

            m_Form = form;
            m_RestoreWindowPlacement = restoreWindowPlacement;

            m_Form.Load += Form_Load;
            m_Form.FormClosing += Form_FormClosing;

            // A form made after its handle exists has already loaded.
            if (m_Form.IsHandleCreated)
            {
                RestoreWindowPlacement();
            }
        }

        /// <summary>
        /// True when the window was maximized when last saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public bool MainWindowMaximized
        {
            get { return (bool)this["MainWindowMaximized"]; }
            set { this["MainWindowMaximized"] = value; }
        }

        /// <summary>
        /// The bounds of the window when it was last shown normal; empty until first saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0, 0, 0, 0")]
        public Rectangle MainWindowBounds
        {
            get { return (Rectangle)this["MainWindowBounds"]; }
            set { this["MainWindowBounds"] = value; }
        }

        /// <summary>
        /// Called before the settings are saved: records the window's current state.
        /// </summary>
        protected override void OnSettingsSaving(object sender, CancelEventArgs e)
        {
            // A minimized window's place says nothing about where the user wants it.
            if (m_Form.IsDisposed == false && m_Form.WindowState != FormWindowState.Minimized)
            {
                MainWindowMaximized = (m_Form.WindowState == FormWindowState.Maximized);
                MainWindowBounds = (m_Form.WindowState == FormWindowState.Normal) ? m_Form.Bounds : m_Form.RestoreBounds;
            }

            base.OnSettingsSaving(sender, e);
        }

        /// <summary>
        /// Stop following the form.
        /// </summary>
        public void Dispose()
        {
            if (m_Disposed)
                return;

            m_Disposed = true;
            m_Form.Load -= Form_Load;
            m_Form.FormClosing -= Form_FormClosing;
        }

        private void RestoreWindowPlacement()
        {
            if (m_RestoreWindowPlacement == false)
                return;

            Rectangle bounds = MainWindowBounds;

            // Bounds that no screen shows any more (a display was removed) are not used.
            if (bounds.Width > 0 && bounds.Height > 0 && Screen.FromRectangle(bounds).WorkingArea.IntersectsWith(bounds))
            {
                m_Form.StartPosition = FormStartPosition.Manual;
                m_Form.Bounds = bounds;
            }

            if (MainWindowMaximized)
            {
                m_Form.WindowState = FormWindowState.Maximized;
            }
        }

        private void Form_Load(object sender, EventArgs e)
        {
            RestoreWindowPlacement();
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.Cancel == false)
            {
                Save();
            }
        }
    }
}
