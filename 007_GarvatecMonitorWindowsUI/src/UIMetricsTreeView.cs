using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Displays the Metrics in a session in a way that closely matches the Windows Performance Monitor.
    /// </summary>
    public class UIMetricsTreeView : DevExpress.XtraEditors.XtraUserControl
    {
        private const string LOG_CATEGORY = "Garvatec.User Interface.Session Viewer";

        private readonly Session m_Session;
        private readonly IUIContainer m_Container;

        private UIMetricDefinitionsTreeNode m_CounterDefinitionsNode;
        private UIMetricDefinitionsTreeNode m_InstanceDefinitionsNode;

        private MetricsTreeView m_CurrentView;
        private UITreeView m_CurrentTreeView;

        private string m_InstanceFilter;

        private bool m_OnLoadProcessed;

        private IContainer components;
        private UITreeView metricsTreeViewByCounter;
        private ImageList imagesTreeNode;
        private UITreeView metricsTreeViewByInstance;

        /// <summary>
        /// Fired when a metric defintion node is clicked.
        /// </summary>
        public event EventHandler<MetricsTreeClickEventArgs> MetricDefinitionClick;

        /// <summary>
        /// Fired when a metric definition node is double-clicked.
        /// </summary>
        public event EventHandler<MetricsTreeClickEventArgs> MetricDefinitionDoubleClick;

        /// <summary>
        /// Fired when a metric node is clicked.
        /// </summary>
        public event EventHandler<MetricsTreeClickEventArgs> MetricClick;

        /// <summary>
        /// Fired when a metric node is double-clicked.
        /// </summary>
        public event EventHandler<MetricsTreeClickEventArgs> MetricDoubleClick;

        /// <summary>
        /// Fires when any node in the tree is clicked.
        /// </summary>
        public event TreeNodeMouseClickEventHandler NodeMouseClick;

        /// <summary>
        /// Fires when any node in the tree is double-clicked.
        /// </summary>
        public event TreeNodeMouseClickEventHandler NodeMouseDoubleClick;

        /// <summary>
        /// Creates a new Metrics Tree View control.
        /// </summary>
        public UIMetricsTreeView(IUIContainer container, Session session) 
        {
            InitializeComponent();

            // Set the tree views' fonts
            FormTools.ApplyOSFont(this);

            //Tree treeViews must be sorted.
            metricsTreeViewByCounter.Sorted = true;
            metricsTreeViewByInstance.Sorted = true;

            //We start by changing the view to the View by Instance so we will always get an update on the initial setting.
            m_CurrentView = MetricsTreeView.ViewByInstance;
            // SetDisplayCurrentView returns early when the requested view equals the current one,
            // so m_CurrentView is primed with the other value first; this forces the switch to run
            // and m_CurrentTreeView to be assigned, which ExpandAll relies on.
            SetDisplayCurrentView(MetricsTreeView.ViewByCounter);
            // The view is switched before the session and container are stored, which is fine only
            // because switching touches neither field.
            m_Session = session;
            m_Container = container;

            Disposed += UIMetricsTreeView_Disposed;

            metricsTreeViewByCounter.NodeMouseClick += metricsTreeView_NodeMouseClick;
            metricsTreeViewByInstance.NodeMouseClick += metricsTreeView_NodeMouseClick;

            metricsTreeViewByCounter.NodeMouseDoubleClick += metricsTreeView_NodeMouseDoubleClick;
            metricsTreeViewByInstance.NodeMouseDoubleClick += metricsTreeView_NodeMouseDoubleClick;
        }

        /// <summary>
        /// This is called (once) when this control is first shown.  If the selection has been changed prior to then
        /// we won't waste time display things only to hide them. 
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The guard keeps the trees from being built a second time if OnLoad runs again for
            // this control.
            if (!m_OnLoadProcessed)
            {
                m_OnLoadProcessed = true;
                DisplayMetrics();
            }
        }

        /// <summary>
        /// Closes the currently displayed definitions and metrics.
        /// </summary>
        /// <returns>True if successfully closed, false if the close operation was cancelled.</returns>
        public bool Close()
        {
            bool success = true;

            Log.Write(LogMessageSeverity.Information, LOG_CATEGORY, "Closing existing nodes.", null);

            if (m_CounterDefinitionsNode != null)
            {
                // The counter tree closes first; if it cancels, the instance tree is left open and
                // the method reports false.
                success = m_CounterDefinitionsNode.Close(CloseReason.UserClosing);
                if (success)
                {
                    // A field is cleared only after its node closes successfully, so a cancelled
                    // node can still be closed on a later call.
                    m_CounterDefinitionsNode = null;
                }
            }

            if (m_InstanceDefinitionsNode != null)
            {
                // Only attempted when the counter close succeeded, so a single cancellation stops
                // the whole close.
                if (success)
                {
                    success = m_InstanceDefinitionsNode.Close(CloseReason.UserClosing);
                    if (success)
                    {
                        m_InstanceDefinitionsNode = null;
                    }
                }
            }

            Log.Write(LogMessageSeverity.Information, LOG_CATEGORY, "Closing existing nodes complete.", null);

            return success;
        }

        /// <summary>
        /// Expands all definition level nodes in the tree.
        /// </summary>
        /// <remarks>
        /// This is not recursive, it only affects the first level below the definition.
        /// </remarks>
        public void ExpandAll()
        {
            // TopNode and SelectedNode are captured before expanding because ExpandAll scrolls the
            // tree; they are restored afterwards.
            TreeNode topNode = m_CurrentTreeView.TopNode;
            TreeNode selectedNode = m_CurrentTreeView.SelectedNode;

            this.SuspendLayout();

            //At the moment we expand all nodes - not recursively, one level down.  We are losing the TopNode
            //but it's not clear how we can avoid this, since the first defintion is always going to be the top node.
            m_CurrentTreeView.ExpandAll();

            // The saved top node is put back so the scroll position survives the expand.
            m_CurrentTreeView.TopNode = topNode;

            if (selectedNode != null)
            {
                // Brings the previous selection back into view in case restoring TopNode left it
                // off screen.
                selectedNode.EnsureVisible();
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// Navigates to the Defition for the specified metric source.
        /// </summary>
        /// <param name="target"></param>
        public void NavigateToDefinition(MetricDefinition target)
        {
            //Now expand the node - it's on the active View.
            switch (m_CurrentView)
            {
                // Navigation happens only in the visible tree; the hidden tree is left as it was.
                case MetricsTreeView.ViewByCounter:
                    if (m_CounterDefinitionsNode != null)
                    {
                        m_CounterDefinitionsNode.NavigateToDefinition(target);
                    }
                    break;
                // Any view other than by-counter is treated as by-instance here, unlike
                // SetDisplayCurrentView, which throws.
                default:
                    if (m_InstanceDefinitionsNode != null)
                    {
                        m_InstanceDefinitionsNode.NavigateToDefinition(target);
                    }
                    break;
            }
        }

        /// <summary>
        /// Refreshes all the data currently displayed.  This keeps everything displayed and refreshed the data associated with the metrics.
        /// </summary>
        public void RefreshData()
        {
            Log.Write(LogMessageSeverity.Information, LOG_CATEGORY, "Refreshing Data.", null);

            if (m_CounterDefinitionsNode != null)
            {
                // Both trees are refreshed, including the hidden one, so switching views shows
                // current data without another refresh.
                m_CounterDefinitionsNode.Refresh(true);
            }

            if (m_InstanceDefinitionsNode != null)
            {
                m_InstanceDefinitionsNode.Refresh(true);
            }

            Log.Write(LogMessageSeverity.Information, LOG_CATEGORY, "Data Refresh Complete.", null);
        }

        /// <summary>
        /// The session being viewed.
        /// </summary>
        public Session Session
        {
            get { return m_Session; }
        }

        /// <summary>
        /// The currently displayed view.
        /// </summary>
        public MetricsTreeView View
        {
            get { return m_CurrentView; }
            set { SetDisplayCurrentView(value); }
        }

        /// <summary>
        /// A filter selecting which instances are to be included in the by instance view
        /// </summary>
        public string InstanceFilter
        {
            get { return m_InstanceFilter; }
            set { SetDisplayInstanceFilter(value); }
        }

        /// <summary>
        /// Fires whenever the user clicks on a tree node, before type specific events are checked.
        /// </summary>
        /// <param name="sender">The object sending this event.</param>
        /// <param name="e">The event parameters.</param>
        protected virtual void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var handler = NodeMouseClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Fires whenever the user double-clicks on a tree node, before type specific events are checked.
        /// </summary>
        /// <param name="sender">The object sending this event.</param>
        /// <param name="e">The event parameters.</param>
        protected virtual void OnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var handler = NodeMouseDoubleClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Fires the MetricDefinitionClick event.
        /// </summary>
        /// <param name="treeNode">The node that was clicked.</param>
        protected virtual void OnMetricDefinitionClick(UIMetricDefinitionTreeNode treeNode)
        {
            // A definition node has no single metric, so Metric is null in these arguments.
            MetricsTreeClickEventArgs args = new MetricsTreeClickEventArgs(treeNode.MetricDefinition, null, treeNode);

            EventHandler<MetricsTreeClickEventArgs> handler = MetricDefinitionClick;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Fires the MetricDefinitionDoubleClick event.
        /// </summary>
        /// <param name="treeNode">The node that was double-clicked</param>
        protected virtual void OnMetricDefinitionDoubleClick(UIMetricDefinitionTreeNode treeNode)
        {
            MetricsTreeClickEventArgs args = new MetricsTreeClickEventArgs(treeNode.MetricDefinition, null, treeNode);

            EventHandler<MetricsTreeClickEventArgs> handler = MetricDefinitionDoubleClick;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Fires the MetricClick event.
        /// </summary>
        /// <param name="treeNode">The node that was clicked.</param>
        protected virtual void OnMetricClick(UIMetricTreeNode treeNode)
        {
            // Definition is taken from the metric, so subscribers always receive both the metric
            // and its definition.
            MetricsTreeClickEventArgs args = new MetricsTreeClickEventArgs(treeNode.Metric.Definition, treeNode.Metric, treeNode);

            EventHandler<MetricsTreeClickEventArgs> handler = MetricClick;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Fires the MetricDoubleClick event.
        /// </summary>
        /// <param name="treeNode">The node that was double-clicked</param>
        protected virtual void OnMetricDoubleClick(UIMetricTreeNode treeNode)
        {
            MetricsTreeClickEventArgs args = new MetricsTreeClickEventArgs(treeNode.Metric.Definition, treeNode.Metric, treeNode);

            EventHandler<MetricsTreeClickEventArgs> handler = MetricDoubleClick;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Displays the Metric Definitions along with their metrics.
        /// </summary>
        private void DisplayMetrics()
        {
            Log.Write(LogMessageSeverity.Information, LOG_CATEGORY, "Displaying Metrics.", null);

            // Clears any earlier definition nodes first; if a close is cancelled, the fields stay
            // set and are overwritten below regardless.
            Close();

            // Both views are built from the same session definitions up front, so switching views
            // later only flips visibility and never rebuilds.
            m_CounterDefinitionsNode = new UIMetricDefinitionsTreeNode(m_Container, m_Session.MetricDefinitions, MetricsTreeView.ViewByCounter);
            metricsTreeViewByCounter.Nodes.Add(m_CounterDefinitionsNode);
            m_CounterDefinitionsNode.Expand();

            m_InstanceDefinitionsNode = new UIMetricDefinitionsTreeNode(m_Container, m_Session.MetricDefinitions, MetricsTreeView.ViewByInstance);
            metricsTreeViewByInstance.Nodes.Add(m_InstanceDefinitionsNode);
            m_InstanceDefinitionsNode.Expand();

            Log.Write(LogMessageSeverity.Information, LOG_CATEGORY, "Displaying Metrics Complete.", null);
        }

        /// <summary>
        /// Sets the view of the currently displayed node
        /// </summary>
        private void SetDisplayCurrentView(MetricsTreeView value)
        {
            if (value == m_CurrentView)
            {
                return;
            }

            Log.Write(LogMessageSeverity.Information, LOG_CATEGORY, "Switching metric view",
                              "Switching from {0} to {1}", m_CurrentView, value);

            this.SuspendLayout();

            if (m_CurrentTreeView != null)
            {
                // Only one tree is visible at a time; the old one is hidden before the new one is
                // shown and docked.
                m_CurrentTreeView.Visible = false;
            }

            m_CurrentView = value;

            switch (m_CurrentView)
            {
                case MetricsTreeView.ViewByCounter:
                    m_CurrentTreeView = metricsTreeViewByCounter;
                    break;
                case MetricsTreeView.ViewByInstance:
                    m_CurrentTreeView = metricsTreeViewByInstance;
                    break;
                default:
                    // An unknown value throws after m_CurrentView has already been assigned and
                    // the old tree hidden, leaving no tree visible.
                    throw new ArgumentOutOfRangeException("value");
            }

            m_CurrentTreeView.Visible = true;
            // Dock is set on each switch because the designer gives the two trees fixed, separate
            // positions.
            m_CurrentTreeView.Dock = DockStyle.Fill;

            this.ResumeLayout();

            Log.Write(LogMessageSeverity.Information, LOG_CATEGORY, "Metrics view switched", 
                "View is now {0}.", m_CurrentView);
        }

        /// <summary>
        /// Sets the filter evaluated to select which intances are shown in the by instance view
        /// </summary>
        private void SetDisplayInstanceFilter(string value)
        {
            // Only stores the filter; nothing here re-filters the nodes.
            m_InstanceFilter = value;
        }

        /// <summary>
        /// We're going to discard, so dump the nodes now.
        /// </summary>
        private void UIMetricsTreeView_Disposed(object sender, EventArgs e)
        {
            // Closing on dispose releases the nodes before the control goes away; the result of a
            // cancelled close is ignored here.
            Close();
        }

        /// <summary>
        /// Handles probbagating clicks on the tree to the type specific handler.
        /// </summary>
        private void metricsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            //Allow general Node Mouse Click handling
            OnNodeMouseClick(this, e);

            //Now handle the specific node type clicked.
            if (e.Node is UIMetricTreeNode)
            {
                // UIMetricTreeNode is tested first, so a node that matches both types raises only
                // the metric event.
                OnMetricClick((UIMetricTreeNode)e.Node);
            }
            else if (e.Node is UIMetricDefinitionTreeNode)
            {
                OnMetricDefinitionClick((UIMetricDefinitionTreeNode)e.Node);
            }
        }

        /// <summary>
        /// Handles probbagating clicks on the tree to the type specific handler.
        /// </summary>
        private void metricsTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The general event fires before the type-specific one, so NodeMouseDoubleClick
            // handlers always run first.
            OnNodeMouseDoubleClick(this, e);

            //Now handle the specific node type clicked.
            if (e.Node is UIMetricTreeNode)
            {
                OnMetricDoubleClick((UIMetricTreeNode)e.Node);
            }
            else if (e.Node is UIMetricDefinitionTreeNode)
            {
                OnMetricDefinitionDoubleClick((UIMetricDefinitionTreeNode)e.Node);
            }
        }

        /// <summary>
        /// Wired to both trees in InitializeComponent, so dragging works the same in either view.
        /// </summary>
        private void metricsTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The dragged tree node itself is the drag payload, and the drop target may choose
            // copy, move or link.
            DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMetricsTreeView));
            this.imagesTreeNode = new System.Windows.Forms.ImageList(this.components);
            this.metricsTreeViewByCounter = new Garvatec.Windows.UI.UITreeView();
            this.metricsTreeViewByInstance = new Garvatec.Windows.UI.UITreeView();
            this.SuspendLayout();
            // 
            // imagesTreeNode
            // 
            this.imagesTreeNode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesTreeNode.ImageStream")));
            this.imagesTreeNode.TransparentColor = System.Drawing.Color.Magenta;
            this.imagesTreeNode.Images.SetKeyName(0, "folder_closed");
            this.imagesTreeNode.Images.SetKeyName(1, "folder_open");
            this.imagesTreeNode.Images.SetKeyName(2, "sampledmetric");
            this.imagesTreeNode.Images.SetKeyName(3, "eventmetric");
            this.imagesTreeNode.Images.SetKeyName(4, "metricdefinition");
            // 
            // metricsTreeViewByCounter
            // 
            this.metricsTreeViewByCounter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.metricsTreeViewByCounter.HotTracking = true;
            this.metricsTreeViewByCounter.ImageIndex = 0;
            this.metricsTreeViewByCounter.ImageList = this.imagesTreeNode;
            this.metricsTreeViewByCounter.Location = new System.Drawing.Point(0, 0);
            this.metricsTreeViewByCounter.Name = "metricsTreeViewByCounter";
            this.metricsTreeViewByCounter.SelectedImageIndex = 0;
            this.metricsTreeViewByCounter.ShowRootLines = false;
            this.metricsTreeViewByCounter.Size = new System.Drawing.Size(288, 153);
            this.metricsTreeViewByCounter.TabIndex = 0;
            this.metricsTreeViewByCounter.Visible = false;
            this.metricsTreeViewByCounter.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.metricsTreeView_ItemDrag);
            // 
            // metricsTreeViewByInstance
            // 
            this.metricsTreeViewByInstance.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.metricsTreeViewByInstance.HotTracking = true;
            this.metricsTreeViewByInstance.ImageIndex = 0;
            this.metricsTreeViewByInstance.ImageList = this.imagesTreeNode;
            this.metricsTreeViewByInstance.Location = new System.Drawing.Point(0, 159);
            this.metricsTreeViewByInstance.Name = "metricsTreeViewByInstance";
            this.metricsTreeViewByInstance.SelectedImageIndex = 0;
            this.metricsTreeViewByInstance.ShowRootLines = false;
            this.metricsTreeViewByInstance.Size = new System.Drawing.Size(288, 167);
            this.metricsTreeViewByInstance.TabIndex = 1;
            this.metricsTreeViewByInstance.Visible = false;
            this.metricsTreeViewByInstance.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.metricsTreeView_ItemDrag);
            // 
            // UIMetricsTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.metricsTreeViewByInstance);
            this.Controls.Add(this.metricsTreeViewByCounter);
            this.Name = "UIMetricsTreeView";
            this.Size = new System.Drawing.Size(325, 478);
            this.ResumeLayout(false);
        }
    }
}
