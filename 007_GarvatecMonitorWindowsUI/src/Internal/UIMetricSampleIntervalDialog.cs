/*
 * Runs a modal dialog where the user picks a metric sample interval: Default, Shortest, or a
 * specific unit with a count. EditInterval loads the caller's values into m_Interval and
 * m_Intervals through SetDisplayInterval, shows the form, and copies both fields back through the
 * ref parameters only when the result is OK. While the form is open, the radio-button and combo
 * handlers keep those two fields in step with the controls, so the fields, not the controls, carry
 * the result. The VisualStyle property applies one style to the Janus radio buttons and combos.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Janus.Windows.GridEX;
using Garvatec;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// A dialog to edit and view metric sample intervals
    /// </summary>
    internal class UIMetricSampleIntervalDialog : XtraForm
    {
        private VisualStyle m_VisualStyle;
        private MetricSampleInterval m_Interval;
        private Int32 m_Intervals;

        #region Constructors

        public UIMetricSampleIntervalDialog()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #region Class Methods

        /// <summary>
        /// Prompts the user to edit the specified interval using this dialog
        /// </summary>
        /// <param name="interval">The interval value to edit</param>
        /// <param name="intervals">The number of intervals to edit</param>
        /// <returns>The user clicked button</returns>
        public DialogResult EditInterval(ref MetricSampleInterval interval, ref Int32 intervals)
        {
            // The form starts from Cancel, and only OK copies values back; btnOK sets OK as its
            // DialogResult and is also the AcceptButton, so pressing Enter counts as OK.
            DialogResult = DialogResult.Cancel;
            // This must run before ShowDialog, because it fills the combos and primes both fields
            // that the handlers later overwrite.
            SetDisplayInterval(interval, intervals);
            ShowDialog();

            if (DialogResult == DialogResult.OK)
            {
                interval = m_Interval;
                intervals = m_Intervals;
            }

            return DialogResult;
        }

        /// <summary>
        /// Set the visual style for all controls in this user control.
        /// </summary>
        public VisualStyle VisualStyle
        {
            get { return m_VisualStyle; }
            set
            {
                // The change check means the style is converted and applied to the five Janus
                // controls only when it differs; the DevExpress buttons are not restyled here.
                if (m_VisualStyle != value)
                {
                    m_VisualStyle = value;
                    Janus.Windows.UI.VisualStyle janusVisualStyle = VisualStyleConverter.ToUI(m_VisualStyle);

                    optCustom.VisualStyle = janusVisualStyle;
                    optDefault.VisualStyle = janusVisualStyle;
                    optShortest.VisualStyle = janusVisualStyle;

                    cboInterval.VisualStyle = janusVisualStyle;
                    cboIntervals.VisualStyle = janusVisualStyle;
                }
            }
        }

        /// <summary>
        /// Removes any data bindings in force
        /// </summary>
        private void ClearDataBindines()
        {
            cboInterval.DataBindings.Clear();
        }

        /// <summary>
        /// Show the specified interval in the dialog
        /// </summary>
        /// <param name="interval">The interval value to display</param>
        /// <param name="intervals">The number of intervals the user wants</param>
        private void SetDisplayInterval(MetricSampleInterval interval, Int32 intervals)
        {
            // The fields are set before the controls because setting Text, SelectedValue and
            // Checked below fires the handlers, which read and write these same fields.
            m_Interval = interval;
            m_Intervals = intervals;

            cboInterval.DataBindings.Clear();

            //set the pre-defined intervals
            cboInterval.DisplayMember = "Name";
            cboInterval.ValueMember = "Value";
            // The unit list has no Default or Shortest entry, so SelectedValue is always a
            // concrete unit such as Second, or null when no entry matches.
            cboInterval.DataSource = new NameValuePair<MetricSampleInterval>[] {
                                        new NameValuePair<MetricSampleInterval>("Milliseconds", MetricSampleInterval.Millisecond),
                                        new NameValuePair<MetricSampleInterval>("Seconds", MetricSampleInterval.Second),
                                        new NameValuePair<MetricSampleInterval>("Minutes", MetricSampleInterval.Minute),
                                        new NameValuePair<MetricSampleInterval>("Hours", MetricSampleInterval.Hour),
                                        new NameValuePair<MetricSampleInterval>("Days", MetricSampleInterval.Day),
                                        new NameValuePair<MetricSampleInterval>("Weeks", MetricSampleInterval.Week)
                                        };

            // The list is cleared first so that a second call on the same dialog does not add the
            // presets twice.
            cboIntervals.Items.Clear();
            cboIntervals.Items.Add(1);
            cboIntervals.Items.Add(15);
            cboIntervals.Items.Add(30);
            cboIntervals.Items.Add(45);
            cboIntervals.Items.Add(60);
            cboIntervals.Items.Add(100);
            cboIntervals.Items.Add(250);
            cboIntervals.Items.Add(500);
            cboIntervals.Items.Add(1000);

            // Setting Text fires cboIntervals_TextChanged, which parses the same number back into
            // m_Intervals, so the field keeps its value.
            cboIntervals.Text = m_Intervals.ToString();

            //enable the proper radio button and dbl
            switch (m_Interval)
            {
                case MetricSampleInterval.Default:
                    optDefault.Checked = true;
                    // The unit combo shows Seconds as a placeholder;
                    // cboInterval_SelectedValueChanged ignores it because the Custom option is not
                    // checked.
                    cboInterval.SelectedValue = MetricSampleInterval.Second;
                    break;
                case MetricSampleInterval.Shortest:
                    optShortest.Checked = true;
                    cboInterval.SelectedValue = MetricSampleInterval.Second;
                    break;
                default:
                    // SelectedValue is set before optCustom is checked, so
                    // optCustom_CheckedChanged then reads the unit that is already shown.
                    cboInterval.SelectedValue = m_Interval;
                    optCustom.Checked = true;
                    break;
            }

            // CheckedChanged fires only on a change, so the enabled state is set here as well, for
            // the case where the Custom option was already in its final state.
            cboInterval.Enabled = optCustom.Checked;
            cboIntervals.Enabled = optCustom.Checked;
        }

        private void optDefault_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button being checked and for the one being
            // unchecked, so only the checked one writes the field; the same holds for optShortest.
            if (optDefault.Checked)
            {
                m_Interval = MetricSampleInterval.Default;
            }
        }

        private void optShortest_CheckedChanged(object sender, EventArgs e)
        {
            if (optShortest.Checked)
            {
                m_Interval = MetricSampleInterval.Shortest;
            }
        }

        private void optCustom_CheckedChanged(object sender, EventArgs e)
        {
            // Switching to a specific interval takes whatever unit is showing, which is Seconds if
            // the dialog opened on Default or Shortest; an interval the unit list lacks (a tenth or
            // half second) shows no unit and is kept until one is picked.
            if (optCustom.Checked && (cboInterval.SelectedValue != null))
            {
                m_Interval = (MetricSampleInterval)cboInterval.SelectedValue;
            }

            cboInterval.Enabled = optCustom.Checked;
            cboIntervals.Enabled = optCustom.Checked;
        }

        private void cboInterval_SelectedValueChanged(object sender, EventArgs e)
        {
            // This guard stops the Seconds placeholder set while Default or Shortest is shown from
            // replacing that choice.
            if (optCustom.Checked)
            {
                m_Interval = (MetricSampleInterval)cboInterval.SelectedValue;
            }
        }

        /// <summary>
        /// This fires on every keystroke and on every preset pick, and the count is kept whichever
        /// option is chosen.
        /// </summary>
        private void cboIntervals_TextChanged(object sender, EventArgs e)
        {
            // Empty text changes nothing, so m_Intervals keeps its last parsed value.
            if (string.IsNullOrEmpty(cboIntervals.Text) == false)
            {
                Int32 testInt;

                // Any text Int32.TryParse accepts, including "0" or "-5", is stored as it is;
                // "15x" turns the box pink and leaves m_Intervals at its last good value, for
                // example 15.
                if (Int32.TryParse(cboIntervals.Text, out testInt))
                {
                    m_Intervals = testInt;
                    cboIntervals.BackColor = SystemColors.Window;
                }
                else
                {
                    cboIntervals.BackColor = InvalidDataColor;
                }
            }
        }
        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// This is the background colour cboIntervals_TextChanged gives the count box while its
        /// text is not an integer.
        /// </summary>
        protected readonly Color InvalidDataColor = Color.LightPink;

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private Janus.Windows.EditControls.UIRadioButton optDefault;
        private Janus.Windows.EditControls.UIRadioButton optShortest;
        protected SimpleButton btnCancel;
        protected SimpleButton btnOK;
        private Janus.Windows.EditControls.UIRadioButton optCustom;
        private Janus.Windows.EditControls.UIComboBox cboIntervals;
        private Janus.Windows.EditControls.UIComboBox cboInterval;
        private System.Windows.Forms.Panel buttonsPanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
          if( disposing && (components != null) )
          {
            components.Dispose();
          }
          base.Dispose( disposing );
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.optDefault = new Janus.Windows.EditControls.UIRadioButton();
            this.optShortest = new Janus.Windows.EditControls.UIRadioButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.optCustom = new Janus.Windows.EditControls.UIRadioButton();
            this.cboIntervals = new Janus.Windows.EditControls.UIComboBox();
            this.cboInterval = new Janus.Windows.EditControls.UIComboBox();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // optDefault
            // 
            this.optDefault.BackColor = System.Drawing.Color.Transparent;
            this.optDefault.Location = new System.Drawing.Point(12, 12);
            this.optDefault.Name = "optDefault";
            this.optDefault.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.optDefault.Size = new System.Drawing.Size(308, 19);
            this.optDefault.TabIndex = 0;
            this.optDefault.Text = "Default.  Use the interval specified by the value";
            this.optDefault.CheckedChanged += new System.EventHandler(this.optDefault_CheckedChanged);
            // 
            // optShortest
            // 
            this.optShortest.BackColor = System.Drawing.Color.Transparent;
            this.optShortest.Location = new System.Drawing.Point(12, 37);
            this.optShortest.Name = "optShortest";
            this.optShortest.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.optShortest.Size = new System.Drawing.Size(341, 19);
            this.optShortest.TabIndex = 1;
            this.optShortest.Text = "Shortest.  Use the interval between samples";
            this.optShortest.CheckedChanged += new System.EventHandler(this.optShortest_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(86, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(3, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            // 
            // optCustom
            // 
            this.optCustom.BackColor = System.Drawing.Color.Transparent;
            this.optCustom.Location = new System.Drawing.Point(12, 62);
            this.optCustom.Name = "optCustom";
            this.optCustom.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.optCustom.Size = new System.Drawing.Size(100, 20);
            this.optCustom.TabIndex = 2;
            this.optCustom.Text = "Specific Interval:";
            this.optCustom.CheckedChanged += new System.EventHandler(this.optCustom_CheckedChanged);
            // 
            // cboIntervals
            // 
            this.cboIntervals.Location = new System.Drawing.Point(118, 62);
            this.cboIntervals.Name = "cboIntervals";
            this.cboIntervals.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.cboIntervals.Size = new System.Drawing.Size(108, 21);
            this.cboIntervals.TabIndex = 3;
            this.cboIntervals.Text = "1";
            this.cboIntervals.TextAlignment = Janus.Windows.EditControls.TextAlignment.Far;
            this.cboIntervals.TextChanged += new System.EventHandler(this.cboIntervals_TextChanged);
            // 
            // cboInterval
            // 
            this.cboInterval.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboInterval.Location = new System.Drawing.Point(232, 62);
            this.cboInterval.Name = "cboInterval";
            this.cboInterval.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.cboInterval.Size = new System.Drawing.Size(103, 21);
            this.cboInterval.TabIndex = 4;
            this.cboInterval.Text = "<Unit>";
            this.cboInterval.SelectedValueChanged += new System.EventHandler(this.cboInterval_SelectedValueChanged);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonsPanel.BackColor = System.Drawing.Color.Transparent;
            this.buttonsPanel.Controls.Add(this.btnOK);
            this.buttonsPanel.Controls.Add(this.btnCancel);
            this.buttonsPanel.Location = new System.Drawing.Point(91, 100);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(165, 31);
            this.buttonsPanel.TabIndex = 7;
            // 
            // UIMetricSampleIntervalDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(347, 143);
            this.Controls.Add(this.optDefault);
            this.Controls.Add(this.optShortest);
            this.Controls.Add(this.optCustom);
            this.Controls.Add(this.cboIntervals);
            this.Controls.Add(this.cboInterval);
            this.Controls.Add(this.buttonsPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UIMetricSampleIntervalDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change Interval";
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
