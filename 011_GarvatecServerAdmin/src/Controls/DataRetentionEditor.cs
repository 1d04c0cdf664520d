/*
 * Edits the hub's session retention limits: the minimum age to keep, the maximum age to keep and
 * the maximum megabytes of session data. Setting a property stores the value and writes it into
 * its text box. Any edit to any of the three boxes re-parses all three into the fields, recomputes
 * validity and the recommended free space, raises ValidChanged only when validity flips, and then
 * raises ValuesChanged every time.
 */
namespace Garvatec.Server.Admin.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using DevExpress.Utils;
    using DevExpress.XtraEditors;

    using Garvatec.Monitor;
    using Garvatec.Analyst.Data;
    using Garvatec.Windows.UI;
    
    /// <summary>
    /// A user control that exposes individual configuration options for data sessions on the server
    /// </summary>
    public class DataRetentionEditor : XtraUserControl
    {
        /// <summary>
        /// Raised only on a change between valid and invalid, not on every edit.
        /// </summary>
        public event EventHandler ValidChanged;
        /// <summary>
        /// Raised after every edit to any of the three boxes, whether or not the new values are
        /// valid.
        /// </summary>
        public event EventHandler ValuesChanged;
        
        /// <summary>
        /// Starts false, so the first edit that yields valid values raises ValidChanged.
        /// </summary>
        private bool m_IsValid;
        /// <summary>
        /// Like the other two fields, this is overwritten by parsing whenever any box changes, not
        /// only its own.
        /// </summary>
        private int m_HubMaxDays;
        private int m_HubMinDays;
        private long m_HubMaxDiskUsage;

        /// <summary>
        /// Create a new DataRetentionEditor object for interactive editing of the data retention options.
        /// </summary>
        public DataRetentionEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Determines if the data retention settings currently displayed are valid or not.
        /// </summary>
        public bool IsValid
        {
            get { return m_IsValid; }
        }

        /// <summary>
        /// The age of the oldest session that should be retained on the hub.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(0)]
        public int MaximumAgeDays
        {
            get { return m_HubMaxDays; }
            set { SetDisplayHubMaxDays(value); }
        }

        /// <summary>
        /// The minimum age of data to be retained regardless of hub size constraints.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(0)]
        public int MinimumAgeDays
        {
            get { return m_HubMinDays; }
            set { SetDisplayHubMinDays(value); }
        }

        /// <summary>
        /// The maximum aggregate session (data) file size for sessions on the server in megabytes.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(0)]
        public long MaximumSizeMegaBytes
        {
            get { return m_HubMaxDiskUsage; }
            set { SetDisplayHubMaxDiskUsage(value); }
        }

        #region Event Handlers and related overrides

        protected virtual void OnValuesChanged()
        {
            EventHandler temp = ValuesChanged;
            if (temp != null)
                temp(this, EventArgs.Empty);
        }

        protected virtual void OnValidChanged()
        {
            EventHandler temp = ValidChanged;
            if (temp != null)
                temp(this, EventArgs.Empty);
        }

        #endregion

        private void DisplayProjectedDiskUsage(long maxDataMB)
        {
            //add a margin equal to the data size (capped at 1.5GB) plus 100MB
            long margin = Math.Min(maxDataMB, 1536);
            // The margin equals the data size up to a cap of 1536 MB, plus 100 MB. For example,
            // 1,000 MB gives 1,000 + 1,000 + 100 = 2,100 MB, and 5,000 MB gives 5,000 + 1,536 +
            // 100 = 6,636 MB.
            long recommended = maxDataMB + margin + 100;
            //display it
            lblProjectedDiskUsage.Text = string.Format("({0:N0}MB total free space recommended)", recommended);
        }

        private void ValidateDataRetention()
        {
            // All three boxes are parsed on every call, so one bad entry makes the whole set
            // invalid, while the fields still receive each box's parsed output.
            bool isValid = true;

            //validate the max days
            if (!txtHubMaxDays.ValidateAsInt(1, Int32.MaxValue, out m_HubMaxDays))
            {
                isValid = false;
            }

            //validate the min days
            if (!txtHubMinDays.ValidateAsInt(1, m_HubMaxDays, out m_HubMinDays))
            {
                // The upper bound is the maximum age just parsed, so the minimum may not exceed
                // it. For example, a maximum of 30 with a minimum of 45 fails.
                isValid = false;
            }

            //validate the disk usage
            if (!txtHubMaxDiskUsage.ValidateAsLong(1, UInt32.MaxValue, out m_HubMaxDiskUsage))
            {
                // A size outside 1 through UInt32.MaxValue MB is invalid, and the projected-usage
                // label then keeps its previous text.
                isValid = false;
            }
            else
            {
                // The recommendation is refreshed only from a size that parsed and passed its
                // range.
                DisplayProjectedDiskUsage(m_HubMaxDiskUsage);
            }

            if (m_IsValid != isValid)
            {
                m_IsValid = isValid;
                // Validity is stored before the event is raised, so handlers that read IsValid see
                // the new state.
                OnValidChanged();
            }
        }

        /// <summary>
        /// Updates the controls to reflect the new or current hub max days.
        /// </summary>
        private void SetDisplayHubMaxDays(int maxDays)
        {
            //if they're the same we can just ignore it - it happens when validation fails and we roll back.
            if (maxDays != m_HubMaxDays)
            {
                m_HubMaxDays = maxDays;
                // Writing EditValue sets off the box's change handler, which re-parses all three
                // boxes and raises the change events.
                txtHubMaxDays.EditValue = m_HubMaxDays;
            }
       }
        
        /// <summary>
        /// Updates the controls to reflect the new or current hub min days.
        /// </summary>
        private void SetDisplayHubMinDays(int minDays)
        {
            //if they're the same we can just ignore it - it happens when validation fails and we roll back.
            if (minDays != m_HubMinDays)
            {
                m_HubMinDays = minDays;
                // Writing EditValue here also re-validates the min-versus-max rule against the
                // current maximum.
                txtHubMinDays.EditValue = m_HubMinDays;
            }
       }

        /// <summary>
        /// Updates the controls to reflect the new or current hub max disk usage.
        /// </summary>
        private void SetDisplayHubMaxDiskUsage(long maxDiskUsage)
        {
            //if they're the same we can just ignore it - it happens when validation fails and we roll back.
            if (maxDiskUsage != m_HubMaxDiskUsage)
            {
                m_HubMaxDiskUsage = maxDiskUsage;
                txtHubMaxDiskUsage.EditValue = m_HubMaxDiskUsage;
            }
       }

        private void txtHubMinDays_TextChanged(object sender, EventArgs e)
        {
            // Validation runs first so that ValuesChanged handlers read fields and IsValid that
            // already match the boxes.
            ValidateDataRetention();
            OnValuesChanged();
        }

        private void txtHubMaxDays_TextChanged(object sender, EventArgs e)
        {
            ValidateDataRetention();
            OnValuesChanged();
        }

        private void txtHubMaxDiskUsage_TextChanged(object sender, EventArgs e)
        {
            ValidateDataRetention();
            OnValuesChanged();
        }

        #region Component Designer generated code

        /// <summary>
        /// Holds designer components so that Dispose can release them with the control.
        /// </summary>
        private IContainer components = null;
        private Panel dataRetentionPanel;
        private Label lblProjectedDiskUsage;
        private Label label24;
        private TextEdit txtHubMaxDiskUsage;
        private Label label23;
        private Label label22;
        private TextEdit txtHubMaxDays;
        private Label label21;
        private Label label20;
        private TextEdit txtHubMinDays;
        private Label label19;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            dataRetentionPanel = new Panel();
            lblProjectedDiskUsage = new Label();
            label24 = new Label();
            txtHubMaxDiskUsage = new TextEdit();
            label23 = new Label();
            label22 = new Label();
            txtHubMaxDays = new TextEdit();
            label21 = new Label();
            label20 = new Label();
            txtHubMinDays = new TextEdit();
            label19 = new Label();
            dataRetentionPanel.SuspendLayout();
            ((ISupportInitialize)(txtHubMaxDiskUsage.Properties)).BeginInit();
            ((ISupportInitialize)(txtHubMaxDays.Properties)).BeginInit();
            ((ISupportInitialize)(txtHubMinDays.Properties)).BeginInit();
            SuspendLayout();
            // 
            // dataRetentionPanel
            // 
            dataRetentionPanel.Controls.Add(lblProjectedDiskUsage);
            dataRetentionPanel.Controls.Add(label24);
            dataRetentionPanel.Controls.Add(txtHubMaxDiskUsage);
            dataRetentionPanel.Controls.Add(label23);
            dataRetentionPanel.Controls.Add(label22);
            dataRetentionPanel.Controls.Add(txtHubMaxDays);
            dataRetentionPanel.Controls.Add(label21);
            dataRetentionPanel.Controls.Add(label20);
            dataRetentionPanel.Controls.Add(txtHubMinDays);
            dataRetentionPanel.Controls.Add(label19);
            dataRetentionPanel.Dock = DockStyle.Fill;
            dataRetentionPanel.Location = new System.Drawing.Point(0, 0);
            dataRetentionPanel.Margin = new Padding(0, 3, 0, 3);
            dataRetentionPanel.MinimumSize = new System.Drawing.Size(470, 0);
            dataRetentionPanel.Name = "dataRetentionPanel";
            dataRetentionPanel.Size = new System.Drawing.Size(591, 99);
            dataRetentionPanel.TabIndex = 30;
            // 
            // lblProjectedDiskUsage
            // 
            lblProjectedDiskUsage.AutoSize = true;
            lblProjectedDiskUsage.Location = new System.Drawing.Point(72, 79);
            lblProjectedDiskUsage.Name = "lblProjectedDiskUsage";
            lblProjectedDiskUsage.Size = new System.Drawing.Size(116, 13);
            lblProjectedDiskUsage.TabIndex = 37;
            lblProjectedDiskUsage.Text = "(Projected Disk Usage)";
            // 
            // label24
            // 
            label24.Location = new System.Drawing.Point(157, 59);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(131, 13);
            label24.TabIndex = 36;
            label24.Text = "MB of session data";
            // 
            // txtHubMaxDiskUsage
            // 
            txtHubMaxDiskUsage.Location = new System.Drawing.Point(75, 56);
            txtHubMaxDiskUsage.Name = "txtHubMaxDiskUsage";
            txtHubMaxDiskUsage.Properties.Appearance.Options.UseTextOptions = true;
            txtHubMaxDiskUsage.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            txtHubMaxDiskUsage.Properties.DisplayFormat.FormatString = "n0";
            txtHubMaxDiskUsage.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            txtHubMaxDiskUsage.Properties.EditFormat.FormatString = "n0";
            txtHubMaxDiskUsage.Properties.EditFormat.FormatType = FormatType.Numeric;
            txtHubMaxDiskUsage.Size = new System.Drawing.Size(76, 20);
            txtHubMaxDiskUsage.TabIndex = 35;
            txtHubMaxDiskUsage.EditValueChanged += new EventHandler(txtHubMaxDiskUsage_TextChanged);
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(15, 59);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(54, 13);
            label23.TabIndex = 34;
            label23.Text = "Keep only";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(213, 32);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(47, 13);
            label22.TabIndex = 33;
            label22.Text = "days old";
            // 
            // txtHubMaxDays
            // 
            txtHubMaxDays.Location = new System.Drawing.Point(132, 29);
            txtHubMaxDays.Name = "txtHubMaxDays";
            txtHubMaxDays.Properties.Appearance.Options.UseTextOptions = true;
            txtHubMaxDays.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            txtHubMaxDays.Properties.DisplayFormat.FormatString = "n0";
            txtHubMaxDays.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            txtHubMaxDays.Properties.EditFormat.FormatString = "n0";
            txtHubMaxDays.Properties.EditFormat.FormatType = FormatType.Numeric;
            txtHubMaxDays.Size = new System.Drawing.Size(76, 20);
            txtHubMaxDays.TabIndex = 32;
            txtHubMaxDays.EditValueChanged += new EventHandler(txtHubMaxDays_TextChanged);
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(15, 32);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(115, 13);
            label21.TabIndex = 31;
            label21.Text = "Purge data older than ";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(172, 6);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(68, 13);
            label20.TabIndex = 30;
            label20.Text = "days of data";
            // 
            // txtHubMinDays
            // 
            txtHubMinDays.Location = new System.Drawing.Point(90, 3);
            txtHubMinDays.Name = "txtHubMinDays";
            txtHubMinDays.Properties.Appearance.Options.UseTextOptions = true;
            txtHubMinDays.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            txtHubMinDays.Properties.DisplayFormat.FormatString = "n0";
            txtHubMinDays.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            txtHubMinDays.Properties.EditFormat.FormatString = "n0";
            txtHubMinDays.Properties.EditFormat.FormatType = FormatType.Numeric;
            txtHubMinDays.Size = new System.Drawing.Size(76, 20);
            txtHubMinDays.TabIndex = 29;
            txtHubMinDays.EditValueChanged += new EventHandler(txtHubMinDays_TextChanged);
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(15, 6);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(70, 13);
            label19.TabIndex = 28;
            label19.Text = "Keep at least";
            // 
            // DataRetentionEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(dataRetentionPanel);
            Name = "DataRetentionEditor";
            Size = new System.Drawing.Size(591, 99);
            dataRetentionPanel.ResumeLayout(false);
            dataRetentionPanel.PerformLayout();
            ((ISupportInitialize)(txtHubMaxDiskUsage.Properties)).EndInit();
            ((ISupportInitialize)(txtHubMaxDays.Properties)).EndInit();
            ((ISupportInitialize)(txtHubMinDays.Properties)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
