using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;

using Garvatec.Analyst.Data;   //for enum
using Garvatec.Data;
using Garvatec.Windows.UI;
using Garvatec.Monitor.Windows.UI.Internal;    //for UsageMetrics
using Garvatec.Monitor.Windows.UI.TreeNodes;

using BorderStyle = Janus.Windows.UI.BorderStyle;
using InheritableBoolean = Janus.Windows.UI.InheritableBoolean;
using SortOrder = Janus.Windows.GridEX.SortOrder;
using VisualStyle = Janus.Windows.GridEX.VisualStyle;


namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// UI control that presents a metric grid. Can also be a child of a TabPage.
    /// </summary>
    public partial class UIMetricsGridView : XtraUserControl
    {
        private readonly List<Metric> m_Metrics;

        private Garvatec.Windows.UI.SyncViewManager m_SyncViewManager;
        private string m_Title;
        private bool m_ShowGroupByBox;
        private int m_DecimalPlaces = 2;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UIMetricsGridView()
        {
            InitializeComponent();

            // Toolbar images follow the system's small icon size.
            mainCommandManager.SmallImageSize = SystemInformation.SmallIconSize;

            //set the style to best match the OS settings
            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);
            Garvatec.Windows.UI.FormTools.FixHelpProviderPath(garvatecHelpProvider);

            m_Metrics = new List<Metric>();

            // The placeholder label and the grid fill the same area. Only one is visible at a
            // time, switched on the first add and on Clear.
            lblDragMetricHere.Dock = DockStyle.Fill;
            metricGrid.Dock = DockStyle.Fill;
            metricGrid.Visible = false;

            InitializeAnalysisCombo();
            InitializeSortByCombo();

            // Analysis commands stay hidden until a non-sampled metric puts the grid in Details
            // mode.
            SetDisplayShowAnalysis(false);
            // Groups start in ascending order, and the toggle buttons are set to match.
            SetDisplayAnalysisSortOrder(SortOrder.Ascending);

            SetTitle();
        }


        public void AddMetric(Metric metric)
        {
            ActionAddMetric(metric);
        }

        /// <summary>
        /// The Bar Manager for this control.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("The bar manager to use for context menus in the tree view")]
        public DevExpress.XtraBars.BarManager BarManager
        {
            get
            {
                return metricGrid.BarManager;
            }
            set
            {
                metricGrid.BarManager = value;
            }
        }

        public void Clear()
        {
            ActionClear();
        }

        /// <summary>
        /// The display title for this grid
        /// </summary>
        [Category("General")]
        [DefaultValue("")]
        [Description("The display title for this grid")]
        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                // Setting the same title again raises no TitleChanged event.
                if (value == m_Title)
                    return;

                m_Title = value;
                OnTitleChanged();
            }
        }

        /// <summary>
        /// Get or set the visual style used for the control.  Changes both the appearance of the grid and the tool bars.
        /// </summary>
        [Category("General")]
        [DefaultValue(VisualStyle.Office2007)]
        [Description("Specifies the visual style to use for the grid")]
        public VisualStyle VisualStyle
        {
            get
            {
                return metricGrid.VisualStyle;
            }
            set
            {
                // The grid and the command bars use different VisualStyle enumerations, so the
                // value is converted for the command manager.
                metricGrid.VisualStyle = value;
                //we have to convert the Janus VisualStyle enumeration to the Janus UI enumeration
                mainCommandManager.VisualStyle = VisualStyleConverter.ToUI(value);
            }
        }

        /// <summary>
        /// Get or set the state of the grid's group by box
        /// </summary>
        [Category("Presentation")]
        [DefaultValue(true)]
        [Description("Indicates if the Group By Box should be displayed.")]
        public bool ShowGroupByBox
        {
            get
            {
                return m_ShowGroupByBox;
            }
            set
            {
                SetDisplayShowGroupByBox(value);
            }
        }

        /// <summary>
        /// Merge the commands for this control with the commands of another managed control that are provided
        /// by a UIMenuStrip
        /// </summary>
        /// <param name="viewManager"></param>
        public void MergeCommands(UICommandManager viewManager)
        {
            viewManager.MergeCommandManager(mainCommandManager);
        }

        /// <summary>
        /// Unmerge the commands for this control from a managed control that are provided
        /// by a UIMenuStrip
        /// </summary>
        /// <param name="viewManager"></param>
        public void UnmergeCommands(UICommandManager viewManager)
        {
            viewManager.UnmergeCommandManager();
        }

        /// <summary>
        /// Get or set the view synchronization manager used to synchronize different potentially detail-heavy views.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Garvatec.Windows.UI.SyncViewManager SyncViewManager
        {
            get { return m_SyncViewManager; }
            set
            {
                // Only the first non-null manager is accepted. Later assignments and null are
                // ignored, so the grid keeps the manager it was first given.
                if(m_SyncViewManager != null || value == null)
                    return;

                m_SyncViewManager = value;
                metricGrid.SyncViewManager = value;
            }
        }

        /// <summary>
        /// Indicates if and when the visual representation of this control is visible to the user.
        /// </summary>
        /// <remarks>This property is intended for use when the control is being managed by the view synchronization manager
        /// and SHOULD NOT BE USED IN OTHER CIRCUMSTANCES.  Under normal circumstances the visibility of this control and its
        /// inclusion in the parent control is controlled from the parent control.</remarks>
        [Browsable(false)]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ViewVisible
        {
            get
            {
                return metricGrid.ViewVisible;
            }
            set
            {
                metricGrid.ViewVisible = value;
            }
            
        }

        /// <summary>  Event that triggers when a row in the grid is double clicked. </summary>
        public event RowActionEventHandler RowDoubleClick;

        /// <summary>
        /// Event that triggers when the display title of this grid changes.
        /// </summary>
        public event EventHandler TitleChanged;

        /// <summary>
        /// This method triggers the TitleChanged event.
        /// </summary>
        protected virtual void OnTitleChanged()
        {
            // The handler is copied to a local so a subscriber removed between the check and the
            // call cannot cause a null invocation.
            var handler = TitleChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

#region Command Actions

        /// <summary>
        /// Adds a metric to the grid
        /// </summary>
        private void ActionAddMetric(Metric metric)
        {
            using (new CommandMetric("ActionAddMetric", "Adding Metric {0} to {1}", "Finished adding Metric {0} to {1}.", metric.Name, "grid"))
            {
                // When the grid refuses the metric, the user is told and a warning is logged.
                // Nothing is added and the title is left alone.
                if(metricGrid.CanAddMetric(metric) == false)
                {
                    XtraMessageBox.Show("Because this grid is showing the details of a single metric it can't have another metric added to it.\r\nYou can add another metric grid view to display additional metrics.",
                                        "Additional Metric Can't be Displayed", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Session Viewer", "Unable to display the provided sampled metric because grid already is in detail mode.", null);
                    return;
                }

                // The first metric decides the grid mode for the whole session. A SampledMetric
                // gives Trends, and anything else gives Details with the analysis commands shown.
                // Later metrics only get here after passing CanAddMetric.
                if(m_Metrics.Count == 0)
                {
                    //ready to display us
                    if(metric is SampledMetric)
                    {
                        metricGrid.Mode = MetricGridMode.Trends;
                    }
                    else
                    {
                        metricGrid.Mode = MetricGridMode.Details;
                        SetDisplayShowAnalysis(true);
                    }

                    metricGrid.Visible = true;
                    lblDragMetricHere.Visible = false;
                }

                // The local list must be updated before SetTitle, because the title is built from
                // m_Metrics.
                m_Metrics.Add(metric);
                metricGrid.AddMetric(metric);

                SetTitle();

                //This is occuring outside the constructor so all things are assigned.  Track usage.
                UsageMetrics.RecordMetricDisplay("grid", metric);
            }
        }

        /// <summary>
        /// Handles the Clear command
        /// </summary>
        private void ActionClear()
        {
            using (new CommandMetric("ActionClear", "Clearing metrics grid", "Finished clearing metrics grid"))
            {
                // Both the local list and the grid are emptied, and the placeholder label takes
                // the grid's place again.
                m_Metrics.Clear();
                metricGrid.Clear();

                lblDragMetricHere.Visible = true;
                metricGrid.Visible = false;
                SetTitle();
            }
        }

        /// <summary>
        /// Handles the fewer decimals command
        /// </summary>
        private void ActionFewerDecimals()
        {
            // The decimal count never goes below zero. There is no upper bound on the other side.
            // For example, starting at 2, two "fewer" clicks give 1 and then 0, and a third click
            // leaves it at 0.
            if (m_DecimalPlaces > 0)
                m_DecimalPlaces--;

            SetDecimalPlaces();
        }

        /// <summary>
        /// Handles the more decimals command
        /// </summary>
        private void ActionMoreDecimals()
        {
            m_DecimalPlaces++;
            SetDecimalPlaces();
        }

        /// <summary>
        /// Handles the Export Excel command.
        /// </summary>
        private void ActionExportExcel()
        {
            string filePath;
            // The exported file path is returned by the grid but not used here.
            metricGrid.Export(out filePath);
        }

#endregion

        /// <summary>
        /// Convert from a Janus boolean to our boolean.
        /// </summary>
        private static bool ConvertInheritableBoolean(InheritableBoolean value)
        {
            switch (value)
            {
                case InheritableBoolean.True:
                    return true;
                // An inherited (Default) check state counts as checked.
                case InheritableBoolean.Default:
                    return true;
                case InheritableBoolean.False:
                    return false;
                // Any value outside the three known states throws.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Initializes the analysis combo box chooser.
        /// </summary>
        private void InitializeAnalysisCombo()
        {
            UIComboBox cboAnalysis = (UIComboBox)cmdMetricAnalyze.Control;
            cboAnalysis.ComboStyle = ComboStyle.DropDownList;
            // The "None" entry carries a null value. The analyze handler turns that into a null
            // AnalysisValue, which means no analysis.
            cboAnalysis.SelectedItem = cboAnalysis.Items.Add("None", null);

            cboAnalysis.VisualStyle = VisualStyleConverter.ToUI(VisualStyle);
            cboAnalysis.Office2007ColorScheme = mainCommandManager.Office2007ColorScheme;

            //we copy the settings to the alternate combo for the other toolbar
            cboAnalysis = (UIComboBox)cmdMetricAnalyze1.Control;
            cboAnalysis.ComboStyle = ComboStyle.DropDownList;
            cboAnalysis.BorderStyle = Janus.Windows.UI.BorderStyle.None;
            cboAnalysis.VisualStyle = VisualStyleConverter.ToUI(VisualStyle);
            cboAnalysis.Office2007ColorScheme = mainCommandManager.Office2007ColorScheme;
        }

        /// <summary>
        /// Initializes the SortBy combo box chooser.
        /// </summary>
        private void InitializeSortByCombo()
        {
            UIComboBox cboSort = (UIComboBox)cmdMetricSortBy.Control;
            cboSort.ComboStyle = ComboStyle.DropDownList;
            // Average is the initial sort-by choice. Each item's value is the AggregateFunction
            // passed to the grid.
            cboSort.SelectedItem = cboSort.Items.Add("Average", AggregateFunction.Average);
            cboSort.Items.Add("Count", AggregateFunction.Count);
            cboSort.Items.Add("Sum", AggregateFunction.Sum);
            cboSort.Items.Add("Minimum Value", AggregateFunction.Min);
            cboSort.Items.Add("Maximum Value", AggregateFunction.Max);
            cboSort.Items.Add("Standard Deviation", AggregateFunction.StdDeviation);

            cboSort.VisualStyle = VisualStyleConverter.ToUI(VisualStyle);
            cboSort.Office2007ColorScheme = mainCommandManager.Office2007ColorScheme;

            //we copy the settings to the alternate combo for the other toolbar
            cboSort = (UIComboBox)cmdMetricSortBy1.Control;
            cboSort.ComboStyle = ComboStyle.DropDownList;
            cboSort.BorderStyle = Janus.Windows.UI.BorderStyle.None;
            cboSort.VisualStyle = VisualStyleConverter.ToUI(VisualStyle);
            cboSort.Office2007ColorScheme = mainCommandManager.Office2007ColorScheme;
        }

        /// <summary>
        /// Sets and displays the analysis numeric values
        /// </summary>
        private void SetDisplayAnalysisValues()
        {
            UIComboBox cboAnalysis = (UIComboBox)cmdMetricAnalyze.Control;
            cboAnalysis.ComboStyle = ComboStyle.DropDownList;

            // Remember the current selection so it can be restored after the list is rebuilt from
            // the grid's new analysis values.
            EventMetricValueDefinition existingDefinition = null; 
            if (cboAnalysis.SelectedItem != null)
                existingDefinition = cboAnalysis.SelectedItem.Value as EventMetricValueDefinition;

            cboAnalysis.Items.Clear();
            cboAnalysis.Items.Add("None", null);

            int indexSelected = -1;
            UIComboBoxItem newItem;
            foreach (EventMetricValueDefinition definition in metricGrid.AnalysisValues)
            {
                newItem = cboAnalysis.Items.Add(definition.Caption, definition);

                // Matching is by reference. A definition that is equal but is a different instance
                // will not be reselected, and the selection falls back to "None".
                if (ReferenceEquals(definition, existingDefinition))
                    indexSelected = newItem.Index;
            }

            // Index 0 is always the "None" entry added above, so an unmatched or absent previous
            // selection resets to no analysis.
            if(indexSelected == -1)
                indexSelected = 0;

            cboAnalysis.SelectedIndex = indexSelected;

            // Mirror the selected index on the alternate toolbar combo so both toolbars show the
            // same choice.
            cboAnalysis = (UIComboBox)cmdMetricAnalyze1.Control;
            cboAnalysis.SelectedIndex = indexSelected;
        }

        /// <summary>
        /// Sets and displays the analysis sort order for groups
        /// </summary>
        private void SetDisplayAnalysisSortOrder(SortOrder sortOrder)
        {
            metricGrid.AnalysisGroupSortOrder = sortOrder;

            // Each check state is assigned only when it differs, so the two toggle buttons always
            // end up opposite each other and match the grid's order.
            if(sortOrder == SortOrder.Ascending)
            {
                if(cmdMetricSortAscending.Checked != InheritableBoolean.True)
                    cmdMetricSortAscending.Checked = InheritableBoolean.True;
                if(cmdMetricSortDescending.Checked != InheritableBoolean.False)
                    cmdMetricSortDescending.Checked = InheritableBoolean.False;
            }
            else
            {
                if(cmdMetricSortAscending.Checked != InheritableBoolean.False)
                    cmdMetricSortAscending.Checked = InheritableBoolean.False;
                if(cmdMetricSortDescending.Checked != InheritableBoolean.True)
                    cmdMetricSortDescending.Checked = InheritableBoolean.True;
            }
        }

        /// <summary>
        /// Displays the current number of decimal places and toggles the enabled status of the fewer decimals setting
        /// </summary>
        private void SetDecimalPlaces()
        {
            metricGrid.DecimalPlaces = m_DecimalPlaces;

            //updated the command enable status
            if (m_DecimalPlaces == 0)
                cmdViewFewerDecimals.Enabled = InheritableBoolean.False;
            else
                cmdViewFewerDecimals.Enabled = InheritableBoolean.True;
        }

        /// <summary>
        /// Displays the current visible status of the analysis commands
        /// </summary>
        private void SetDisplayShowAnalysis(bool show)
        {
            if(show)
            {
                cmdMetricAnalyze.Visible = InheritableBoolean.True;
                cmdMetricAnalyzeLabel.Visible = InheritableBoolean.True;
                cmdMetricSortBy.Visible = InheritableBoolean.True;
                cmdMetricSortByLabel.Visible = InheritableBoolean.True;
                cmdMetricSortAscending.Visible = InheritableBoolean.True;
                cmdMetricSortDescending.Visible = InheritableBoolean.True;
            }
            else
            {
                //analysis commands
                cmdMetricAnalyze.Visible = InheritableBoolean.False;
                cmdMetricAnalyzeLabel.Visible = InheritableBoolean.False;
                cmdMetricSortBy.Visible = InheritableBoolean.False;
                cmdMetricSortByLabel.Visible = InheritableBoolean.False;
                cmdMetricSortAscending.Visible = InheritableBoolean.False;
                cmdMetricSortDescending.Visible = InheritableBoolean.False;
            }
        }

        /// <summary>
        /// Sets and displays the visible status of the data grid group-by region
        /// </summary>
        private void SetDisplayShowGroupByBox(bool show)
        {
            // Repeating the current value does nothing, which also keeps the toggle command from
            // re-entering this method through its own Checked update.
            if(show == m_ShowGroupByBox)
                return; //no change

            using (new CommandMetric("SetDisplayShowGroupByBox"))
            {
                m_ShowGroupByBox = show;
                metricGrid.GroupByBoxVisible = show;

                InheritableBoolean newValue = show ? InheritableBoolean.True : InheritableBoolean.False;

                if (cmdViewGroupBy.Checked != newValue)
                    cmdViewGroupBy.Checked = newValue;
            }
        }

        private void SetTitle()
        {
            // The empty title matches the grid's designer title, so a cleared view reads the same
            // as a new one.
            if(m_Metrics == null || m_Metrics.Count == 0)
            {
                Title = "(No current metrics)";
                return;
            }

            string newValue = String.Empty;

            if(m_Metrics.Count == 1)
            {
                //only displaying one metric so show that title
                newValue = m_Metrics[0].CounterName;
            }
            else
            {
                //append the names of the counters so we can see them
                foreach (Metric metric in m_Metrics)
                {
                    // Names are joined with ", ", for example "CPU" and "Disk" give "CPU, Disk". A
                    // name is only appended when the text so far is non-empty.
                    if(String.IsNullOrEmpty(newValue) == false && String.IsNullOrEmpty(metric.CounterName) == false)
                        newValue += ", " + metric.CounterName;
                    else
                        newValue = metric.CounterName;
                }

                Title = newValue;
            }


            // if we couldn't get a name from the counters, show how many metrics there are
            if(String.IsNullOrEmpty(newValue))
                newValue = string.Format(CultureInfo.CurrentCulture, "({0} {1})", m_Metrics.Count, m_Metrics.Count == 1 ? "metric" : "metrics");

            Title = newValue;
        }

#region Grid event handlers

        /// <summary>
        /// Respond to double clicking a row in the metric trend grid
        /// </summary>
        private void metricGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            // The event is re-raised with this control as the sender, passing the grid's original
            // arguments through.
            RowActionEventHandler rowDoubleClick = RowDoubleClick;
            if (rowDoubleClick != null)
                rowDoubleClick(this, e);
        }
        
        /// <summary>
        /// If someone has dragged a Metric onto us, to respond correctly
        /// </summary>
        private void metricGridView_DragDrop(object sender, DragEventArgs e)
        {
            using (new CommandMetric("ActionAddMetricDragDrop", "Adding New Metric to Graph from drag & drop"))
            {
                // Only metric tree nodes are handled. Any other payload is logged as an error and
                // ignored.
                if (e.Data.GetDataPresent(typeof(UIMetricTreeNode)))
                {
                    UIMetricTreeNode treeNodeMetric = (UIMetricTreeNode)e.Data.GetData(typeof(UIMetricTreeNode));
                    Metric newMetric = treeNodeMetric.Metric;
                    AddMetric(newMetric);
                }
                else
                {
                    Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Session Viewer", "Unexpected invalid drag drop operation received.", "Sender object is of type {0}", sender.GetType());
                }
            }
        }                               

        /// <summary>
        /// If someone has dragged a Metric over us, let them use us as a drop target
        /// </summary>
        private void metricGridView_DragEnter(object sender, DragEventArgs e)
        {
            // The drop is only offered as a copy when the dragged tree node's metric can be
            // accepted by the grid. Any other data, or a metric the grid would refuse, shows no
            // drop effect.
            if (e.Data.GetDataPresent(typeof(UIMetricTreeNode)))
            {
                UIMetricTreeNode treeNodeMetric = (UIMetricTreeNode)e.Data.GetData(typeof(UIMetricTreeNode));
                Metric newMetric = treeNodeMetric.Metric;
                if(metricGrid.CanAddMetric(newMetric))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

#endregion 

#region Command event handlers


        /// <summary>
        /// Handles the Clear command
        /// </summary>
        private void cmdViewClear_Click(object sender, CommandEventArgs e)
        {
            ActionClear();
        }

        /// <summary>
        /// Handle the Group By Box Visible event
        /// </summary>
        private void cmdViewGroupBy_Click(object sender, CommandEventArgs e)
        {
            SetDisplayShowGroupByBox(ConvertInheritableBoolean(e.Command.Checked));
        }

        /// <summary>
        /// Handles the fewer decimals command
        /// </summary>
        private void cmdViewFewerDecimals_Click(object sender, CommandEventArgs e)
        {
            ActionFewerDecimals();
        }

        /// <summary>
        /// Handles the more decimals command
        /// </summary>
        private void cmdViewMoreDecimals_Click(object sender, CommandEventArgs e)
        {
            ActionMoreDecimals();
        }

        /// <summary>
        /// Handles the available analysis values changing
        /// </summary>
        private void metricGrid_AnalysisValuesChanged(object sender, EventArgs e)
        {
            SetDisplayAnalysisValues();
        }

        /// <summary>
        /// Handles the analysis chart value combo box being changed
        /// </summary>
        private void cmdMetricAnalyze_ControlValueChanged(object sender, CommandEventArgs e)
        {
            // Any value that is not a definition, including the "None" entry, becomes null.
            EventMetricValueDefinition newDefinition = e.Command.ControlValue as EventMetricValueDefinition;

            metricGrid.AnalysisValue = newDefinition;
        }

        /// <summary>
        /// Handles the analysis sort-by combo box being changed.
        /// </summary>
        private void cmdMetricSortBy_ControlValueChanged(object sender, CommandEventArgs e)
        {
            AggregateFunction sortBy = AggregateFunction.None;

            // A null control value maps to AggregateFunction.None rather than failing the cast.
            if(e.Command.ControlValue != null)
                sortBy = (AggregateFunction)e.Command.ControlValue;

            metricGrid.AnalysisGroupSort = sortBy;
        }

        /// <summary>
        /// Handles setting the analysis sort order to ascending.
        /// </summary>
        private void cmdMetricSortAscending_Click(object sender, CommandEventArgs e)
        {
            SetDisplayAnalysisSortOrder(SortOrder.Ascending);
        }

        /// <summary>
        /// Handles setting the analysis sort order to descending.
        /// </summary>
        private void cmdMetricSortDescending_Click(object sender, CommandEventArgs e)
        {
            SetDisplayAnalysisSortOrder(SortOrder.Descending);
        }

        private void cmdMetricExportExcel_Click(object sender, CommandEventArgs e)
        {
            ActionExportExcel();
        }

#endregion
    }
}
