using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using Janus.Windows.UI.Tab;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// The frame of a properties dialog: a sheet of property pages over OK, Cancel and Apply buttons. Derived dialogs
    /// add their pages to <see cref="propertySheet"/> and handle the buttons' clicks.
    /// </summary>
    public class PropertiesDialog : Form
    {
        /// <summary>The OK button.</summary>
        protected Button btnOK;

        /// <summary>The Cancel button.</summary>
        protected Button btnCancel;

        /// <summary>The Apply button.</summary>
        protected Button btnApply;

        /// <summary>The sheet holding the property pages.</summary>
        protected UITab propertySheet;

        /// <summary>The background the sheet and the buttons sit on.</summary>
        protected UIGroupBox dialogBackgroundPanel;

        private FlowLayoutPanel m_ButtonPanel;

        /// <summary>
        /// Creates the empty dialog.
        /// </summary>
        public PropertiesDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        private void InitializeComponent()
        {
            btnOK = new Button { Text = "OK", Size = new Size(75, 25) };
            btnCancel = new Button { Text = "Cancel", Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            btnApply = new Button { Text = "&Apply", Size = new Size(75, 25), Enabled = false };
            propertySheet = new UITab { Dock = DockStyle.Fill };
            dialogBackgroundPanel = new UIGroupBox { Dock = DockStyle.Fill, FrameStyle = Janus.Windows.EditControls.FrameStyle.None };
            m_ButtonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };

            SuspendLayout();
            m_ButtonPanel.Controls.Add(btnApply);
            m_ButtonPanel.Controls.Add(btnCancel);
            m_ButtonPanel.Controls.Add(btnOK);
            dialogBackgroundPanel.Controls.Add(propertySheet);
            dialogBackgroundPanel.Controls.Add(m_ButtonPanel);
            Controls.Add(dialogBackgroundPanel);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(340, 470);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
