/*
 * Shows a compact graph of one session's processor, memory, disk and network trends inside an
 * embedded metric graph, with a context menu that turns each kind on and off. Assigning Session
 * rebuilds the graph's analysis definition. Processor and memory metrics are found by name. A disk
 * instance and a network instance are chosen by their highest per-minute peak. Each metric found
 * gets a trend in its own group. The four Show flags are kept apart from the trends, so they
 * survive session changes, and the SetShow methods push a flag into both the matching trend and
 * the matching checkable menu item. The menu items exist only after the graph raises
 * ContextMenuCreate, so every path that touches them checks for null first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;

using Janus.Windows.GridEX;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A specialized control for displaying a glimpse of a session's metric usage
    /// </summary>
    public class UISessionSummaryGraph : XtraUserControl
    {
        //These constants are the menu tags for the embedded context menu
        protected const string MenuViewDiskUsage = "ftnViewDiskUsage";
        protected const string MenuViewMemoryUsage = "ftnViewMemoryUsage";
        protected const string MenuViewNetworkUsage = "ftnViewNetworkUsage";
        protected const string MenuViewProcessorUsage = "ftnViewProcessorUsage";

        /// <summary>
        /// Session now shown; null means the graph is empty. It is replaced only through
        /// SetDisplaySession.
        /// </summary>
        private Session m_Session;
        /// <summary>
        /// Visibility choices held independently of whether a matching trend exists, so they carry
        /// over from one session to the next and are applied to each trend as SetDisplaySession
        /// builds it.
        /// </summary>
        private bool m_ShowDisk;
        private bool m_ShowMemory;
        private bool m_ShowNetwork;
        private bool m_ShowProcessor;
        /// <summary>
        /// Trends built for the current session. Each is reset to null at the start of
        /// SetDisplaySession and stays null when the session lacks that metric.
        /// </summary>
        private TrendAnalysisTrendDefinition m_DiskTrend;
        private TrendAnalysisTrendDefinition m_MemoryTrend;
        /// <summary>
        /// Inbound and outbound trends share the ShowNetwork flag and a single network group.
        /// </summary>
        private TrendAnalysisTrendDefinition m_NetworkInboundTrend;
        private TrendAnalysisTrendDefinition m_NetworkOutboundTrend;
        private TrendAnalysisTrendDefinition m_ProcessorTrend;
        /// <summary>
        /// Kept so the getter can return it; the setter also hands it to metricsGraph.
        /// </summary>
        private BarManager m_BarManager;
        /// <summary>
        /// Checkable context-menu items, null until metricsGraph raises ContextMenuCreate, which is
        /// why SetDisplaySession and every SetShow method null-check them.
        /// </summary>
        private BarButtonItem m_ViewDiskUsage;
        private BarButtonItem m_ViewMemoryUsage;
        private BarButtonItem m_ViewNetworkUsage;
        private BarButtonItem m_ViewProcessorUsage;
        /// <summary>
        /// The getter reads this field rather than the graph's own style, so the setter keeps both
        /// in step.
        /// </summary>
        private VisualStyle _visualStyle;

        private IContainer components;
        private UIMetricGraph metricsGraph;

        /// <summary>
        /// Default constructor
        /// </summary>
        public UISessionSummaryGraph()
        {
            // Creates metricsGraph and wires its context menu events; the SyncViewManager,
            // VisualStyle and BarManager properties dereference metricsGraph, so it must exist
            // before anything else runs.
            InitializeComponent();
            FormTools.ApplyOSFont(this);

            // The bool fields start false, so SetShowDisk(false) and SetShowNetwork(false) stop at
            // their no-change check while the memory and processor calls flip their flags to true,
            // matching the DefaultValue attributes. No trends or menu items exist yet, so only the
            // flags change here.
            SetShowDisk(false);
            SetShowMemory(true);
            SetShowNetwork(false);
            SetShowProcessor(true);
        }

        /// <summary>
        /// Whether to display disk metrics
        /// </summary>
        [Category("Metrics")]
        [DefaultValue(false)]
        [Description("Indicates whether a disk activity summary will be displayed.")]
        [Browsable(true)]
        public bool ShowDisk
        {
            get { return m_ShowDisk; }
            // Routed through SetShowDisk so the trend and the menu check state follow the new
            // value; the menu click handler comes back through this setter too.
            set { SetShowDisk(value); }
        }

        /// <summary>
        /// Whether to display the memory metrics
        /// </summary>
        [Category("Metrics")]
        [DefaultValue(true)]
        [Description("Indicates whether a memory usage summary will be displayed.")]
        [Browsable(true)]
        public bool ShowMemory
        {
            get { return m_ShowMemory; }
            set { SetShowMemory(value); }
        }

        /// <summary>
        /// Whether to display network metrics
        /// </summary>
        [Category("Metrics")]
        [DefaultValue(false)]
        [Description("Indicates whether a network activity summary will be displayed.")]
        [Browsable(true)]
        public bool ShowNetwork
        {
            get { return m_ShowNetwork; }
            set { SetShowNetwork(value); }
        }

        /// <summary>
        /// Whether to display processor metrics
        /// </summary>
        [Category("Metrics")]
        [DefaultValue(true)]
        [Description("Indicates whether a processor activity summary will be displayed.")]
        [Browsable(true)]
        public bool ShowProcessor
        {
            get { return m_ShowProcessor; }
            set { SetShowProcessor(value); }
        }

        /// <summary>
        /// The session to display
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Session Session
        {
            get { return m_Session; }
            // Every assignment except null over null rebuilds the graph, including assigning the
            // same session again.
            set { SetDisplaySession(value); }
        }

        /// <summary>
        /// The SyncViewManager to use when displaying multiple controls that are able to have synchronized views.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SyncViewManager SyncViewManager
        {
            // Not stored here; the value lives on metricsGraph and is read back from it.
            get { return metricsGraph.SyncViewManager; }
            set { metricsGraph.SyncViewManager = value; }
        }

        /// <summary>
        /// Control the visual style of this control's graph
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(VisualStyle.Default)]
        [Description("The baseline visual style for the control and all of its contained controls.")]
        [Browsable(true)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set
            {
                _visualStyle = value;
                // Forwarded so the embedded graph draws in the same style.
                metricsGraph.VisualStyle = _visualStyle;
            }
        }

        /// <summary>
        /// The bar manager to use for our context menus.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("The bar manager to use for context menus in the tree view")]
        public BarManager BarManager
        {
            get { return m_BarManager; }

            set
            {
                m_BarManager = value;
                // Forwarded so the graph builds its context menu, and so the items added in
                // metricsGraph_ContextMenuCreate, with this manager.
                metricsGraph.BarManager = value;
            }
        }

        /// <summary>
        /// Sets and displays a session, along with all of its supported metrics for visibility.
        /// </summary>
        private void SetDisplaySession(Session newSession)
        {
            // Only a null-to-null change is skipped; assigning the same non-null session again
            // still clears and rebuilds everything below.
            if ((newSession == null) && (m_Session == null))
            {
                return; //updating from null to same null has no effect
            }

            //start fresh with a new session
            m_Session = newSession;

            //clear existing metrics and trends
            m_DiskTrend = null;
            m_MemoryTrend = null;
            m_NetworkInboundTrend = null;
            m_NetworkOutboundTrend = null;
            m_ProcessorTrend = null;

            // The definition is reused rather than recreated, so the trends, groups and metrics of
            // the earlier session are cleared from it here.
            TrendAnalysisDefinition definition = metricsGraph.Analysis.Definition;
            definition.Groups.Clear();
            definition.Trends.Clear();
            definition.Metrics.Clear();

            // With a null session the definition is left empty and the menu items keep whatever
            // visibility the previous session gave them.
            if (m_Session != null)
            {
                // The finally block guarantees EndInit pairs with BeginInit even if a metric
                // lookup or calculation throws.
                try
                {
                    //hold off updates while we configure the analysis
                    metricsGraph.Analysis.BeginInit();

                    TrendAnalysisGraph graph = metricsGraph.Analysis.Definition.Graph;

                    graph.ShowTitle = false;
                    graph.ShowAxisTitle = false;

                    //We'll always display a processor usage graph if we have processor metrics.
                    IMetricDefinition processorMetric;
                    // Looked up by type, category and counter name; only the first metric of the
                    // definition is plotted.
                    if (m_Session.MetricDefinitions.TryGetValue("Process", "Process.Processor", "Total Processor Time",
                                                                out processorMetric))
                    {
                        // A definition with no metrics adds nothing, leaving m_ProcessorTrend
                        // null, which later hides the processor menu item.
                        if (processorMetric.Metrics.Count > 0)
                        {
                            IMetric processor = processorMetric.Metrics[0];
                            definition.Metrics.Add(processor);
                            m_ProcessorTrend = definition.Trends.Add(processor);
                            m_ProcessorTrend.Caption = "Processor Usage";
                            m_ProcessorTrend.Group = definition.Groups.Add("processor", "Processor Usage");
                            // Taking visibility from the flag means a kind the user hid stays
                            // hidden when a new session is shown.
                            m_ProcessorTrend.Visible = m_ShowProcessor;
                        }
                    }

                    //We'll always display a memory usage graph if we have memory metrics.
                    IMetricDefinition privateMemoryMetric;
                    if (m_Session.MetricDefinitions.TryGetValue("Process", "Process.Memory", "Private Memory Size",
                                                                out privateMemoryMetric))
                    {
                        if (privateMemoryMetric.Metrics.Count > 0)
                        {
                            // As with the processor, only the first metric of the memory
                            // definition is used.
                            IMetric privateMemory = privateMemoryMetric.Metrics[0];
                            definition.Metrics.Add(privateMemory);
                            m_MemoryTrend = definition.Trends.Add(privateMemory);
                            m_MemoryTrend.Caption = "Memory Usage";
                            m_MemoryTrend.Group = definition.Groups.Add("memory", "Memory Usage");
                            m_MemoryTrend.Visible = m_ShowMemory;
                        }
                    }

                    //For network and disk we have to pull those from Performance Counter metrics where the instance is a single aggregation point and we 
                    //take whichever we find with the highest peak.
                    PerfCounterMetric mainNetworkMetric = null;
                    // Typed as IMetric, while the network pick is a PerfCounterMetric because its
                    // InstanceName is needed later to find the matching byte counters.
                    IMetric mainDiskMetric = null;
                    foreach (MetricDefinition metricDefinition in m_Session.MetricDefinitions)
                    {
                        // These peak holders are reset for each metric definition, so the peak
                        // comparison runs only among instances of one definition; a later matching
                        // definition replaces the chosen metric with its first instance that has
                        // values.
                        IMetricValueCollection mainNetworkValues = null;
                        IMetricValueCollection mainDiskValues = null;

                        // Definitions that are not performance counters give null here and are
                        // skipped.
                        PerfCounterMetricDefinition perfDefinition = (metricDefinition as PerfCounterMetricDefinition);
                        if (perfDefinition != null)
                        {
                            // The bandwidth counter is used only to choose which interface
                            // instance to show; the plotted network trends come from that
                            // instance's byte counters further down.
                            if (perfDefinition.CategoryName == "Network Interface" && (perfDefinition.CounterName == "Current Bandwidth"))
                            {
                                foreach (PerfCounterMetric networkMetric in perfDefinition.Metrics)
                                {
                                    // Values are aggregated to one per minute, and the peak of
                                    // those minute values decides the winner. An instance with no
                                    // values can never be picked.
                                    IMetricValueCollection metricValues = networkMetric.CalculateValues(MetricSampleInterval.Minute, 1);
                                    if (metricValues.Count > 0)
                                    {
                                        // The first instance with values always wins; a later one
                                        // replaces it only if its peak is strictly higher. For
                                        // example, peaks of 10, 100 and 100 pick the second
                                        // instance, because a tie keeps the earlier one.
                                        if ((mainNetworkValues == null) || (metricValues.MaxValue > mainNetworkValues.MaxValue))
                                        {
                                            mainNetworkValues = metricValues;
                                            mainNetworkMetric = networkMetric;
                                        }
                                    }
                                }
                            }
                            else if (perfDefinition.CategoryName == "LogicalDisk" && perfDefinition.CounterName == "% Disk Time")
                            {
                                // The same peak rule picks the disk instance, but here the chosen
                                // % Disk Time metric is itself what gets plotted.
                                foreach (PerfCounterMetric diskMetric in perfDefinition.Metrics)
                                {
                                    IMetricValueCollection metricValues = diskMetric.CalculateValues(MetricSampleInterval.Minute, 1);
                                    if (metricValues.Count > 0)
                                    {
                                        if ((mainDiskValues == null) || (metricValues.MaxValue > mainDiskValues.MaxValue))
                                        {
                                            mainDiskMetric = diskMetric;
                                            mainDiskValues = metricValues;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //and we can always display the disk metric
                    if (mainDiskMetric != null)
                    {
                        definition.Metrics.Add(mainDiskMetric);
                        m_DiskTrend = definition.Trends.Add(mainDiskMetric);
                        m_DiskTrend.Caption = "Disk Usage for All Processes";
                        m_DiskTrend.Group = definition.Groups.Add("disk", "Disk Usage");
                        // The disk trend is built even when ShowDisk is false, so checking the
                        // menu item later can show it without a rebuild.
                        m_DiskTrend.Visible = m_ShowDisk;
                    }

                    if (mainNetworkMetric != null)
                    {
                        IMetric inboundNetworkMetric;
                        IMetricDefinition inboundNetworkDefinition;
                        // A missing byte-counter definition, or a missing instance within it,
                        // simply leaves that direction's trend null.
                        if (m_Session.MetricDefinitions.TryGetValue(PerfCounterMetricDefinition.PerfCounterMetricType, "Network Interface", "Bytes Received/sec", out inboundNetworkDefinition))
                        {
                            // Matching on the bandwidth winner's InstanceName keeps inbound and
                            // outbound on the same interface.
                            if (inboundNetworkDefinition.Metrics.TryGetValue(mainNetworkMetric.InstanceName, out inboundNetworkMetric))
                            {
                                m_NetworkInboundTrend = definition.Trends.Add(inboundNetworkMetric);
                                m_NetworkInboundTrend.Caption = "Network Inbound Usage for All Processes";
                                m_NetworkInboundTrend.Visible = m_ShowNetwork;
                            }
                        }

                        IMetric outboundNetworkMetric;
                        // The sent-bytes definition is received into the same
                        // inboundNetworkDefinition variable used for the received-bytes lookup.
                        if (m_Session.MetricDefinitions.TryGetValue(PerfCounterMetricDefinition.PerfCounterMetricType, "Network Interface", "Bytes Sent/sec", out inboundNetworkDefinition))
                        {
                            if (inboundNetworkDefinition.Metrics.TryGetValue(mainNetworkMetric.InstanceName, out outboundNetworkMetric))
                            {
                                m_NetworkOutboundTrend = definition.Trends.Add(outboundNetworkMetric);
                                m_NetworkOutboundTrend.Caption = "Network Outbound Usage for All Processes";
                                m_NetworkOutboundTrend.Visible = m_ShowNetwork;
                            }
                        }
                        
                        // The network group is created only when at least one direction was found,
                        // so an interface without byte counters adds no empty group.
                        if ((m_NetworkInboundTrend != null) || (m_NetworkOutboundTrend != null))
                        {
                            TrendGroupDefinition networkGroup = definition.Groups.Add("network", "Network Usage");
                            if (m_NetworkInboundTrend != null)
                            {
                                m_NetworkInboundTrend.Group = networkGroup;
                            }
                            if (m_NetworkOutboundTrend != null)
                            {
                                m_NetworkOutboundTrend.Group = networkGroup;
                            }
                        }
                    }
                    //update our menu to enabled or disabled as appropriate.
                    if (m_ViewDiskUsage != null)
                    {
                        // A kind missing from the session hides its menu item entirely (Never)
                        // rather than leaving a check that would toggle nothing.
                        m_ViewDiskUsage.Visibility = m_DiskTrend != null ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                    }

                    if (m_ViewMemoryUsage != null)
                    {
                        m_ViewMemoryUsage.Visibility = m_MemoryTrend != null ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                    }

                    if (m_ViewNetworkUsage != null)
                    {
                        // The network item stays visible if either direction was found.
                        m_ViewNetworkUsage.Visibility = ((m_NetworkInboundTrend != null) || (m_NetworkOutboundTrend != null)) ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                    }

                    if (m_ViewProcessorUsage != null)
                    {
                        m_ViewProcessorUsage.Visibility = m_ProcessorTrend != null ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                    }
                }
                finally
                {
                    //ok, now we've initialized it.
                    metricsGraph.Analysis.EndInit();
                }
            }
        }

        /// <summary>
        /// Sets whether or not to show the disk metric
        /// </summary>
        private void SetShowDisk(bool value)
        {
            // Skipping unchanged values lets the constructor and repeated property sets run
            // without touching menu items or trends.
            if (value == m_ShowDisk)
            {
                return; //no change.
            }

            m_ShowDisk = value;

            // Down is written only when it differs. After a click the item already shows the new
            // state, so only changes made in code reach the menu here.
            if ((m_ViewDiskUsage != null) && (m_ShowDisk != m_ViewDiskUsage.Down))
            {
                m_ViewDiskUsage.Down = m_ShowDisk;
            }

            // With no disk trend the flag is still recorded and is applied when the next session
            // builds one.
            if (m_DiskTrend != null)
            {
                m_DiskTrend.Visible = m_ShowDisk;
            }
        }

        /// <summary>
        /// Sets whether or not to show the memory metric
        /// </summary>
        private void SetShowMemory(bool value)
        {
            if (value == m_ShowMemory)
            {
                return; //no change.
            }

            m_ShowMemory = value;

            // Same rule as for disk: only changes made in code need to move the check mark.
            if ((m_ViewMemoryUsage != null) && (m_ShowMemory != m_ViewMemoryUsage.Down))
            {
                m_ViewMemoryUsage.Down = m_ShowMemory;
            }

            // A null trend means no session or no memory metric; the flag waits for the next
            // rebuild.
            if (m_MemoryTrend != null)
            {
                m_MemoryTrend.Visible = m_ShowMemory;
            }
        }

        /// <summary>
        /// Sets whether or not to show network metrics
        /// </summary>
        private void SetShowNetwork(bool value)
        {
            if (value == m_ShowNetwork)
            {
                return; //no change
            }

            m_ShowNetwork = value;

            if ((m_ViewNetworkUsage != null) && (m_ShowNetwork != m_ViewNetworkUsage.Down))
            {
                m_ViewNetworkUsage.Down = m_ShowNetwork;
            }

            // Both directions follow the one network flag, and either may be null on its own.
            if (m_NetworkInboundTrend != null)
            {
                m_NetworkInboundTrend.Visible = m_ShowNetwork;
            }

            if (m_NetworkOutboundTrend != null)
            {
                m_NetworkOutboundTrend.Visible = m_ShowNetwork;
            }
        }

        /// <summary>
        /// Sets whether or not to show processor metrics
        /// </summary>
        private void SetShowProcessor(bool value)
        {
            if (value == m_ShowProcessor)
            {
                return; //no change.
            }

            m_ShowProcessor = value;

            // Same rule as for disk: only changes made in code need to move the check mark.
            if ((m_ViewProcessorUsage != null) && (m_ShowProcessor != m_ViewProcessorUsage.Down))
            {
                m_ViewProcessorUsage.Down = m_ShowProcessor;
            }

            if (m_ProcessorTrend != null)
            {
                m_ProcessorTrend.Visible = m_ShowProcessor;
            }
        }

        /// <summary>
        /// Fires when the user clicks the "Disk" menu item on the context menu.
        /// </summary>
        private void m_ViewDiskUsage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            // The property copies the check-style item's Down state, and SetShowDisk then finds
            // Down already equal to the flag and only updates the trend.
            ShowDisk = m_ViewDiskUsage.Down;
        }

        /// <summary>
        /// Fires when the user clicks the "Memory" menu item on the context menu.
        /// </summary>
        private void m_ViewMemoryUsage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ShowMemory = m_ViewMemoryUsage.Down;
        }

        /// <summary>
        /// Fires when the user clicks the "Network" menu item on the context menu.
        /// </summary>
        private void m_ViewNetworkUsage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ShowNetwork = m_ViewNetworkUsage.Down;
        }

        /// <summary>
        /// Fires when the user clicks the "Processor" menu item on the context menu.
        /// </summary>
        private void m_ViewProcessorUsage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ShowProcessor = m_ViewProcessorUsage.Down;
        }

        /// <summary>
        /// Fires when the metrics graph wants us to create its embedded context menu
        /// </summary>
        private void metricsGraph_ContextMenuCreate(object sender, ContextMenuEventArgs e)
        {
            // Items are created only when the graph builds its menu. The result of AddCommand is
            // cast to BarButtonItem so it can be made a check button.
            m_ViewDiskUsage = (BarButtonItem)FormExtensions.AddCommand(e.ContextMenu, "Show Disk Usage", MenuViewDiskUsage, true, null).Item;
            m_ViewDiskUsage.ButtonStyle = BarButtonStyle.Check;
            // The initial check state comes from the flag, so choices made before the menu existed
            // are reflected; whether the item is visible is decided only in SetDisplaySession.
            m_ViewDiskUsage.Down = m_ShowDisk;
            // Each click routes back through the matching Show property, so trend and flag change
            // together.
            m_ViewDiskUsage.ItemClick += m_ViewDiskUsage_Click;

            m_ViewMemoryUsage = (BarButtonItem)FormExtensions.AddCommand(e.ContextMenu, "Show Memory Usage", MenuViewDiskUsage, false, null).Item;
            m_ViewMemoryUsage.ButtonStyle = BarButtonStyle.Check;
            // Memory starts checked by default, since its flag is set true in the constructor.
            m_ViewMemoryUsage.Down = m_ShowMemory;
            m_ViewMemoryUsage.ItemClick += m_ViewMemoryUsage_Click;

            m_ViewNetworkUsage = (BarButtonItem)FormExtensions.AddCommand(e.ContextMenu, "Show Network Usage", MenuViewDiskUsage, false, null).Item;
            m_ViewNetworkUsage.ButtonStyle = BarButtonStyle.Check;
            m_ViewNetworkUsage.Down = m_ShowNetwork;
            m_ViewNetworkUsage.ItemClick += m_ViewNetworkUsage_Click;

            m_ViewProcessorUsage = (BarButtonItem)FormExtensions.AddCommand(e.ContextMenu, "Show Processor Usage", MenuViewDiskUsage, false, null).Item;
            m_ViewProcessorUsage.ButtonStyle = BarButtonStyle.Check;
            // Processor starts checked by default, matching its flag from the constructor.
            m_ViewProcessorUsage.Down = m_ShowProcessor;
            m_ViewProcessorUsage.ItemClick += m_ViewProcessorUsage_Click;
        }

        /// <summary>
        /// Fires when the metrics graph wants us to enable/disable embedded context menu options.
        /// </summary>
        private void metricsGraph_ContextMenuDisplay(object sender, ContextMenuEventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is null unless the designer added container-owned components, hence the
            // check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the only child control, a full-size metric graph with no legend or vertical grid
        /// lines and its own empty-graph hint text, and hooks its two context menu events to this
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            this.metricsGraph = new UIMetricGraph();
            this.SuspendLayout();
            // 
            // metricsGraph
            // 
            this.metricsGraph.AllowDrop = true;
            this.metricsGraph.BackColor = SystemColors.ControlLightLight;
            this.metricsGraph.Dock = DockStyle.Fill;
            this.metricsGraph.EmptyGraphText = "No data available for selected metrics.  Right click to see metric options.";
            this.metricsGraph.Font = new Font("Segoe UI", 8.25F);
            this.metricsGraph.Location = new Point(0, 0);
            this.metricsGraph.Name = "metricsGraph";
            this.metricsGraph.ShowLegend = false;
            this.metricsGraph.ShowVerticalGridLines = false;
            this.metricsGraph.Size = new Size(505, 177);
            this.metricsGraph.SyncViewManager = null;
            this.metricsGraph.TabIndex = 0;
            this.metricsGraph.TrackTimeMarker = true;
            this.metricsGraph.VisualStyle = VisualStyle.Standard;
            this.metricsGraph.ContextMenuCreate += new EventHandler<ContextMenuEventArgs>(this.metricsGraph_ContextMenuCreate);
            this.metricsGraph.ContextMenuDisplay += new EventHandler<ContextMenuEventArgs>(this.metricsGraph_ContextMenuDisplay);
            // 
            // UISessionSummaryGraph
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.metricsGraph);
            this.Name = "UISessionSummaryGraph";
            this.Size = new Size(505, 177);
            this.ResumeLayout(false);
        }
    }
}
