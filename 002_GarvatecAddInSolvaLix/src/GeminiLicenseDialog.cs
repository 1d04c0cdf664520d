using System.Drawing;
using System.Windows.Forms;

using Garvatec.AddIn.SolvaLix.Properties;
using Garvatec.Windows.UI;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Offers a user without a Gemini server the way to get one: the Gemini registration page, where a complementary
    /// license is requested from the vendor.
    /// </summary>
    internal class GeminiLicenseDialog : Form
    {
        private Label lblExplanation;
        private Button btnRequest;
        private Button btnCancel;

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public GeminiLicenseDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        private void btnRequest_Click(object sender, System.EventArgs e)
        {
            // The request itself is made on the vendor's site; OK tells the caller the user went there.
            AddInController.WebGetGemini();
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            lblExplanation = new Label();
            btnRequest = new Button();
            btnCancel = new Button();

            lblExplanation.Dock = DockStyle.Fill;
            lblExplanation.Padding = new Padding(8);
            lblExplanation.Text = "Issues are filed in a Gemini server. If you do not have one yet, you can request a complementary Gemini license on the Gemini registration page, then enter the address of your Gemini site and your account in this configuration.";

            btnRequest.Text = "Open Registration Page";
            btnRequest.AutoSize = true;
            btnRequest.Click += btnRequest_Click;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            FlowLayoutPanel commandPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
            commandPanel.Controls.Add(btnCancel);
            commandPanel.Controls.Add(btnRequest);

            AcceptButton = btnRequest;
            CancelButton = btnCancel;
            ClientSize = new Size(400, 160);
            Controls.Add(lblExplanation);
            Controls.Add(commandPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Get Gemini";
            Icon = Resources.favicon;
        }
    }
}
