using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Garvatec.Data;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;
using IContainer=System.ComponentModel.IContainer;

namespace Garvatec.Monitor.Windows.UI
{
/// <summary>
/// A control for displaying a summary of log data (sessions).
/// </summary>
public class UISummaryViewContainer : DevExpress.XtraEditors.XtraUserControl, IUISummaryView
{
  /// <summary>
  /// Fires when the summary view changes its presentation mode.
  /// </summary>
  public event EventHandler ModeChanged;
  
  /// <summary>
  /// Fires when the view's caption has changed.  The receiver can
  /// access the new caption by examining <see cref="Caption"/>.
  /// </summary>
  public event EventHandler CaptionChanged;

  /// <summary>
  /// Fires whenever the summary data's selection has changed.
  /// </summary>
  /// <remarks>
  /// If possible, it is preferable to let views selectively refresh data as specified by their <see cref="SelectedItemsFilter">filter</see>.
  /// </remarks>
  public event EventHandler SelectionChanged;

  /// <summary>
  /// Fires when the user is allowed to change which view is displayed.
  /// </summary>
  public event EventHandler SelectView;

  private readonly System.Collections.Generic.Dictionary<SummaryViewMode, UISummaryViewBase> m_SummaryViews = new System.Collections.Generic.Dictionary<SummaryViewMode, UISummaryViewBase>();
  private UISummaryViewBase m_CurrentView; //our current summary view
  private SessionSummaryViewExtension m_SelectedAddInView;
  private SummaryViewSize m_ViewSize; //the current view size
  private Janus.Windows.GridEX.VisualStyle m_VisualStyle; //the current GridEX visual style
  private IPersistentRepository m_Repository; // this is the repository we pass to the summary views so they can load their data
  private SessionSummaryCollection m_Sessions; //the most recently set of summarized sessions
  private int m_SmallViewHeight; //the height in small mode
  private int m_RegularViewHeight; //the height in regular mode
  private int m_ChildSmallViewHeight; //the height in small mode
  private int m_ChildRegularViewHeight; //the height in regular mode
  private ContextMenuSessionSummaryViewManager m_ContextMenuViewManager; //the manager for add-ins to this session view to add context menu entries
  private RepositoryAddInManager m_RepositoryAddInManager; //the add-in managemer in effect
  private BarManager m_BarManager; // if assigned, how we add context menus
  private PopupMenu m_ContextMenu; // our context menu, if we have one (sharing bar manager as the source)
  private BarButtonItem m_BarButtonSeverityByApplication;
  private BarButtonItem m_BarButtonSessionsByApplication;
  private BarButtonItem m_BarButtonSessionsByDuration;
  private BarButtonItem m_BarButtonSessionsByOS;
  private BarButtonItem m_BarButtonSessionsByTimeframe;

  private IContainer components;
  protected System.Windows.Forms.Panel summaryViewPanel;
  private System.Windows.Forms.ToolTip ToolTipGenerator;
  private System.Windows.Forms.Panel titlePanel;
  private System.Windows.Forms.LinkLabel lblSessionSummary;
  protected DevExpress.XtraEditors.SimpleButton btnChangeView;
  private System.Windows.Forms.ImageList contextMenuIcons;
  private System.Windows.Forms.TableLayoutPanel mainTableLayout;

  /// <summary>
  /// Initializes a new instance of the <see cref="UISummaryViewContainer"/> class.
  /// </summary>
  public UISummaryViewContainer()
  {
    InitializeComponent();

    // Overrides the designer text, and matches the DefaultValue declared on Caption.
    lblSessionSummary.Text = "Sessions Summary";
    m_ViewSize = SummaryViewSize.Regular;
    m_VisualStyle = default(Janus.Windows.GridEX.VisualStyle); //Default
  }

