/*
 * Lets the user pick a data folder through an embedded DataPathSelector and hands the choice back
 * through a ref parameter. SelectPath loads the current path and then shows the dialog modally.
 * The OK button follows the selector's validity as the path changes, and a click closes the dialog
 * only when the selector's full validation passes. Cancel leaves the caller's path untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Controls
{
    /// <summary>
    /// Asks for the folder the server keeps its data in.
    /// </summary>
    public class DataPathSelectDialog : XtraForm
    {
        private DataPathSelector dataPathSelector;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Creates the dialog; SelectPath shows it.
        /// </summary>
        public DataPathSelectDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Shows the dialog starting from the path given; on OK the path holds the folder chosen.
        /// </summary>
        public DialogResult SelectPath(ref string dataPath)
        {
            dataPathSelector.DataPath = dataPath;
            btnOK.Enabled = dataPathSelector.DataPathIsValid;

            // ShowDialog blocks until DialogResult is set, either by btnOK_Click after a passing
            // check or by the Cancel button.
            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
            {
                dataPath = dataPathSelector.DataPath;
            }

            return result;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The selector explains each failing check itself, and the dialog stays open on one.
            if (dataPathSelector.ValidateDataPath())
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void dataPathSelector_DataPathChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = dataPathSelector.DataPathIsValid;
        }

        private void InitializeComponent()
        {
            dataPathSelector = new DataPathSelector();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            dataPathSelector.Name = "dataPathSelector";
            dataPathSelector.Location = new Point(12, 12);
            dataPathSelector.Size = new Size(460, 150);
            dataPathSelector.DataPathChanged += dataPathSelector_DataPathChanged;

            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Location = new Point(302, 172);
            btnOK.Size = new Size(80, 24);
            btnOK.Click += btnOK_Click;

            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(392, 172);
            btnCancel.Size = new Size(80, 24);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(484, 208);
            Controls.Add(dataPathSelector);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DataPathSelectDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select Repository Path";
            ResumeLayout(false);
        }
    }
}
