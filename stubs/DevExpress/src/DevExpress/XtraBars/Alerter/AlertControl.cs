// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>Shows alert windows that close themselves after a delay.</summary>
    public class AlertControl : Component
    {
        private readonly UserLookAndFeel m_LookAndFeel = new UserLookAndFeel();

        /// <summary>Creates an alert control.</summary>
        public AlertControl()
        {
        }

        /// <summary>Creates an alert control that the container disposes.</summary>
        public AlertControl(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        /// <summary>Raised when an alert window is clicked.</summary>
        public event AlertClickEventHandler AlertClick;

        /// <summary>Raised before an alert window is shown.</summary>
        public event AlertFormEventHandler BeforeFormShow;

        /// <summary>Whether the text may hold HTML tags.</summary>
        public bool AllowHtmlText { get; set; }

        /// <summary>How long an alert window stays, in milliseconds.</summary>
        public int AutoFormDelay { get; set; } = 7000;

        /// <summary>How fast an alert window appears.</summary>
        public AlertFormDisplaySpeed FormDisplaySpeed { get; set; }

        /// <summary>The skin settings; skins are not drawn by this stand-in.</summary>
        public UserLookAndFeel LookAndFeel { get { return m_LookAndFeel; } }

        /// <summary>Shows an alert window with a caption, a text and an image.</summary>
        public void Show(Form owner, string caption, string text, Image image)
        {
            var shownText = AllowHtmlText ? System.Text.RegularExpressions.Regex.Replace(text ?? string.Empty, "<[^>]+>", string.Empty) : text;
            var form = new AlertForm(this, caption, shownText, image);
            BeforeFormShow?.Invoke(this, new AlertFormEventArgs(form));
            var timer = new Timer { Interval = System.Math.Max(1, AutoFormDelay) };
            timer.Tick += (sender, e) =>
            {
                timer.Dispose();
                if (!form.IsDisposed)
                {
                    form.Close();
                }
            };
            form.FormClosed += (sender, e) => timer.Dispose();
            if (owner != null)
            {
                form.Show(owner);
            }
            else
            {
                form.Show();
            }

            timer.Start();
        }

        /// <summary>Reports a click on an alert window.</summary>
        internal void OnAlertClick(AlertForm form)
        {
            AlertClick?.Invoke(this, new AlertClickEventArgs(form));
        }
    }
}