  /// <summary>
  /// Initializes the control with the specified repository.
  /// </summary>
  /// <param name="repository">The repository.</param>
  /// <param name="repositoryAddInManager">The repository add-in manager.</param>
  /// <param name="contextMenuManager">The context menu manager.</param>
  /// <param name="fixedSlot">If true the timeframe view is offered in the context menu</param>
  public void Initialize(IPersistentRepository repository, RepositoryAddInManager repositoryAddInManager, ContextMenuSessionSummaryViewManager contextMenuManager, bool fixedSlot)
  {
    m_Repository = repository;
    m_RepositoryAddInManager = repositoryAddInManager;
    m_ContextMenuViewManager = contextMenuManager;

    InitializeContextMenu();
    // The timeframe entry stays in the menu but is shown only when fixedSlot is true.
    BarItemVisibility visibleFlag = fixedSlot ? BarItemVisibility.Always : BarItemVisibility.Never;
    if (m_BarButtonSessionsByTimeframe != null)
      m_BarButtonSessionsByTimeframe.Visibility = visibleFlag;
  }
  /// <summary>
  /// The text to display as a caption for the summary view.
  /// </summary>
  [Description("The text to display as a caption for the summary view")]
  [DefaultValue("Sessions Summary")]
  [Browsable(true)]
  [Category("General")]
  public string Caption
  {
    get
    {
      return lblSessionSummary.Text;
    }
    set
    {
      SetCaption(value);
    }
  }

  /// <summary>
  /// The predefined size for the summary view
  /// </summary>
  [DefaultValue(SummaryViewSize.Regular)]
  [Browsable(true)]
  [Category("General")]
  [Description("Specifies the size of the summary view from our two standard sizes")]
  public SummaryViewSize ViewSize
  {
    get
    {
      return m_ViewSize;
    }
    set
    {
      if (m_ViewSize == value)
        return;

      m_ViewSize = value;
      OnViewSizeChanged();
    }
  }

  /// <summary>
  /// The small child contained view height.  Similar to regular child viewheight but based on the parent's SmallViewHeight rather than RegularViewHeight.
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public int ChildSmallViewHeight
  {
    get
    {
      return m_ChildSmallViewHeight;
    }
    private set
    {
      if (m_ChildSmallViewHeight != value)
      {
        m_ChildSmallViewHeight = value;
        OnViewSizeChanged();
      }
    }
  }

  /// <summary>
  /// The regular child view height.  Similar to small child view height but based on the parent's RegularViewHeight rather than SmallViewHeight.
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public int ChildRegularViewHeight
  {
    get
    {
      return m_ChildRegularViewHeight;
    }
    private set
    {
      if (m_ChildRegularViewHeight != value)
      {
        m_ChildRegularViewHeight = value;
        OnViewSizeChanged();
      }
    }
  }

  /// <summary>
  /// Gets or sets the desired small view height
  /// </summary>
  /// <value>The height of the small view.</value>
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public int SmallViewHeight
  {
    get
    {
      return m_SmallViewHeight;
    }
    set
    {
      m_SmallViewHeight = value;

      //and time to generate the view
      int buffer = Height - summaryViewPanel.Height;
      // buffer is the part of this control not taken up by the view panel (the title row and any
      // margins). For example, a 142 pixel control with a 113 pixel panel gives buffer 29, so
      // SmallViewHeight 100 leaves the child 71. The result can be zero or negative, and
      // OnViewSizeChanged skips pushing it when ChildRegularViewHeight is not positive.
      ChildSmallViewHeight = m_SmallViewHeight - buffer;
    }
  }

  /// <summary>
  /// Gets or sets the regular view height
  /// </summary>
  /// <value>The height of the regular view.</value>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public int RegularViewHeight
  {
    get
    {
      return m_RegularViewHeight;
    }
    set
    {
      m_RegularViewHeight = value;

      //and time to generate the view
      int buffer = Height - summaryViewPanel.Height;
      // Same calculation as SmallViewHeight. The child height changes only when the outer height
      // changes, and the buffer is measured from the current layout at the moment of assignment.
      ChildRegularViewHeight = m_RegularViewHeight - buffer;
    }
  }

  /// <summary>
  /// The current repository in use by your applications logs.
  /// </summary>
  public IPersistentRepository Repository
  {
    get
    {
      return m_Repository;
    }
  }

  /// <summary>
  /// The collection of session summaries that we are the summary display for.  Null means we aren't currently
  /// showing anything.
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public ISessionSummaryCollection SessionSummaries
  {
    get
    {
      return m_Sessions;
    }
    set
    {
      // Assigning the same instance again does not push the collection to the view.
      if (ReferenceEquals(value, m_Sessions))
        return; //nothing to do here - same collection as before.

      // Requires the concrete SessionSummaryCollection type. Any other ISessionSummaryCollection
      // implementation throws InvalidCastException here. Null is allowed and means nothing is
      // shown.
      m_Sessions = (SessionSummaryCollection)value;
      OnSessionSummariesChanged();
    }
  }

