using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Garvatec.Monitor.Windows.Viewer
{
    /// <summary>
    /// Shows the program's name, version and copyright.
    /// </summary>
    public class AboutDialog : Form
    {
        /// <summary>
        /// Creates the dialog for the running program.
        /// </summary>
        public AboutDialog()
        {
            Assembly program = typeof(AboutDialog).Assembly;
            AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(program, typeof(AssemblyCopyrightAttribute));

            Label title = new Label();
            Label version = new Label();
            Label copyrightLabel = new Label();
            Button ok = new Button();

            // Layout is held until all controls are placed, so it runs once at ResumeLayout.
            SuspendLayout();
            title.Font = new Font(Font.FontFamily, 14F, FontStyle.Bold);
            title.Location = new Point(16, 16);
            title.Size = new Size(328, 32);
            title.Text = "Garvatec Desktop";
            version.Location = new Point(16, 56);
            version.Size = new Size(328, 20);
            // The assembly version has four parts, major.minor.build.revision.
            version.Text = "Version " + program.GetName().Version;
            copyrightLabel.Location = new Point(16, 80);
            copyrightLabel.Size = new Size(328, 20);
            copyrightLabel.Text = (copyright == null) ? string.Empty : copyright.Copyright;
            ok.DialogResult = DialogResult.OK;
            // The button's right edge, 269 + 75 = 344, lines up with the labels' right edge, 16 +
            // 328 = 344.
            ok.Location = new Point(269, 112);
            ok.Size = new Size(75, 24);
            ok.Text = "OK";

            AcceptButton = ok;
            // Esc and Enter both close the dialog through the one button, with the result OK.
            CancelButton = ok;
            ClientSize = new Size(360, 148);
            Controls.Add(title);
            Controls.Add(version);
            Controls.Add(copyrightLabel);
            Controls.Add(ok);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About Garvatec Desktop";
            ResumeLayout(false);
        }
    }
}
