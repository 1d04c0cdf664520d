/*
 * Turns a row of search controls into search arguments and back, and tells the host when the
 * criteria change or a search is asked for. Each property reads and writes a control directly, so
 * no separate copy of the criteria is kept. The Arguments setter sets m_Loading while it fills the
 * controls, so the change handlers stay quiet and CriteriaChanged is raised once at the end.
 * Pressing Enter in the text box raises PerformSearch.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.AddIn.Search.Internal
{
    internal partial class SearchCriteriaEditor : UserControl
    {
        private bool m_ShowInstructions;
        /// <summary>
        /// True only while the Arguments setter is filling the controls; the change handlers check
        /// it so that loading a whole set of arguments does not raise one CriteriaChanged per
        /// control.
        /// </summary>
        private bool m_Loading;

        public event EventHandler CriteriaChanged;
        public event EventHandler PerformSearch;

        public SearchCriteriaEditor()
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);

            m_ShowInstructions = true;

            cboDataField.Items.Clear();
            cboDataField.Items.Add("All", LogDataElement.All);
            cboDataField.Items.Add("Caption", LogDataElement.Caption);
            cboDataField.Items.Add("Description", LogDataElement.Description);
            cboDataField.Items.Add("Details", LogDataElement.Details);
            cboDataField.Items.Add("Exception", LogDataElement.Exception);
            // Each item's text matches an enum member's name, which ElementFilter relies on when
            // it parses the text back.
            cboDataField.SelectedItem = cboDataField.Items[0];

            cboMaxResults.Items.Clear();
            cboMaxResults.Items.Add(10);
            cboMaxResults.Items.Add(20);
            cboMaxResults.Items.Add(50);
            cboMaxResults.Items.Add(100);
            cboMaxResults.Items.Add(500);
            // Items[2] is 50, matching the DefaultValue on MaxResults.
            cboMaxResults.SelectedItem = cboMaxResults.Items[2];

            // Start is today at midnight and end is tomorrow at midnight, so checking both boxes
            // gives a one-day window; both start unchecked, so by default neither bound is
            // applied.
            rangeStartEditor.Value = DateTime.Now.Date;
            rangeStartEditor.Checked = false;

            rangeEndEditor.Value = DateTime.Now.Date.AddDays(1);
            rangeEndEditor.Checked = false;
        }

        [DefaultValue(true)]
        public bool ShowInstructions
        {
            get { return m_ShowInstructions; }
            set
            {
                // SetDisplayShowInstructions makes the same check itself, so repeated assignments
                // do nothing.
                if (value != m_ShowInstructions)
                {
                    SetDisplayShowInstructions(value);
                }
            }

        }

        /// <summary>
        /// Only checks for empty text, so a condition made only of spaces still counts as valid.
        /// </summary>
        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(txtSearchCondition.Text); }
        }

        [DefaultValue((string)null)]
        public string SearchCondition
        {
            get { return txtSearchCondition.Text; }
            set { txtSearchCondition.Text = value; }
        }

        [DefaultValue(50)]
        public int MaxResults
        {
            // Parses the shown text, so text that is not a number makes Convert.ToInt32 throw.
            get { return Convert.ToInt32(cboMaxResults.Text); }
            set { cboMaxResults.Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        [DefaultValue(LogDataElement.All)]
        public LogDataElement ElementFilter
        {
            // Enum.Parse is case-sensitive here and throws if the text does not name a member; the
            // setter writes value.ToString(), so the two stay in step.
            get { return (LogDataElement)Enum.Parse(typeof(LogDataElement), cboDataField.Text); }
            set { cboDataField.Text = value.ToString(); }
        }

        [DefaultValue(null)]
        [Browsable(false)]
        public DateTimeOffset? RangeStart
        {
            get
            {
                // An unchecked box means no bound, whatever date the editor still shows.
                if (rangeStartEditor.Checked == false)
                {
                    return null;
                }

                return (DateTimeOffset)rangeStartEditor.Value;
            }
            set
            {
                // On null the editor keeps its old date and is only unchecked, so checking it
                // again brings that date back; DateTimeOffset.DateTime drops the offset and keeps
                // the clock time.
                if (value.HasValue)
                {
                    rangeStartEditor.Value = value.Value.DateTime;
                }

                rangeStartEditor.Checked = value.HasValue;
            }
        }

        [DefaultValue(null)]
        [Browsable(false)]
        public DateTimeOffset? RangeEnd
        {
            get
            {
                if (rangeEndEditor.Checked == false)
                {
                    return null;
                }

                return (DateTimeOffset)rangeEndEditor.Value;
            }
            set
            {
                if (value.HasValue)
                {
                    rangeEndEditor.Value = value.Value.DateTime;
                }

                rangeEndEditor.Checked = value.HasValue;
            }
        }

        public SearchArguments Arguments
        {
            get
            {
                return new SearchArguments(SearchCondition, ElementFilter, MaxResults, null, 
                                           rangeStartEditor.Checked ? (DateTimeOffset)rangeStartEditor.Value : (DateTimeOffset?)null, 
                                           rangeEndEditor.Checked ? (DateTimeOffset)rangeEndEditor.Value : (DateTimeOffset?)null);
            }
            set
            {
                // The finally block clears the flag even if a setter throws, but then
                // CriteriaChanged is not raised.
                m_Loading = true;
                try
                {
                    SearchCondition = value.Criteria;
                    ElementFilter = value.Element;
                    MaxResults = value.MaxResults;
                    RangeStart = value.RangeStart;
                    RangeEnd = value.RangeEnd;
                }
                finally
                {
                    m_Loading = false;
                }

                OnCriteriaChanged();
            }
        }

        protected void OnCriteriaChanged()
        {
            EventHandler eventHandler = CriteriaChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new EventArgs());
            }
        }

        protected void OnPerformSearch()
        {
            EventHandler eventHandler = PerformSearch;
            if (eventHandler != null)
            {
                eventHandler(this, new EventArgs());
            }
        }

        private void SetDisplayShowInstructions(bool value)
        {
            if (value == m_ShowInstructions)
            {
                return;
            }

            m_ShowInstructions = value;

            // The label is shown or hidden and the text box's left edge moved, while its right
            // edge stays fixed. With the label at Left 3, Width 62 and right margin 3, showing
            // puts the box at 68; with the designer's box at 71 wide 394 (right edge 465), hiding
            // moves it to 3 and widens it to 462.
            SuspendLayout();

            int textboxLeft = txtSearchCondition.Left;
            if (m_ShowInstructions)
            {
                lblSearchInstructions.Visible = true;
                textboxLeft = lblSearchInstructions.Left + lblSearchInstructions.Width + lblSearchInstructions.Margin.Right;
            }
            else
            {
                lblSearchInstructions.Visible = false;
                textboxLeft = lblSearchInstructions.Left;
            }

            // Taken before the box is moved so the width can be worked out from the old right
            // edge.
            var rightEdge = txtSearchCondition.Left + txtSearchCondition.Width;

            txtSearchCondition.Left = textboxLeft;
            txtSearchCondition.Width = (rightEdge - txtSearchCondition.Left);

            ResumeLayout();
        }

        #region Handle Control-Level Events

        private void txtSearchCondition_TextChanged(object sender, EventArgs e)
        {
            if (m_Loading == false)
            {
                OnCriteriaChanged();
            }
        }

        private void txtSearchCondition_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is carriage return, sent by Enter; marking it handled keeps the box
            // from processing it further.
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                OnPerformSearch();
            }
        }

        private void cboDataField_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_Loading == false)
            {
                OnCriteriaChanged();
            }
        }

        private void cboMaxResults_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_Loading == false)
            {
                OnCriteriaChanged();
            }
        }

        private void rangeStartEditor_ValueChanged(object sender, EventArgs e)
        {
            if (m_Loading == false)
            {
                OnCriteriaChanged();
            }
        }

        private void rangeEndEditor_ValueChanged(object sender, EventArgs e)
        {
            if (m_Loading == false)
            {
                OnCriteriaChanged();
            }
        }
        #endregion
    }
}