  /// <summary>
  /// A delegate that can be used to filter the SessionSummaries collection to identify the selected items (without
  /// actually impacting or modifying the collection).
  /// </summary>
  /// <remarks>
  /// The filter <b>MUST NOT</b> modify the collection.
  /// </remarks>
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Predicate<ISessionSummary> SelectedItemsFilter
  {
    get
    {
      return OnSelectedItemsFilterGet();
    }
  }

  /// <summary>
  /// A label speaking to the summary sessions that the control is summarizing - should generally say "selected sessions" for
  /// a normal summary session, or can be more specific for a more filtered view.  
  /// This is intended for display purposes only, is purely informational and can scale from null (unknown) to multi-line text,
  /// and could be text, HTML, etc.
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public string SummarySessionsLabel
  {
    get
    {
      return OnSummarySessionsLabelGet();
    }
  }

  /// <summary>
  /// The visual style to use with the GridEX and Graphs
  /// </summary>
  [DefaultValue(default(Janus.Windows.GridEX.VisualStyle))]
  [Description("Specifies the visual style to use for the grid")]
  [Browsable(true)]
  [Category("General")]
  public Janus.Windows.GridEX.VisualStyle VisualStyle
  {
    get
    {
      return m_VisualStyle;
    }
    set
    {
      if (m_VisualStyle == value)
        return;

      m_VisualStyle = value;
      OnVisualStyleChanged();
    }
  }

  /// <summary>
  /// Activates/sets focus to the view.
  /// </summary>
  public void ActivateView()
  {
    ActionActivateView();
  }

  /// <summary>
  /// Disables/removes focus to the view.
  /// </summary>
  public void DeactivateView()
  {
    ActionDeactivateView();
  }

  /// <summary>
  /// Change the mode of the summary view
  /// </summary>
  public SummaryViewMode Mode
  {
    get
    {
      // With no view loaded yet, SeverityByApplication is reported.
      if (m_CurrentView == null)
        return SummaryViewMode.SeverityByApplication;

      return m_CurrentView.Mode;
    }
    set
    {
      // SetActiveView runs when no view exists yet, even if the requested mode equals the default
      // reported by the getter.
      if (m_CurrentView != null && m_CurrentView.Mode == value)
        return;

      SetActiveView(value);
    }
  }

  /// <summary>
  /// The summary view add-in to use when <see cref="Mode"/> is set to <see cref="SummaryViewMode.AddInView"/>. 
  /// </summary>
  public SessionSummaryViewExtension AddInView
  {
    get
    {
      // Returns null unless the add-in view is the current view, even when an add-in has already
      // been stored.
      if (m_CurrentView == null || m_CurrentView.Mode != SummaryViewMode.AddInView)
        return null;

      return m_SelectedAddInView;
    }
    set
    {
      m_SelectedAddInView = value;

      //Duh, if no change, the value is already correct - but why run into problems.
      if (m_SelectedAddInView != null && m_CurrentView != null && m_CurrentView.Mode == SummaryViewMode.AddInView)
        SetActiveView(SummaryViewMode.AddInView);
    }
  }

  /// <summary>
  /// An optional menu bar for the control - if specified, we add context menus to it.
  /// </summary>
  [Description("The bar manager to use for context menus in the tree view")]
  [Browsable(true)]
  [DefaultValue(null)]
  public BarManager BarManager
  {
    get { return m_BarManager; }
    set { m_BarManager = value; }
  }

  /// <summary>
  /// The add-in manager the application is currently running with.
  /// </summary>
  public RepositoryAddInManager RepositoryAddInManager
  {
    get
    {
      return m_RepositoryAddInManager;
    }
  }

  #region protected methods

  /// <summary>
  /// Called when the summary view is activated.
  /// </summary>
  protected virtual void OnActivateView()
  {
    if (m_CurrentView != null)
      m_CurrentView.ActivateView();
  }

  /// <summary>
  /// Called when the view size changes
  /// </summary>
  protected virtual void OnViewSizeChanged()
  {
    // Each value is copied only when it differs, to avoid triggering a relayout in the child.
    // Nothing happens until a view has been activated; SetActiveView copies the same values when a
    // view first becomes current.
    if (m_CurrentView != null)
    {
      if (m_CurrentView.RegularViewHeight != ChildRegularViewHeight && ChildRegularViewHeight > 0)
        m_CurrentView.RegularViewHeight = ChildRegularViewHeight;

      if (m_CurrentView.SmallViewHeight != ChildSmallViewHeight && ChildRegularViewHeight > 0)
        m_CurrentView.SmallViewHeight = ChildSmallViewHeight;

      if (m_CurrentView.ViewSize != ViewSize)
        m_CurrentView.ViewSize = ViewSize;
    }
  }

