using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Janus.Windows.GridEX;

using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A drop down list bound to a data source that intelligently assigns values based on the value/caption members provided, with control over
    /// how empty lists and single value lists are displayed.
    /// </summary>
    public partial class UIDBDropdownList : XtraUserControl
    {
        #region Private Fields

        private int m_LabelWidth = 80;

        private Color m_SingleValueLabelColor;
        private String m_Label;
        private VisualStyle m_VisualStyle;
        private String m_EmptyDataCaption;
        private bool m_ContainsSelectAll;
        private String m_ToolTipText;

        #endregion

        #region Public Events

        /// <summary>
        /// Fired when the selected item changes
        /// </summary>
        public event EventHandler SelectedItemChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Create a new instance of this control
        /// </summary>
        public UIDBDropdownList()
        {
            InitializeComponent();

            //setting our font makes us match the settings of our parent and other GLV controls.
            FormTools.ApplyOSFont(this);

            SetDisplayLabelWidth(m_LabelWidth); //also sets minimum size correctly
            SingleValueLabelColor = SystemColors.HighlightText;

            //must set a default binding before we set data source
            ValueMember = "Value";
            DisplayMember = "Caption";
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when the selected item has changed.
        /// </summary>
        protected void OnSelectedItemChanged()
        {
            EventHandler handler = SelectedItemChanged;

            if (handler != null)
                handler(this, new EventArgs());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Free any managed resources in use
        /// </summary>
        private void ReleaseManagedResources()
        {
            IBindingList oldDataSource = cboDropList.Properties.DataSource as IBindingList;

            if (oldDataSource != null)
            {
                oldDataSource.ListChanged -= DataSource_ListChanged;
            }
        }

        /// <summary>
        /// Handle selected item changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboDropList_SelectedItemChanged(object sender, EventArgs e)
        {
            // With no edit value the editor shows NullText, so the caption of the current row is
            // copied into it. The result is that the displayed text matches the selection and does
            // not show a stale caption.
            if (cboDropList.EditValue == null)
            {
                //unfortunately we have to do this manually in our code to make sure our
                // our null value is correctly set
                cboDropList.Properties.NullText = Convert.ToString(cboDropList.GetColumnValue(DisplayMember));
            }

            OnSelectedItemChanged();
        }

        /// <summary>
        /// Set our display to some new data source
        /// </summary>
        /// <param name="resetSelectionFromSingular"></param>
        private void DisplayDataSource(bool resetSelectionFromSingular)
        {
            // Detaching the handler keeps the programmatic ItemIndex and EditValue changes below
            // from raising SelectedItemChanged. The handler is attached again at the end.
            cboDropList.EditValueChanged -= cboDropList_SelectedItemChanged;
            int records = Records;

            // The select-all row does not count as data. For example, 0 records, or 1 record that
            // is only the select-all row, both show the empty label.
            if (records == 0 || ((records == 1) && (m_ContainsSelectAll)))
            {
                //nothing to display
                cboDropList.EditValue = null;
                lblEmptyList.Visible = true;
                lblSingleValue.Visible = false;
                cboDropList.Visible = false;
            }
            else if ((records == 1) || ((records == 2) && (m_ContainsSelectAll)))
            {
                // When the select-all row is present, the one real value is at index 1, because
                // the select-all row is the first row. That value is shown as a plain label in
                // place of the dropdown.
                cboDropList.ItemIndex = (m_ContainsSelectAll ? 1 : 0);
                lblSingleValue.Text = cboDropList.Text;
                lblEmptyList.Visible = false;
                lblSingleValue.Visible = true;
                cboDropList.Visible = false;
            }
            else
            {
                lblEmptyList.Visible = false;
                lblSingleValue.Visible = false;
                cboDropList.Visible = true;

                // When the list grows from one value to several, the selection resets to the first
                // row. A missing selection (index -1) also falls back to row 0.
                if ((resetSelectionFromSingular) || (cboDropList.ItemIndex < 0))
                {
                    cboDropList.ItemIndex = 0;
                }
            }
            cboDropList.EditValueChanged += cboDropList_SelectedItemChanged;
        }

        /// <summary>
        /// Set our display to some new data source
        /// </summary>
        /// <param name="dataSource"></param>
        private void SetDisplayDataSource(Object dataSource)
        {
            IBindingList oldDataSource = cboDropList.Properties.DataSource as IBindingList;

            if (oldDataSource != null)
            {
                oldDataSource.ListChanged -= DataSource_ListChanged;
            }

            // This is measured against the previous data source before it is replaced. It is true
            // when the old list showed the single-value or empty label, so the new list resets its
            // selection.
            bool preferAutoSelect = (Records <= (m_ContainsSelectAll ? 2 : 1));
            Object currentSelection = cboDropList.EditValue;
            // Unhooked so the rebinding does not raise change events part way through.
            // DisplayDataSource hooks it again.
            cboDropList.EditValueChanged -= cboDropList_SelectedItemChanged;
            cboDropList.Properties.BeginUpdate();
            cboDropList.Properties.ValueMember = ValueMember;
            cboDropList.Properties.DisplayMember = DisplayMember;
            cboDropList.Properties.DataSource = dataSource;
            cboDropList.Properties.Columns.Clear();
            cboDropList.Properties.Columns.Add(new LookUpColumnInfo(DisplayMember));
            cboDropList.Properties.EndUpdate();
            // If GetColumnValue returns null here, for example when there is no current row,
            // the null text becomes empty.
            cboDropList.Properties.NullText = Convert.ToString(cboDropList.GetColumnValue(DisplayMember));
            cboDropList.Properties.BestFit();  //auto sizes the dropdown when it is displayed
            DisplayDataSource(preferAutoSelect);

            // This compares references, so a boxed value equal to the old one still counts as a
            // change and raises the event.
            if (currentSelection != cboDropList.EditValue)
            {
                //our display value has changed!!
                OnSelectedItemChanged();
            }

            // Subscribing to the new list lets adds, deletes and resets keep the display in step.
            // Lists that are not IBindingList are not tracked.
            oldDataSource = cboDropList.Properties.DataSource as IBindingList;

            if (oldDataSource != null)
            {
                oldDataSource.ListChanged += DataSource_ListChanged;
            }
        }

        /// <summary>
        /// Set our display to have or not have an implicit all extra item
        /// </summary>
        private void SetDisplayContainsSelectAll(bool value)
        {
            m_ContainsSelectAll = value;
        }

        /// <summary>
        /// Set the display used when the list is empty
        /// </summary>
        /// <param name="value"></param>
        private void SetDisplayEmptyDataCaption(String value)
        {
            m_EmptyDataCaption = value;
            lblEmptyList.Text = m_EmptyDataCaption;
        }

        /// <summary>
        /// Set the current list label to display
        /// </summary>
        /// <param name="value"></param>
        private void SetDisplayLabel(String value)
        {
            m_Label = value;
            lblListLabel.Text = m_Label;
        }

        /// <summary>
        /// Set a new width for our label and our overall sizing
        /// </summary>
        /// <param name="newWidth"></param>
        private void SetDisplayLabelWidth(int newWidth)
        {
            m_LabelWidth = newWidth;

            // Taking Min means this can only lower the minimum width, never raise it. For example,
            // with a label width of 80 and a minimum width of 200, the minimum becomes 100.
            MinimumSize = new Size(System.Math.Min((m_LabelWidth + 20), MinimumSize.Width), MinimumSize.Height);

            // The dropdown and both replacement labels share one rectangle, starting 3 pixels to
            // the right of the label.
            cboDropList.Left = m_LabelWidth + 3;
            cboDropList.Width = (Width - cboDropList.Left);
            lblSingleValue.Left = cboDropList.Left;
            lblSingleValue.Width = cboDropList.Width;
            lblEmptyList.Left = cboDropList.Left;
            lblEmptyList.Width = cboDropList.Width;
            lblListLabel.Width = m_LabelWidth;
        }

        /// <summary>
        /// Set the most up-to-date single value label color
        /// </summary>
        /// <param name="value"></param>
        private void SetDisplaySingleValueLabelColor(Color value)
        {
            m_SingleValueLabelColor = value;
            lblSingleValue.ForeColor = m_SingleValueLabelColor;
        }

        /// <summary>
        /// Set the tool tip to display for the dropdown
        /// </summary>
        /// <param name="value"></param>
        private void SetDisplayToolTipText(String value)
        {
            m_ToolTipText = value;
            ToolTipGenerator.SetToolTip(cboDropList, m_ToolTipText);
        }

        /// <summary>
        /// The number of records in the current data source
        /// </summary>
        private int Records
        {
            get
            {
                IBindingList dataSource = cboDropList.Properties.DataSource as IBindingList;

                return (dataSource == null ? 0 : dataSource.Count);
            }
        }

        #endregion

        #region Overridden Members

        /// <summary>
        /// Override the scaling of our control so we behave according to our design.
        /// </summary>
        /// <param name="factor"></param>
        /// <param name="specified"></param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // The label width is scaled by the same factor as the control. For example, a factor
            // of 1.25 turns a label width of 80 into 100, keeping the split in proportion.
            if ((specified & BoundsSpecified.Width) == BoundsSpecified.Width)
            {
                //we always scale the label width along with the overall width so our relationship remains the same
                int newWidth = (int)(factor.Width * m_LabelWidth);
                SetDisplayLabelWidth(newWidth);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The label to use or display (empty for no label displayed)
        /// </summary>
        [Description("A text label to display on the right of the dropdown list")]
        [DefaultValue("")]
        public String Label
        {
            get { return m_Label; }
            set
            {
                if (m_Label != value)
                    SetDisplayLabel(value);
            }
        }

        /// <summary>
        /// The width of the label on the left (defaults to 80)
        /// </summary>
        [Description("The width of the label area (zero for no label)")]
        [DefaultValue(80)]
        public int LabelWidth
        {
            get { return m_LabelWidth; }
            set
            {
                if (m_LabelWidth != value)
                    SetDisplayLabelWidth(value);
            }
        }

        /// <summary>
        /// The color to use when the single value label is changed.  Can be hooked to media changes to keep label the most consistently readable.
        /// </summary>
        [Description("The color of the label used when there is just one value in the list instead of the list")]
        public Color SingleValueLabelColor
        {
            get { return m_SingleValueLabelColor; }
            set
            {
                if (m_SingleValueLabelColor != value)
                    SetDisplaySingleValueLabelColor(value);
            }
        }

        /// <summary>
        /// The current visual style in use
        /// </summary>
        [DefaultValue(VisualStyle.Office2007)]
        [Description("The current visual theme used by the control (and all of its contained controls)")]
        [Browsable(true)]
        public VisualStyle VisualStyle
        {
            get { return m_VisualStyle; }
            set
            {
                if (m_VisualStyle != value)
                {
                    m_VisualStyle = value;
                }
            }
        }

        /// <summary>
        /// The data source to display in the dropdown
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Object DataSource
        {
            get { return cboDropList.Properties.DataSource; }
            set { SetDisplayDataSource(value); }
        }

        /// <summary>
        /// Used to inform us that the data source contains es a select all / select none at the end that should be ignored for the purposes of determining if the list is empty
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates if the data set will contain an additional Select all / Select none value that should be ignored for the purposes of determining if empty.")]
        public bool ContainsSelectAll
        {
            get { return m_ContainsSelectAll; }
            set
            {
                if (m_ContainsSelectAll != value)
                {
                    // This only stores the flag. The display is not recalculated until the data
                    // source is set or the list changes next.
                    SetDisplayContainsSelectAll(value);
                }
            }
        }

        /// <summary>
        /// The member or column from the data source to use as the value of the list
        /// </summary>
        [Description("The name of the member or column to use from the data source for the value")]
        [DefaultValue("Value")]
        public string ValueMember { get; set; }

        /// <summary>
        /// The member or column from the data source to use as the display.  Generally speaking this String should be setup/translated for the user locale.
        /// </summary>
        [Description("The name of the member or column to use from the data source for the display caption")]
        [DefaultValue("Caption")]
        public string DisplayMember { get; set; }

        /// <summary>
        /// The text to use when displaying a null display list
        /// </summary>
        [Description("The text to use in the place of the drop down list if the data source is empty (null or no rows)")]
        [DefaultValue("(None)")]
        public string EmptyDataCaption
        {
            get { return m_EmptyDataCaption; }
            set
            {
                SetDisplayEmptyDataCaption(value);
            }
        }

        /// <summary>
        /// Tool tip to display for drop down list
        /// </summary>
        [Description("The tool tip to display for the drop down list when shown.")]
        [DefaultValue("")]
        public string ToolTipText
        {
            get { return m_ToolTipText; }
            set
            {
                if (m_ToolTipText != value)
                    SetDisplayToolTipText(value);
            }
        }

        /// <summary>
        /// The selected item in the drop down list, or null if the drop down list is blank
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Object SelectedItem
        {
            get
            {
                return cboDropList.GetSelectedDataRow();
            }
        }

        /// <summary>
        /// The value of the selected item
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Object SelectedValue
        {
            get
            {
                return cboDropList.EditValue;
            }
        }

        #endregion

        #region Method to satisfy code analyzer

        /// <summary>
        /// Handles data source changing so our grid appropriately handles it.  This is done
        /// to minimize the extent to which others need to know how to track changes to
        /// our bound data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // This is the number of rows that still counts as "nothing to choose from" for display
            // purposes. It is 2 when the list has a select-all row.
            int emptyMinimumSize = (m_ContainsSelectAll ? 2 : 1);

            switch (e.ListChangedType)
            {
                case ListChangedType.Reset:
                    //we know about all changes, reset our data binding to get the cleanest set
                    SetDisplayDataSource(cboDropList.Properties.DataSource);
                    break;
                case ListChangedType.ItemAdded:
                    // The display is recalculated when the list grows from no value or a single
                    // value, since the label form may need to change.
                    if (Records <= emptyMinimumSize + 1)
                    {
                        DisplayDataSource(true);
                    }
                    break;
                case ListChangedType.ItemDeleted:
                    // At or below the threshold means the list is down to a single real value or
                    // none, so the display switches back to the label form.
                    if (Records <= emptyMinimumSize)
                    {
                        //only one item remains
                        DisplayDataSource(true);
                    }
                    else
                    {
                        //an item was removed, see if it was us
                        Object selectedItem = null;

                        // Index 0 is skipped, so that row is always treated as unselected and
                        // leads to the reset below.
                        if ((cboDropList.EditValue != null) && (cboDropList.ItemIndex > 0))
                        {
                            try
                            {
                                selectedItem = cboDropList.GetSelectedDataRow();
                            }
                            catch (Exception ex)
                            {
                                // A failed row lookup is treated as "no selection", which leads to
                                // the reset to row 0 below.
                                GC.KeepAlive(ex);
                                //ignore return
                            }
                        }

                        if ((selectedItem == null) && (Records > 0))
                        {
                            cboDropList.ItemIndex = 0;
                        }
                    }
                    break;
            }
        }

        #endregion
    }
}
