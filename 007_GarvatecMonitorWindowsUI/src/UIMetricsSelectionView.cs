/*
 * A user control that lists a session's metrics in a tree in the upper panel and previews the
 * selected metric as a graph in the lower panel. Assigning Session rebuilds the tree, keeping the
 * previous tree's counter or instance view mode, and refills the instance filter combo from the
 * session's metric definitions. Click events from the tree are re-raised as this control's own
 * events with this control as sender. Clicking a metric node loads that metric into the preview
 * graph and opens the lower panel; any other node clears the graph and collapses the panel.
 * Toolbar commands switch the view mode, expand the tree and filter it by instance name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

// Garvatec Assemblies
using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Displays the metrics of a session for selection, with a preview graph of the selected metric.
    /// </summary>
    public class UIMetricsSelectionView : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private Fields

        /// <summary>
        /// Captured in the constructor from the designer-set tooltip, so it can be restored when
        /// the user goes back to showing all instances.
        /// </summary>
        private readonly string m_DefaultInstanceFilterTooltip = null;
        /// <summary>
        /// The session currently shown. It is null until Session is first assigned, and
        /// SetDisplaySession compares it with the incoming session to decide between refreshing and
        /// rebuilding.
        /// </summary>
        private Session m_Session;
        /// <summary>
        /// Recreated on every session change and null before the first one, which is why every
        /// handler checks it for null before use.
        /// </summary>
        private UIMetricsTreeView m_MetricsTreeView;
        private IUIContainer m_Container;
        /// <summary>
        /// Maps each distinct instance name to the text shown in the filter combo. The empty key
        /// stands for the default instance and maps to "(Default)". Because the list is sorted by
        /// key and the empty string sorts before any other string, "(Default)" is listed first.
        /// </summary>
        private SortedList<string, string> m_InstanceNames;
        /// <summary>
        /// Guards the two view toggle handlers so that a nested Click raised while a view is being
        /// applied is ignored.
        /// </summary>
        private bool m_ChangingView;

        private DevExpress.XtraBars.BarManager m_BarManager;
        #endregion

        #region Events

        /// <summary>
        /// Raised when the user hits a metric definition node within the tree view.
        /// </summary>
        public event EventHandler<MetricsTreeClickEventArgs> MetricDefinitionClick;

        /// <summary>
        /// Raised when the user hits a metric definition node within the tree view.
        /// </summary>
        public event EventHandler<MetricsTreeClickEventArgs> MetricDefinitionDoubleClick;

        /// <summary>
        /// Raised when the user hits a metric node within the tree view.
        /// </summary>
        public event EventHandler<MetricsTreeClickEventArgs> MetricClick;

        /// <summary>
        /// Raised when the user hits a metric node within the tree view.
        /// </summary>
        public event EventHandler<MetricsTreeClickEventArgs> MetricDoubleClick;

        #endregion

        #region Public Properties

        /// <summary>
        /// The setter also hands the manager to the preview graph, so both use the same bar manager
        /// for context menus.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.Description("A bar manager component to use for the context menu")]
        public DevExpress.XtraBars.BarManager BarManager
        {
            get
            {
                return m_BarManager;
            }
            set
            {
                m_BarManager = value;
                previewGraph.BarManager = value;
            }
        }

        /// <summary>
        /// Sets or returns the User interface container that is being used to provide context menu behavior.
        /// </summary>
        public IUIContainer UIContainer
        {
            // The container is passed into each new UIMetricsTreeView when it is created. Set it
            // before assigning Session, because a later change does not reach the existing tree
            // until the next session change.
            get {return m_Container;}
            internal set { m_Container = value; }
        }

        /// <summary>
        /// Gets or sets the Session displayed by the control.
        /// </summary>
        public Session Session
        {
            get { return m_Session; }
            // Delegates to SetDisplaySession. Assigning the session already shown refreshes the
            // tree instead of rebuilding it.
            set { SetDisplaySession(value); }
        }

        /// <summary>
        /// Syncs the visual style of the view to the visual style of the owning form.
        /// </summary>
        public Janus.Windows.GridEX.VisualStyle VisualStyle
        {
            // This is not how the visual style is supposed to work, but GridEX apparently doesn't respond to running this
            // event handler for VisualStyleChanged on the form.  The net result is that GridEX grids embedded within a control which
            // embeds this control B and placed on a parent Form F can't step the visual style of the embedded GridEX grids.  They step the
            // visual style when running non-OS visual styles, but not if the best OS style possible is running.  So the OS style
            // needs to be synced down manually when it changes.
            get
            {
                // Reads the style from the command manager and converts it to the GridEX
                // enumeration.
                return VisualStyleConverter.ToGridEX(mainCommandManager.VisualStyle);
            }
            set
            {
                try
                {
                    // Any exception from the conversion or the assignment is swallowed, so the
                    // command manager keeps its previous style.
                    mainCommandManager.VisualStyle = VisualStyleConverter.ToUI(value);
                }
                catch{}
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Create a new UIMetricsSelectionView instance
        /// </summary>
        public UIMetricsSelectionView()
        {
            //
            // This line is required for the Windows.Forms Designer support.
            //
            InitializeComponent();

            //
            // Text tweak fixups due to font size issues
            //

            //current XP visual mode misses Modern by a LOT....
            mainCommandManager.SmallImageSize = SystemInformation.SmallIconSize;

            FormTools.ApplyOSFont(this);
            FormTools.FixHelpProviderPath(garvatecHelpProvider);

            // Read before any filter selection changes the tooltip text.
            m_DefaultInstanceFilterTooltip = cmdFilterInstance.ToolTipText;

            //
            // Combo setup
            //
            Janus.Windows.EditControls.UIComboBox curCombo = (Janus.Windows.EditControls.UIComboBox)cmdFilterInstance.Control;
            // The command and its toolbar copy (cmdFilterInstance1) each own a separate combo
            // control, so both are set to DropDownList here.
            curCombo.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            // curCombo_Enter sets DropDownList again each time the combo gets focus.
            curCombo.GotFocus += curCombo_Enter;

            curCombo = (Janus.Windows.EditControls.UIComboBox)cmdFilterInstance1.Control;
            curCombo.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            curCombo.GotFocus += curCombo_Enter;

            // The handler runs whenever the selected combo value changes, not only when the list
            // closes.
            cmdFilterInstance.ControlValueChanged += cmdFilterInstance_CloseUp;
    
            // Starts with no node selected, so the preview graph is cleared and the lower panel is
            // collapsed.
            SetDisplayCurrentNode(null);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds the instance filter combo. The first item is "Show All Instances" with the int
        /// value 0. Every later item has a string value, which is how cmdFilterInstance_CloseUp
        /// tells the two kinds apart.
        /// </summary>
        private void DisplayMenuData()
        {
            Janus.Windows.EditControls.UIComboBox boxFilterInstance = cmdFilterInstance.GetUIComboBox();
            boxFilterInstance.Items.Clear();
            boxFilterInstance.Items.Add("Show All Instances", 0);

            // With no session, only the "Show All Instances" entry exists and the combo is
            // disabled. m_InstanceNames keeps whatever list was built before.
            if (m_Session == null)
            {
                boxFilterInstance.Enabled = false;
            }
            else
            {
                // A fresh list is built each time, so names from a previous session never carry
                // over.
                m_InstanceNames = new SortedList<string, string>();
                foreach (IMetricDefinition definition in m_Session.MetricDefinitions)
                {
                    MetricDefinition curDefinition = (MetricDefinition)definition;

                    foreach (Metric sampledMetric in curDefinition.Metrics)
                    {
                        // Null and empty instance names both collapse onto the empty key. For
                        // example, metrics with the instance names "", null, "C:" and "C:" yield
                        // just two entries: "(Default)" and "C:".
                        if ((string.IsNullOrEmpty(sampledMetric.InstanceName)))
                        {
                            //empty instance name means default instance
                            if (!m_InstanceNames.ContainsKey(string.Empty))
                                m_InstanceNames.Add(string.Empty, "(Default)");

                        }
                        else
                        {
                            if (!m_InstanceNames.ContainsKey(sampledMetric.InstanceName))
                                m_InstanceNames.Add(sampledMetric.InstanceName, sampledMetric.InstanceName);
                        }
                    }
                }

                foreach (KeyValuePair<string, string> curEntry in m_InstanceNames)
                {
                    // The display text is the dictionary value and the item value is the key, so
                    // "(Default)" carries string.Empty as its value.
                    boxFilterInstance.Items.Add(curEntry.Value, curEntry.Key);
                }
            }

            // Always resets the selection to "Show All Instances".
            boxFilterInstance.SelectedIndex = 0;
        }

        /// <summary>
        /// Drives the preview panel from the clicked tree node. Only a UIMetricTreeNode has a
        /// metric to graph.
        /// </summary>
        private void SetDisplayCurrentNode(TreeNode curNode)
        {
            using (CommandMetric metric = new CommandMetric("SetDisplayCurrentNode", "Setting current node to new tree node.", "Done setting current node to tree node."))
            {
                UIMetricTreeNode curMetricNode = (curNode as UIMetricTreeNode);
                if (curMetricNode != null)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Updating metric preview graph", "new node is a UIMetricTreeNode with path {0}, displaying preview graph.", curNode.FullPath);
                    // Clearing first makes the selected metric the graph's only trend, instead of
                    // adding it to the previous one.
                    previewGraph.Clear();
                    previewGraph.Analysis.Definition.Trends.Add(curMetricNode.Metric);
                   
                    // Panel2 hosts the preview graph. It is shown only while a metric node is
                    // selected.
                    mainSplitContainer.Panel2Collapsed = false;
                }
                else
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Clearing metric preview graph", "New node is not a UIMetricTreeNode, clearing preview graph.");
                    previewGraph.Clear();
                    mainSplitContainer.Panel2Collapsed = true;
                }
            }
        }

        /// <summary>
        /// Switches the control to a new session, or to null. The early returns happen before
        /// SuspendLayout, so the layout suspension is only entered on the rebuild path.
        /// </summary>
        private void SetDisplaySession(Session newSession)
        {
            using (CommandMetric metric = new CommandMetric("SetDisplaySession", "Switching to new session (or null).", "Done switching to new session (or null)"))
            {
                // Default view mode used when no tree exists yet, for example on the first
                // assignment.
                MetricsTreeView oldView = MetricsTreeView.ViewByCounter;

                //if the sessions are the same we decide NOT to bother to switch.
                if (m_Session == newSession)
                {
                    if (m_Session == null)
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Current and previous session are null, bailing.", null);
                        return;
                    }

                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Current and previous session are the same, refreshing.", null);
                    // Same non-null session: the tree refreshes in place, and the filter combo,
                    // view mode and event wiring stay as they are.
                    m_MetricsTreeView.RefreshData();
                    return;
                }

                SuspendLayout();

                if (m_MetricsTreeView != null)
                {
                    // Read before the old tree is closed, so the new tree opens in the same view
                    // mode as the old one.
                    oldView = m_MetricsTreeView.View;
                    m_MetricsTreeView.Close();
                    m_MetricsTreeView = null;
                }

                m_Session = newSession;

                // The combo is refilled before the new tree exists, so its reset to "Show All
                // Instances" does not reach the new tree through the value-changed handler.
                DisplayMenuData();

                // Built with the current container and session. The session may be null here, when
                // a session is being replaced by null.
                m_MetricsTreeView = new UIMetricsTreeView(m_Container, m_Session);
                mainSplitContainer.Panel1.Controls.Add(m_MetricsTreeView);
                m_MetricsTreeView.Dock = DockStyle.Fill;

                // Applies the remembered mode to the new tree and syncs the two toggle buttons to
                // match it.
                if (oldView == MetricsTreeView.ViewByCounter)
                {
                    SetDisplayViewByCounter();
                }
                else
                {
                    SetDisplayViewByInstance();
                }

                // Handlers go onto the new tree only. The old tree was closed and its reference
                // dropped above.
                m_MetricsTreeView.NodeMouseClick += MetricsTreeView_NodeMouseClick;
                m_MetricsTreeView.MetricClick += MetricsTreeView_MetricClick;
                m_MetricsTreeView.MetricDefinitionClick += MetricsTreeView_MetricDefinitionClick;
                m_MetricsTreeView.MetricDoubleClick += MetricsTreeView_MetricDoubleClick;
                m_MetricsTreeView.MetricDefinitionDoubleClick += MetricsTreeView_MetricDefinitionDoubleClick;
                ResumeLayout();
            }
        }

        /// <summary>
        /// Sets the tree to instance view and keeps the two toggle buttons mutually exclusive.
        /// Without a tree it does nothing, and the buttons keep their state.
        /// </summary>
        private void SetDisplayViewByInstance()
        {
            using (new CommandMetric("SetDisplayViewByInstance", "Setting display to view by instance.", "Done setting display to view by instance."))
            {
                if (m_MetricsTreeView != null)
                {
                    m_MetricsTreeView.View = MetricsTreeView.ViewByInstance;
                    cmdViewByCounter.Checked = Janus.Windows.UI.InheritableBoolean.False;
                    cmdViewByInstance.Checked = Janus.Windows.UI.InheritableBoolean.True;
                }
            }
        }

        /// <summary>
        /// Counterpart of SetDisplayViewByInstance for counter view, with the same no-op when there
        /// is no tree.
        /// </summary>
        private void SetDisplayViewByCounter()
        {
            using (new CommandMetric("SetDisplayViewByCounter", "Setting display to view by counter.", "Done setting display to view by counter."))
            {
                if (m_MetricsTreeView != null)
                {
                    m_MetricsTreeView.View = MetricsTreeView.ViewByCounter;
                    cmdViewByCounter.Checked = Janus.Windows.UI.InheritableBoolean.True;
                    cmdViewByInstance.Checked = Janus.Windows.UI.InheritableBoolean.False;
                }
            }
        }

        /// <summary>
        /// Raises the MetricDefinitionClick event.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected virtual void OnMetricDefinitionClick(MetricsTreeClickEventArgs eventArgs)
        {
            // Raised only when there are subscribers. The sender is this control, not the inner
            // tree that fired the original click.
            if (MetricDefinitionClick != null)
            {
                MetricDefinitionClick(this, eventArgs);
            }
        }

        /// <summary>
        /// Raises the MetricDefinitionDoubleClick event.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected virtual void OnMetricDefinitionDoubleClick(MetricsTreeClickEventArgs eventArgs)
        {
            // Same pattern as OnMetricDefinitionClick, for double clicks on definition nodes.
            if (MetricDefinitionDoubleClick != null)
            {
                MetricDefinitionDoubleClick(this, eventArgs);
            }
        }

        /// <summary>
        /// Raises the MetricClick event.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected virtual void OnMetricClick(MetricsTreeClickEventArgs eventArgs)
        {
            // Same pattern, for single clicks on metric nodes.
            if (MetricClick != null)
            {
                MetricClick(this, eventArgs);
            }
        }

        /// <summary>
        /// Raises the MetricDoubleClick event.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected virtual void OnMetricDoubleClick(MetricsTreeClickEventArgs eventArgs)
        {
            // Same pattern, for double clicks on metric nodes.
            if (MetricDoubleClick != null)
            {
                MetricDoubleClick(this, eventArgs);
            }
        }
        #endregion

        #region User Control Event Handlers

        private void curCombo_Enter(object sender, System.EventArgs e)
        {
            // The sender is whichever of the two combo controls received focus.
            Janus.Windows.EditControls.UIComboBox curCombo = (Janus.Windows.EditControls.UIComboBox)sender;
            curCombo.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
        }

        /// <summary>
        /// Maps the combo selection onto the tree's instance filter and updates the tooltip to
        /// describe it. The "Show All Instances" item carries an int, so it clears the filter and
        /// restores the original tooltip. A string value is used as the filter: "(Default)" passes
        /// string.Empty and yields "Only showing default metrics", while choosing "C:" filters on
        /// "C:" and yields "Only showing metrics for C:".
        /// </summary>
        private void cmdFilterInstance_CloseUp(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            if (m_MetricsTreeView != null)
            {
                if (e.Command.ControlValue is int)
                {
                    //it's not a string so it's the "all instances" that has a value of 0
                    m_MetricsTreeView.InstanceFilter = null;
                    cmdFilterInstance.ToolTipText = m_DefaultInstanceFilterTooltip;
                    return;
                }

                // Only string values reach this point, since the int case returned above.
                string filterString = (string)e.Command.ControlValue;

                m_MetricsTreeView.InstanceFilter = filterString;
                if (string.IsNullOrEmpty(filterString))
                {
                    cmdFilterInstance.ToolTipText = "Only showing default metrics";
                }
                else
                {
                    cmdFilterInstance.ToolTipText = string.Format(CultureInfo.CurrentCulture, "Only showing metrics for {0}", filterString);
                }
            }
        }

        /// <summary>
        /// Does nothing when no session tree has been built yet.
        /// </summary>
        private void cmdViewExpandAll_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            if (m_MetricsTreeView != null)
            {
                m_MetricsTreeView.ExpandAll();
            }
        }

        /// <summary>
        /// The flag is cleared in finally, so an exception from SetDisplayViewByInstance does not
        /// leave later clicks blocked.
        /// </summary>
        private void cmdViewByInstance_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            if (m_ChangingView == false)
            {
                m_ChangingView = true;
                try
                {
                    SetDisplayViewByInstance();
                }
                finally
                {
                    m_ChangingView = false;
                }
            }
        }

        /// <summary>
        /// Same guard as cmdViewByInstance_Click, for switching to counter view.
        /// </summary>
        private void cmdViewByCounter_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            if (m_ChangingView == false)
            {
                m_ChangingView = true;
                try
                {
                    SetDisplayViewByCounter();
                }
                finally
                {
                    m_ChangingView = false;
                }
            }
        }

        /// <summary>
        /// Every node click updates the preview, including clicks on non-metric nodes, which
        /// collapse the lower panel.
        /// </summary>
        private void MetricsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            SetDisplayCurrentNode(e.Node);
        }

        /// <summary>
        /// Each of these handlers re-raises the tree's event through the matching protected On
        /// method, so derived classes can override the forwarding.
        /// </summary>
        private void MetricsTreeView_MetricDefinitionClick(object sender, MetricsTreeClickEventArgs e)
        {
            OnMetricDefinitionClick(e);
        }

        private void MetricsTreeView_MetricDefinitionDoubleClick(object sender, MetricsTreeClickEventArgs e)
        {
            OnMetricDefinitionDoubleClick(e);
        }

        private void MetricsTreeView_MetricClick(object sender, MetricsTreeClickEventArgs e)
        {
            OnMetricClick(e);
        }

        private void MetricsTreeView_MetricDoubleClick(object sender, MetricsTreeClickEventArgs e)
        {
            OnMetricDoubleClick(e);
        }
        #endregion

        #region Embedded User Control Event Handlers

        /// <summary>
        /// Wired to SizeChanged in InitializeComponent, but the body is empty, so resizing runs no
        /// extra logic.
        /// </summary>
        private void UIMetrics_SizeChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Holds the components created with this container, such as the command manager and the
        /// image list. Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Janus.Windows.UI.CommandBars.UICommandManager mainCommandManager;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private System.Windows.Forms.SplitContainer mainSplitContainer;
        /// <summary>
        /// Hosted in the lower panel of mainSplitContainer. It is cleared and refilled by
        /// SetDisplayCurrentNode.
        /// </summary>
        private UIMetricGraph previewGraph;
        private Janus.Windows.UI.CommandBars.UICommandBar metricsToolBar;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewByCounter;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewByInstance;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterInstance;
        /// <summary>
        /// The fields ending in 1 are the toolbar's placements of the manager's commands, linked to
        /// them through the same Key.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommand cmdViewByCounter1;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewByInstance1;
        private Janus.Windows.UI.CommandBars.UICommand cmdFilterInstance1;
        private System.Windows.Forms.ImageList imagesCommandManager;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewExpandAll1;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewExpandAll;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. The tree built in SetDisplaySession
            // lives in Panel1's controls, not in components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMetricsSelectionView));
            this.mainCommandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.metricsToolBar = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdViewExpandAll1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewExpandAll");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdViewByCounter1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewByCounter");
            this.cmdViewByInstance1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewByInstance");
            this.cmdFilterInstance1 = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterInstance");
            this.cmdViewByCounter = new Janus.Windows.UI.CommandBars.UICommand("cmdViewByCounter");
            this.cmdViewByInstance = new Janus.Windows.UI.CommandBars.UICommand("cmdViewByInstance");
            this.cmdFilterInstance = new Janus.Windows.UI.CommandBars.UICommand("cmdFilterInstance");
            this.cmdViewExpandAll = new Janus.Windows.UI.CommandBars.UICommand("cmdViewExpandAll");
            this.imagesCommandManager = new System.Windows.Forms.ImageList(this.components);
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.previewGraph = new UIMetricGraph();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.metricsToolBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).BeginInit();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainCommandManager
            // 
            this.mainCommandManager.BottomRebar = this.BottomRebar1;
            uiCommandCategory1.CategoryName = "View";
            this.mainCommandManager.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uiCommandCategory1});
            this.mainCommandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.metricsToolBar});
            this.mainCommandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdViewByCounter,
            this.cmdViewByInstance,
            this.cmdFilterInstance,
            this.cmdViewExpandAll});
            this.mainCommandManager.ContainerControl = this;
            this.mainCommandManager.Id = new System.Guid("61d1d15d-d035-4226-9653-655eac1d341d");
            this.mainCommandManager.ImageList = this.imagesCommandManager;
            this.mainCommandManager.LeftRebar = this.LeftRebar1;
            this.mainCommandManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.mainCommandManager.RightRebar = this.RightRebar1;
            this.mainCommandManager.TopRebar = this.TopRebar1;
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.mainCommandManager;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 583);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(332, 0);
            // 
            // metricsToolBar
            // 
            this.metricsToolBar.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.metricsToolBar.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.metricsToolBar.CommandManager = this.mainCommandManager;
            this.metricsToolBar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdViewExpandAll1,
            this.Separator1,
            this.cmdViewByCounter1,
            this.cmdViewByInstance1,
            this.cmdFilterInstance1});
            this.metricsToolBar.FullRow = true;
            this.metricsToolBar.Key = "metricsToolBar";
            this.metricsToolBar.Location = new System.Drawing.Point(0, 0);
            this.metricsToolBar.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.metricsToolBar.Name = "metricsToolBar";
            this.metricsToolBar.RowIndex = 0;
            this.metricsToolBar.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.metricsToolBar.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.metricsToolBar.Size = new System.Drawing.Size(332, 28);
            this.metricsToolBar.Text = "Metrics";
            this.metricsToolBar.Wrappable = Janus.Windows.UI.InheritableBoolean.False;
            // 
            // cmdViewExpandAll1
            // 
            this.cmdViewExpandAll1.Key = "cmdViewExpandAll";
            this.cmdViewExpandAll1.Name = "cmdViewExpandAll1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // cmdViewByCounter1
            // 
            this.cmdViewByCounter1.Key = "cmdViewByCounter";
            this.cmdViewByCounter1.Name = "cmdViewByCounter1";
            // 
            // cmdViewByInstance1
            // 
            this.cmdViewByInstance1.Key = "cmdViewByInstance";
            this.cmdViewByInstance1.Name = "cmdViewByInstance1";
            // 
            // cmdFilterInstance1
            // 
            this.cmdFilterInstance1.Key = "cmdFilterInstance";
            this.cmdFilterInstance1.Name = "cmdFilterInstance1";
            // 
            // cmdViewByCounter
            // 
            this.cmdViewByCounter.CategoryName = "View";
            this.cmdViewByCounter.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdViewByCounter.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Image;
            this.cmdViewByCounter.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.cmdViewByCounter.ImageKey = "metricdefinition";
            this.cmdViewByCounter.Key = "cmdViewByCounter";
            this.cmdViewByCounter.Name = "cmdViewByCounter";
            this.cmdViewByCounter.Text = "View By Counter";
            this.cmdViewByCounter.ToolTipText = "Show all metrics organized by the metric counter";
            this.cmdViewByCounter.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewByCounter_Click);
            // 
            // cmdViewByInstance
            // 
            this.cmdViewByInstance.CategoryName = "View";
            this.cmdViewByInstance.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Image;
            this.cmdViewByInstance.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.cmdViewByInstance.ImageKey = "sampledmetric";
            this.cmdViewByInstance.Key = "cmdViewByInstance";
            this.cmdViewByInstance.Name = "cmdViewByInstance";
            this.cmdViewByInstance.Text = "View By Instance";
            this.cmdViewByInstance.ToolTipText = "Show metrics by the metric instance name.";
            this.cmdViewByInstance.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewByInstance_Click);
            // 
            // cmdFilterInstance
            // 
            this.cmdFilterInstance.CategoryName = "View";
            this.cmdFilterInstance.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.cmdFilterInstance.CommandType = Janus.Windows.UI.CommandBars.CommandType.ComboBoxCommand;
            this.cmdFilterInstance.ControlWidth = 110;
            this.cmdFilterInstance.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
            this.cmdFilterInstance.Key = "cmdFilterInstance";
            this.cmdFilterInstance.Name = "cmdFilterInstance";
            this.cmdFilterInstance.Text = "Instance:";
            this.cmdFilterInstance.ToolTipText = "Filters the metrics list to by metric instance name";
            this.cmdFilterInstance.Visible = Janus.Windows.UI.InheritableBoolean.False;
            // 
            // cmdViewExpandAll
            // 
            this.cmdViewExpandAll.CategoryName = "View";
            this.cmdViewExpandAll.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Image;
            this.cmdViewExpandAll.ImageKey = "expandall";
            this.cmdViewExpandAll.Key = "cmdViewExpandAll";
            this.cmdViewExpandAll.Name = "cmdViewExpandAll";
            this.cmdViewExpandAll.Text = "Expand All";
            this.cmdViewExpandAll.ToolTipText = "Expand the entire tree";
            this.cmdViewExpandAll.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewExpandAll_Click);
            // 
            // imagesCommandManager
            // 
            this.imagesCommandManager.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesCommandManager.ImageStream")));
            this.imagesCommandManager.TransparentColor = System.Drawing.Color.Magenta;
            this.imagesCommandManager.Images.SetKeyName(0, "folder_closed");
            this.imagesCommandManager.Images.SetKeyName(1, "folder_open");
            this.imagesCommandManager.Images.SetKeyName(2, "sampledmetric");
            this.imagesCommandManager.Images.SetKeyName(3, "eventmetric");
            this.imagesCommandManager.Images.SetKeyName(4, "metricdefinition");
            this.imagesCommandManager.Images.SetKeyName(5, "expandall");
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.mainCommandManager;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 28);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 555);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.mainCommandManager;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(332, 28);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 555);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.metricsToolBar});
            this.TopRebar1.CommandManager = this.mainCommandManager;
            this.TopRebar1.Controls.Add(this.metricsToolBar);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(332, 28);
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.garvatecHelpProvider.SetHelpNavigator(this.mainSplitContainer, System.Windows.Forms.HelpNavigator.Topic);
            this.garvatecHelpProvider.SetHelpString(this.mainSplitContainer, "Viewer_Session_MetricGraph_Introduction.html");
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 28);
            this.mainSplitContainer.Name = "mainSplitContainer";
            this.mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.previewGraph);
            this.mainSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(3);
            this.garvatecHelpProvider.SetShowHelp(this.mainSplitContainer, true);
            this.mainSplitContainer.Size = new System.Drawing.Size(332, 555);
            this.mainSplitContainer.SplitterDistance = 434;
            this.mainSplitContainer.TabIndex = 8;
            // 
            // previewGraph
            // 
            this.previewGraph.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.previewGraph.Appearance.Options.UseFont = true;
            this.previewGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewGraph.Location = new System.Drawing.Point(3, 3);
            this.previewGraph.Name = "previewGraph";
            this.previewGraph.ShowAxis = false;
            this.previewGraph.ShowAxisTitle = false;
            this.previewGraph.ShowHorizontalGridLines = false;
            this.previewGraph.ShowLegend = false;
            this.previewGraph.ShowTitle = false;
            this.previewGraph.ShowVerticalGridLines = false;
            this.previewGraph.Size = new System.Drawing.Size(326, 111);
            this.previewGraph.TabIndex = 1;
            this.previewGraph.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // UIMetricsSelectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.TopRebar1);
            this.Name = "UIMetricsSelectionView";
            this.Size = new System.Drawing.Size(332, 583);
            this.SizeChanged += new System.EventHandler(this.UIMetrics_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.metricsToolBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).EndInit();
            this.mainSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