  protected virtual void OnSessionSummariesChanged()
  {
    if (m_CurrentView != null)
      m_CurrentView.SessionSummaries = SessionSummaries;
  }

  /// <summary>
  /// Called when the selected items have changed.
  /// </summary>
  protected virtual void OnSelectionChanged(EventArgs e)
  {
    EventHandler handler = SelectionChanged;
    if (handler != null)
      handler(this, e);
  }

  /// <summary>
  /// Called to get the selected items filter.
  /// </summary>
  protected virtual Predicate<ISessionSummary> OnSelectedItemsFilterGet()
  {
    if (m_CurrentView != null)
      return m_CurrentView.SelectedItemsFilter;

    return null;
  }

  /// <summary>
  /// Called to get the text that describes selected sessions.
  /// </summary>
  protected virtual string OnSummarySessionsLabelGet()
  {
    if (m_CurrentView != null)
      return m_CurrentView.SummarySessionsLabel;

    return null;
  }

  /// <summary>
  /// Called when the grid style has been changed
  /// </summary>
  protected virtual void OnVisualStyleChanged()
  {
    if (m_CurrentView != null)
      m_CurrentView.VisualStyle = VisualStyle;
  }

  /// <summary>
  /// Called when the Text property is changed in some manner that requires additional processing
  /// </summary>
  /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
  protected override void OnTextChanged(EventArgs e)
  {
    base.OnTextChanged(e);
    // Setting Text on the control overwrites the label directly, bypassing SetCaption, so
    // CaptionChanged is not raised.
    lblSessionSummary.Text = Text;
  }

  /// <summary>
  /// Called when the event handler should show a selection control
  /// </summary>
  protected virtual void OnSelectView()
  {
    EventHandler handler = SelectView;
    if (handler != null)
      handler(this, new EventArgs());
  }

  /// <summary>
  /// Called when the caption has changed.
  /// </summary>
  protected virtual void OnCaptionChanged()
  {
    EventHandler handler = CaptionChanged;
    if (handler != null)
      handler(this, new EventArgs());
  }

  /// <summary>
  /// Called when the events handler's display mode changes.
  /// </summary>
  protected virtual void OnModeChanged()
  {
    EventHandler handler = ModeChanged;
    if (handler != null)
      handler(this, new EventArgs());
  }

  /// <summary>
  /// Assumes a current view exists. It is called only from SetActiveView and from the current
  /// view's SizeChanged handler.
  /// </summary>
  protected void SetContentSize() // Sets this views min and max sizes to be the same as our child control
  {
    int minWidth, minHeight;
    // Our min size is the sum of the height and width of our title, our child, and our padding
    minWidth = summaryViewPanel.Padding.Left + m_CurrentView.MinimumSize.Width + summaryViewPanel.Padding.Right;
    // Heights include summaryViewPanel.Top, which is the title row above the panel. Widths add
    // only the panel padding.
    minHeight = summaryViewPanel.Top + summaryViewPanel.Padding.Top + m_CurrentView.MinimumSize.Height + summaryViewPanel.Padding.Bottom;
    MinimumSize = new System.Drawing.Size(minWidth, minHeight);

    //Our max height and width is similar to our minimums, except maximum computation
    int maxWidth, maxHeight;
    maxWidth = summaryViewPanel.Padding.Left + m_CurrentView.MaximumSize.Width + summaryViewPanel.Padding.Right;
    maxHeight = summaryViewPanel.Top + summaryViewPanel.Padding.Top + m_CurrentView.MaximumSize.Height + summaryViewPanel.Padding.Bottom;
    MaximumSize = new System.Drawing.Size(maxWidth, maxHeight);
  }

  #endregion

#region internal methods

  /// <summary>
  /// Called to activate the appearance of indicating the selected summary view.
  /// </summary>
  private void ActionActivateView()
  {
    if (!lblSessionSummary.Font.Bold)
      lblSessionSummary.Font = new System.Drawing.Font(lblSessionSummary.Font, System.Drawing.FontStyle.Bold);
  }

  /// <summary>
  /// Called to remove the appearance of indicating the selected summary view.
  /// </summary>
  private void ActionDeactivateView()
  {
    if (lblSessionSummary.Font.Bold)
      lblSessionSummary.Font = new System.Drawing.Font(lblSessionSummary.Font, System.Drawing.FontStyle.Regular);
  }

