// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>The small window an alert control shows near the corner of the screen.</summary>
    public class AlertForm : Form
    {
        private readonly AlertControl m_Owner;

        /// <summary>Creates the window of an alert.</summary>
        internal AlertForm(AlertControl owner, string caption, string text, Image image)
        {
            m_Owner = owner;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(320, 110);
            Text = caption;
            var picture = new PictureBox { Image = image, Dock = DockStyle.Left, Width = (image == null) ? 0 : image.Width + 8, SizeMode = PictureBoxSizeMode.CenterImage };
            var label = new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(4) };
            Controls.Add(label);
            Controls.Add(picture);
            label.Click += (sender, e) => m_Owner.OnAlertClick(this);
            picture.Click += (sender, e) => m_Owner.OnAlertClick(this);
            var area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width - 8, area.Bottom - Height - 8);
        }

        /// <summary>The window's opacity, 0 to 1.</summary>
        public double OpacityLevel
        {
            get { return Opacity; }
            set { Opacity = value; }
        }
    }
}