  /// <summary>
  /// Sets the active view of the session summary container.
  /// </summary>
  /// <param name="newMode">The new mode.</param>
  private void SetActiveView(SummaryViewMode newMode)
  {
    if (m_CurrentView != null)
    {
      m_CurrentView.SizeChanged -= CurrentView_SizeChanged;
      m_CurrentView.SelectionChanged -= CurrentView_SelectionChanged;
      m_CurrentView.SelectView -= CurrentView_SelectView;
      m_CurrentView.CaptionChanged -= CurrentView_CaptionChanged;

      m_CurrentView.DeactivateView();
      m_CurrentView.Visible = false;
    }

    //If it's not loaded, load it now - we lazy load to optimize the VFX load time.
    UISummaryViewBase newView;
    if (!m_SummaryViews.TryGetValue(newMode, out newView))
    {
      LoadView(newMode);
      // LoadView either adds the view or throws for an unknown mode, so this second lookup guards
      // against a view that was not registered.
      if (!m_SummaryViews.TryGetValue(newMode, out newView))
      {
        throw new ArgumentOutOfRangeException("newMode", "Unable to load the view.");
      }
    }

    //Make the view active and get to work
    m_CurrentView = newView;

    // Special activation of the summary view, will pass in the selected addin so it knows to draw content
    if (newMode == SummaryViewMode.AddInView)
    {
      UISessionsSummaryAddIn activeView = newView as UISessionsSummaryAddIn;

      if (activeView != null)
      {
        activeView.AddIn = m_SelectedAddInView;
        activeView.SessionSummaries = m_Sessions;
      }
    }

    SyncMenu(newMode);

    // Handlers are attached only to the current view and are removed above when it is swapped out.
    // Hidden cached views therefore never raise events through this container.
    m_CurrentView.SizeChanged += CurrentView_SizeChanged;
    m_CurrentView.SelectionChanged += CurrentView_SelectionChanged;
    m_CurrentView.SelectView += CurrentView_SelectView;
    m_CurrentView.CaptionChanged += CurrentView_CaptionChanged;

    //Now update its sizing
    if (m_CurrentView.RegularViewHeight != ChildRegularViewHeight)
      m_CurrentView.RegularViewHeight = ChildRegularViewHeight;
    
    if (m_CurrentView.SmallViewHeight != ChildSmallViewHeight)
      m_CurrentView.SmallViewHeight = ChildSmallViewHeight;

    if (m_CurrentView.ViewSize != ViewSize)
      m_CurrentView.ViewSize = ViewSize;

    if (m_CurrentView.VisualStyle != VisualStyle)
      m_CurrentView.VisualStyle = VisualStyle;

    // This has to run after the heights and size mode are passed down, because it reads the
    // child's MinimumSize and MaximumSize.
    SetContentSize(); // adjust our sizes to the new inner view

    //Now show the active view
    m_CurrentView.ActivateView();

    //assign it it's data
    if (!ReferenceEquals(m_CurrentView.SessionSummaries, m_Sessions))
      m_CurrentView.SessionSummaries = m_Sessions;
  
    //and display it
    m_CurrentView.Visible = true;

    OnModeChanged();
    // Caption set to the inner view's caption. This runs through SetCaption, which trims the text
    // and raises CaptionChanged on every switch.
    Caption = m_CurrentView.Caption; // update our caption to the inner views
  }

  /// <summary>
  /// Makes the item for newMode the only pressed button in the menu. The loop below clears Down on
  /// every other button, including add-in items.
  /// </summary>
  private void SyncMenu(SummaryViewMode newMode)
  {
    //Cause the menu item to be updated to reflect the change.
    BarButtonItem activeItem = null;

    switch (newMode)
    {
      case SummaryViewMode.SeverityByApplication:
        activeItem = m_BarButtonSeverityByApplication;
        break;
      case SummaryViewMode.SessionsByApplication:
        activeItem = m_BarButtonSessionsByApplication;
        break;
      case SummaryViewMode.SessionsByDuration:
        activeItem = m_BarButtonSessionsByDuration;
        break;
      case SummaryViewMode.SessionsByOS:
        activeItem = m_BarButtonSessionsByOS;
        break;
      case SummaryViewMode.SessionsByTimeframe:
        activeItem = m_BarButtonSessionsByTimeframe;
        break;
      case SummaryViewMode.AddInView:
        // Add-in menu items are matched by reference on their Tag, which holds the extension
        // itself. Built-in items carry a SummaryViewMode in their Tag, so they never match here.
        if (m_SelectedAddInView != null)//and can only do this with a specified add-in
        {
          foreach (BarItemLink link in InternalContextMenu.ItemLinks)
          {
            BarButtonItem item = link.Item as BarButtonItem;

            if (item != null)
            {
              if (ReferenceEquals(item.Tag, m_SelectedAddInView))
              {
                activeItem = item;
                break;
              }
            }
          }
        }
        break;
      default:
        throw new ArgumentOutOfRangeException("newMode");
    }

    // With no matching item, for example an add-in mode with no add-in selected, the menu's
    // pressed state is left exactly as it was.
    if (activeItem == null)
      return; // couldn't find it

    if (!activeItem.Down)
      activeItem.Down = true;

    foreach (BarItemLink link in InternalContextMenu.ItemLinks)
    {
      BarButtonItem item = link.Item as BarButtonItem;

      if (item != null && !ReferenceEquals(activeItem, item) && item.Down)
      {
          item.Down = false;
      }
    }
  }

  /// <summary>
  /// Called internally when the caption changes
  /// </summary>
  /// <param name="value"></param>
  private void SetCaption(string value)
  {
    // Null and empty become an empty string. Other text is trimmed, so the Caption getter can
    // return something different from what was assigned.
    lblSessionSummary.Text = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
    
    //And inform anyone interested.
    OnCaptionChanged();
  }

  private void LoadView(SummaryViewMode viewMode)
  {
    UISummaryViewBase newView;

    switch (viewMode)
    {
      case SummaryViewMode.SeverityByApplication:
      case SummaryViewMode.SessionsByApplication:
      case SummaryViewMode.SessionsByDuration:
      case SummaryViewMode.SessionsByOS:
        newView = new UISessionsChart();
        newView.Mode = viewMode;
        break;
      case SummaryViewMode.SessionsByTimeframe:
        newView = new UISessionsSummary();
        break;
      case SummaryViewMode.AddInView:
        newView = new UISessionsSummaryAddIn(m_RepositoryAddInManager);
        break;
      default:
        throw new ArgumentOutOfRangeException("viewMode");
    }

    // The view is cached before Initialize. If Initialize throws, the mode stays registered with a
    // partly set up view.
    m_SummaryViews.Add(viewMode, newView);

    //now make sure its initialized
    newView.Initialize(Repository, BarManager);
    summaryViewPanel.Controls.Add(newView);
    newView.Location = new System.Drawing.Point(0, 0);
    newView.Dock = DockStyle.Fill;
    // Loaded views start hidden. SetActiveView makes one visible only after it is fully
    // configured.
    newView.Visible = false;
  }

  /// <summary>
  /// Built on first access and cached for the life of the control. Reading it before a BarManager
  /// has been assigned throws. The Tag passed to each AddCommand is the SummaryViewMode, which
  /// OnStandardContextMenuClick casts back.
  /// </summary>
  private PopupMenu InternalContextMenu
  {
    get
    {
      if (BarManager == null)
        throw new InvalidOperationException("No Bar Manager has been configured for the current control");

      if (m_ContextMenu == null)
      {
        m_ContextMenu = new PopupMenu(BarManager);

        m_BarButtonSessionsByApplication = m_ContextMenu.AddCommand("Sessions By Application", "barButtonSessionsByApplication", false, SummaryViewMode.SessionsByApplication).Item as BarButtonItem;
        // Indexes into contextMenuIcons follow the key names set in InitializeComponent: 1 is
        // "chart" and 2 is "grid".
        m_BarButtonSessionsByApplication.Glyph = contextMenuIcons.Images[1];
        m_BarButtonSessionsByApplication.ItemClick += OnStandardContextMenuClick;

        m_BarButtonSessionsByDuration = m_ContextMenu.AddCommand("Sessions By Duration", "barButtonSessionsByDuration", false, SummaryViewMode.SessionsByDuration).Item as BarButtonItem;
        m_BarButtonSessionsByDuration.Glyph = contextMenuIcons.Images[2];
        m_BarButtonSessionsByDuration.ItemClick += OnStandardContextMenuClick;

        m_BarButtonSessionsByTimeframe = m_ContextMenu.AddCommand("Sessions By Timeframe", "barButtonSessionsByTimeframe", false, SummaryViewMode.SessionsByTimeframe).Item as BarButtonItem;
        m_BarButtonSessionsByTimeframe.Glyph = contextMenuIcons.Images[2];
        m_BarButtonSessionsByTimeframe.ItemClick += OnStandardContextMenuClick;

        m_BarButtonSeverityByApplication = m_ContextMenu.AddCommand("Severity By Application", "barButtonSeverityByApplication", false, SummaryViewMode.SeverityByApplication).Item as BarButtonItem;
        m_BarButtonSeverityByApplication.Glyph = contextMenuIcons.Images[1];
        m_BarButtonSeverityByApplication.ItemClick += OnStandardContextMenuClick;

        m_BarButtonSessionsByOS = m_ContextMenu.AddCommand("Sessions By Operating System", "barButtonSessionsByOS", false, SummaryViewMode.SessionsByOS).Item as BarButtonItem;
        m_BarButtonSessionsByOS.Glyph = contextMenuIcons.Images[1];
        m_BarButtonSessionsByOS.ItemClick += OnStandardContextMenuClick;
      }
      
      return m_ContextMenu;
    }
  }

  private void InitializeContextMenu()
  {
    try
    {
      // Reading the property builds the built-in menu items, so the timeframe button exists by the
      // time Initialize changes its visibility.
      PopupMenu contextMenu = InternalContextMenu;

      // Add-ins add their own items to the same popup, and each one's Tag refers to its extension
      // so OnExtensionContextMenuClick and SyncMenu can identify it.
      if (m_ContextMenuViewManager.HaveViews)
      {
        m_ContextMenuViewManager.ContextMenuConfigure(new ContextMenuEventArgs(contextMenu), OnExtensionContextMenuClick);
      }
    }
    catch
    {
      //No exception processing during initialize - if something bad happens, abort and move on with life.
    }
  }

  #endregion

#region events

  /// <summary>
  /// Called when a context menu entry from an add-in is clicked.
  /// </summary>
  private void OnExtensionContextMenuClick(object sender, ItemClickEventArgs e)
  {
    SessionSummaryViewExtension selectedView = e.Item.Tag as SessionSummaryViewExtension;
      
    if (selectedView != null)
    {
      // AddInView must be set before Mode. If the add-in view is already current, setting Mode
      // afterwards does nothing, and the new add-in is applied by the AddInView setter instead.
      AddInView = selectedView;
      Mode = SummaryViewMode.AddInView;
    }
  }

  /// <summary>
  /// Called when an inbuilt context menu handler is clicked.
  /// </summary>
  private void OnStandardContextMenuClick(object sender, ItemClickEventArgs e)
  {
    SummaryViewMode selectedMode = (SummaryViewMode)e.Item.Tag;
    
    // Now select the new one
    Mode = selectedMode;
  }


  private void lblSessionSummary_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
  {
    OnSelectView(); //Duh, easy!
  }

  private void btnChangeView_Click(object sender, EventArgs e)
  {
    // The popup opens just below the button's bottom-left corner, converted to screen coordinates.
    System.Drawing.Point position = new System.Drawing.Point(btnChangeView.Left, btnChangeView.Top + btnChangeView.Height);
    InternalContextMenu.ShowPopup(PointToScreen(position));
  }

  private void CurrentView_CaptionChanged(object sender, EventArgs e)
  {
    // Events from a view that is no longer current are ignored.
    if (ReferenceEquals(sender, m_CurrentView))
      Caption = m_CurrentView.Caption;
  }

  private void CurrentView_SelectView(object sender, EventArgs e)
  {
    OnSelectView();
  }

  private void CurrentView_SelectionChanged(object sender, EventArgs e)
  {
    OnSelectionChanged(e);
  }

  private void CurrentView_SizeChanged(object sender, EventArgs e)
  {
    if (ReferenceEquals(sender, m_CurrentView))
      SetContentSize(); //Need to recompute our size - our child may have changed.
  }

  #endregion

  #region Disposal

  /// <summary> 
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && (components != null))
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  #endregion

  #region Component Designer generated code

  /// <summary>
  /// Creates the container on demand, in case components was never set.
  /// </summary>
  private IContainer InternalComponents
  {
    get
    {
      if (components == null)
      {
        components = new System.ComponentModel.Container();
      }
      return components;
    }
  }

  /// <summary> 
  /// Required method for Designer support - do not modify 
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISummaryViewContainer));
      this.summaryViewPanel = new System.Windows.Forms.Panel();
      this.ToolTipGenerator = new System.Windows.Forms.ToolTip(this.components);
      this.btnChangeView = new DevExpress.XtraEditors.SimpleButton();
      this.titlePanel = new System.Windows.Forms.Panel();
      this.lblSessionSummary = new System.Windows.Forms.LinkLabel();
      this.contextMenuIcons = new System.Windows.Forms.ImageList(this.components);
      this.mainTableLayout = new System.Windows.Forms.TableLayoutPanel();
      this.titlePanel.SuspendLayout();
      this.mainTableLayout.SuspendLayout();
      this.SuspendLayout();
      // 
      // summaryViewPanel
      // 
      this.summaryViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.summaryViewPanel.Location = new System.Drawing.Point(0, 29);
      this.summaryViewPanel.Margin = new System.Windows.Forms.Padding(0);
      this.summaryViewPanel.Name = "summaryViewPanel";
      this.summaryViewPanel.Size = new System.Drawing.Size(294, 113);
      this.summaryViewPanel.TabIndex = 25;
      // 
      // btnChangeView
      // 
      this.btnChangeView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnChangeView.Location = new System.Drawing.Point(267, 2);
      this.btnChangeView.Margin = new System.Windows.Forms.Padding(0);
      this.btnChangeView.Name = "btnChangeView";
      this.btnChangeView.Size = new System.Drawing.Size(21, 19);
      this.btnChangeView.TabIndex = 23;
      this.btnChangeView.Text = "...";
      this.ToolTipGenerator.SetToolTip(this.btnChangeView, "Select summary view");
      this.btnChangeView.Click += new System.EventHandler(this.btnChangeView_Click);
      // 
      // titlePanel
      // 
      this.titlePanel.Controls.Add(this.btnChangeView);
      this.titlePanel.Controls.Add(this.lblSessionSummary);
      this.titlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.titlePanel.Location = new System.Drawing.Point(3, 3);
      this.titlePanel.Name = "titlePanel";
      this.titlePanel.Size = new System.Drawing.Size(288, 23);
      this.titlePanel.TabIndex = 26;
      // 
      // lblSessionSummary
      // 
      this.lblSessionSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblSessionSummary.AutoEllipsis = true;
      this.lblSessionSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblSessionSummary.ForeColor = System.Drawing.Color.SteelBlue;
      this.lblSessionSummary.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.lblSessionSummary.LinkColor = System.Drawing.Color.SteelBlue;
      this.lblSessionSummary.Location = new System.Drawing.Point(3, 0);
      this.lblSessionSummary.Margin = new System.Windows.Forms.Padding(0);
      this.lblSessionSummary.Name = "lblSessionSummary";
      this.lblSessionSummary.Size = new System.Drawing.Size(282, 22);
      this.lblSessionSummary.TabIndex = 22;
      this.lblSessionSummary.TabStop = true;
      this.lblSessionSummary.Text = "Session Summary";
      this.lblSessionSummary.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.lblSessionSummary.VisitedLinkColor = System.Drawing.Color.SteelBlue;
      this.lblSessionSummary.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblSessionSummary_LinkClicked);
      // 
      // contextMenuIcons
      // 
      this.contextMenuIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("contextMenuIcons.ImageStream")));
      this.contextMenuIcons.TransparentColor = System.Drawing.Color.Magenta;
      this.contextMenuIcons.Images.SetKeyName(0, "calendar");
      this.contextMenuIcons.Images.SetKeyName(1, "chart");
      this.contextMenuIcons.Images.SetKeyName(2, "grid");
      // 
      // mainTableLayout
      // 
      this.mainTableLayout.ColumnCount = 1;
      this.mainTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.mainTableLayout.Controls.Add(this.titlePanel, 0, 0);
      this.mainTableLayout.Controls.Add(this.summaryViewPanel, 0, 1);
      this.mainTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mainTableLayout.Location = new System.Drawing.Point(0, 0);
      this.mainTableLayout.Margin = new System.Windows.Forms.Padding(0);
      this.mainTableLayout.Name = "mainTableLayout";
      this.mainTableLayout.RowCount = 2;
      this.mainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
      this.mainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.mainTableLayout.Size = new System.Drawing.Size(294, 142);
      this.mainTableLayout.TabIndex = 27;
      // 
      // UISummaryViewContainer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.mainTableLayout);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "UISummaryViewContainer";
      this.Size = new System.Drawing.Size(294, 142);
      this.titlePanel.ResumeLayout(false);
      this.mainTableLayout.ResumeLayout(false);
      this.ResumeLayout(false);

  }

  #endregion
}

}
