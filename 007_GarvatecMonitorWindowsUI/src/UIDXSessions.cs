using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.PLinq;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
  /// <summary>
  /// The user interface class designed for use in the application UI layer to display the sessions
  /// </summary>
  /// <remarks>
  /// This class is a UserControl which can be directly embedded into the GUI
  /// </remarks>
  public class UIDXSessions : XtraUserControl
  {
    private const string LogCategory = @"Garvatec.User Interface.Repository Viewer";

    /// <summary>
    /// The name of the format rule applied to new rows to bold the entire row
    /// </summary>
    protected const string FormatConditionBoldNewRows = "FormatNewRowsBold";

    /// <summary>
    /// The name to use for the download session context menu option
    /// </summary>
    protected const string MenuKeyDownloadSession = "fnDownloadSession";

    /// <summary>
    /// The name to use for the open session context menu option
    /// </summary>
    protected const string MenuKeyOpenSession = "ftnOpenSession";

    /// <summary>
    /// The name to use for the open session full screen context menu option
    /// </summary>
    protected const string MenuKeyOpenSessionFullScreen = "ftnOpenSessionFullScreen";

    /// <summary>
    /// The name to use for the  remove session context menu option
    /// </summary>
    protected const string MenuKeyRemoveSession = "ftnRemoveSession";

    /// <summary>
    /// The name to use for the mark as read session context menu option
    /// </summary>
    protected const string MenuKeyMarkSessionRead = "ftnMarkSessionRead";

    /// <summary>
    /// The name to use for the mark as unread session context menu option
    /// </summary>
    protected const string MenuKeyMarkSessionUnread = "ftnMarkSessionUnread";

    /// <summary>
    /// The name to use for the save to excel context menu option
    /// </summary>
    protected const string MenuKeySaveToExcel = "ftnSaveToExcel";

    /// <summary>
    /// Keys are SessionsGridView names, compared without regard to case.
    /// </summary>
    private readonly Dictionary<string, UIDXGridView> m_Views = new Dictionary<string, UIDXGridView>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Filled lazily by GetColumn. Each logical column is searched for only once and then served
    /// from here.
    /// </summary>
    private readonly Dictionary<SessionColumn, GridColumn> m_ColumnLookup = new Dictionary<SessionColumn, GridColumn>();

    private bool m_UseServerMode;
    private UserPreferencesManager m_UserPreferencesManager;
    private IList<ISessionSummary> m_Sessions;
    private BindingManagerBase m_BindingSource;
    private IAnalystRepository m_Repository;
    private ContextMenuSessionCommandManager m_ContextMenuCommandManager;
    private bool m_BoldNewSessions;
    private bool m_HideScrollBars;
    private bool m_HideGridLines;
    private bool m_HideSelection;
    private bool m_SuppressSelectionChanged;
    private bool m_EnableRecordCount = true;
    private bool m_ShowFilterEditor;
    private bool m_Paused;
    private SessionsGridView m_CurrentView;
    private BorderStyles m_BorderStyle;

    private bool m_ContextMenuInitialized;
    private BarManager m_BarManager;
    private PopupMenu m_ContextMenu;
    private bool m_DataUpdatesSuppressed;
    private GridHitInfo m_MouseDownHitInfo;
    private BarItem m_RecordCount;
    private BarItem m_SaveAs;
    private BarItem m_Export;
    private string m_TimeSpanFormat;

    /// <summary>
    /// Event raised when a row is double clicked
    /// </summary>
    public event EventHandler<SelectedItemsEventArgs<ISessionSummary>> RowDoubleClick;
    /// <summary>
    /// Event raised when the selected session changes
    /// </summary>
    public event EventHandler SelectionChanged;
    /// <summary>
    /// Event raised when a session download is requested
    /// </summary>
    public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsDownload;
    /// <summary>
    /// Event raised when a session export is requested
    /// </summary>
    public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsExport;
    /// <summary>
    /// Event raised when a session is opened
    /// </summary>
    public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpen;
    /// <summary>
    /// Event raised when a session is opened maximized
    /// </summary>
    public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpenFullScreen;
    /// <summary>
    /// Event raised when a user clicks the remove sessions option in the context menu
    /// </summary>
    public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsRemove;
    /// <summary>
    /// Event raised when a session is marked as read
    /// </summary>
    public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkRead;
    /// <summary>
    /// Event raised when a session is marked as unread
    /// </summary>
    public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkUnread;

    /// <summary>
    /// Raised prior to every time the context menu is displayed to the end user to allow customization.
    /// </summary>
    [Description("Raised prior to every time the context menu is displayed to the end user to allow customization.")]
    public event EventHandler<UIDXContextMenuEventArgs> ContextMenuDisplay;

    /// <summary>
    /// Raised prior to the first time the context menu is displayed to allow one time initialization.
    /// </summary>
    [Description("Raised prior to the first time the context menu is displayed to allow one time initialization.")]
    public event EventHandler<ContextMenuEventArgs> ContextMenuCreate;

    /// <summary>
    /// Construct a new form
    /// </summary>
    public UIDXSessions()
    {
      //This call is required by the Windows Form Designer.
      InitializeComponent();

      FormTools.ApplyOSFont(this);
      // Fonts are fixed before BoldNewSessions is set, so the bold condition copies the OS font
      // from the row appearance.
      FixGridFonts(sessionsGridMainView);

      //copy our tags from the designer settings because the designer won't save a tag value of null
      sessionColumnAddedDt.Tag = SessionColumn.AddedDt;
      sessionColumnAgentVersion.Tag = SessionColumn.AgentVersion;
      sessionColumnApplicationDescription.Tag = SessionColumn.ApplicationDescription;
      sessionColumnApplicationName.Tag = SessionColumn.ApplicationName;
      sessionColumnApplicationType.Tag = SessionColumn.ApplicationType;
      sessionColumnApplicationVersion.Tag = SessionColumn.ApplicationVersion;
      sessionColumnCaption.Tag = SessionColumn.Caption;
      sessionColumnCrtiicalMessageCount.Tag = SessionColumn.CriticalMessageCount;
      sessionColumnDnsDomainName.Tag = SessionColumn.DnsDomainName;
      sessionColumnDuration.Tag = SessionColumn.Duration;
      sessionColumnEndDt.Tag = SessionColumn.EndDt;
      sessionColumnEnvironmentName.Tag = SessionColumn.EnvironmentName;
      sessionColumnErrorMessageCount.Tag = SessionColumn.ErrorMessageCount;
      sessionColumnHasData.Tag = SessionColumn.HasData;
      sessionColumnHostName.Tag = SessionColumn.HostName;
      sessionColumnIcon.Tag = SessionColumn.Icon;
      sessionColumnId.Tag = SessionColumn.SessionId;
      sessionColumnIsComplete.Tag = SessionColumn.IsComplete;
      sessionColumnIsNew.Tag = SessionColumn.IsNew;
      sessionColumnMessageCount.Tag = SessionColumn.MessageCount;
      sessionColumnProductName.Tag = SessionColumn.ProductName;
      sessionColumnPromotionLevelName.Tag = SessionColumn.PromotionLevelName;
      sessionColumnStartDt.Tag = SessionColumn.StartDt;
      sessionColumnStatusName.Tag = SessionColumn.StatusName;
      sessionColumnTimeZoneCaption.Tag = SessionColumn.TimeZoneCaption;
      sessionColumnUpdatedDt.Tag = SessionColumn.UpdatedDt;
      sessionColumnUpdatedUser.Tag = SessionColumn.UpdatedUser;
      sessionColumnUserDomainName.Tag = SessionColumn.UserDomainName;
      sessionColumnUserName.Tag = SessionColumn.UserName;
      sessionColumnWarningMessageCount.Tag = SessionColumn.WarningMessageCount;
      sessionColumnOSVersion.Tag = SessionColumn.OsVersion;
      sessionColumnOSServicePack.Tag = SessionColumn.OsServicePack;
      sessionColumnOSCultureName.Tag = SessionColumn.OsCultureName;
      sessionColumnOSArchitecture.Tag = SessionColumn.OsArchitecture;
      sessionColumnOSBootMode.Tag = SessionColumn.OsBootMode;
      sessionColumnOSFamilyName.Tag = SessionColumn.OsFamilyName;
      sessionColumnOSEditionName.Tag = SessionColumn.OsEditionName;
      sessionColumnOSFullName.Tag = SessionColumn.OsFullName;
      sessionColumnOSFullNameWithServicePack.Tag = SessionColumn.OsFullNameWithServicePack;
      sessionColumnRuntimeVersion.Tag = SessionColumn.RuntimeVersion;
      sessionColumnRuntimeArchitecture.Tag = SessionColumn.RuntimeArchitecture;
      sessionColumnCurrentCultureName.Tag = SessionColumn.CurrentCultureName;
      sessionColumnCurrentUICultureName.Tag = SessionColumn.CurrentUiCultureName;
      sessionColumnMemoryMB.Tag = SessionColumn.MemoryMb;
      sessionColumnProcessors.Tag = SessionColumn.Processors;
      sessionColumnUserInteractive.Tag = SessionColumn.UserInteractive;
      sessionColumnTerminalServer.Tag = SessionColumn.TerminalServer;
      sessionColumnScreenWidth.Tag = SessionColumn.ScreenWidth;
      sessionColumnScreenHeight.Tag = SessionColumn.ScreenHeight;
      sessionColumnColorDepth.Tag = SessionColumn.ColorDepth;
      sessionColumnCommandLine.Tag = SessionColumn.CommandLine;

      AllowDownload = true;
      AllowMarkRead = true;
      AllowRemove = true;
      // The field starts false, so this assignment passes the change check and adds the bold
      // condition.
      BoldNewSessions = true;

      //configure the border of the default view and track the same value for our BorderStyle property.
      sessionsGrid.DefaultView.BorderStyle = BorderStyles.Office2003;
      // Lets the grid restore the selection and focused row after its data reloads.
      sessionsGrid.AllowRestoreSelectionAndFocusedRow = DefaultBoolean.True;
      // Kept in step with the view so the BorderStyle setter's equality check is correct.
      m_BorderStyle = BorderStyles.Office2003;

      m_HideGridLines = true;

      //turn on expansion of the grouped rows when we print
      sessionsGridMainView.OptionsPrint.ExpandAllDetails = true;
      sessionsGridMainView.OptionsPrint.ExpandAllGroups = true;
      // Columns print at their own widths instead of being squeezed to the page.
      sessionsGridMainView.OptionsPrint.AutoWidth = false;

      if (DesignMode)
        return; //don't initialize and do UI stuff if we're in design mode

      SetDisplayShowFilterEditor(false);

      //Build our time span format
      DateTimeFormatInfo formatInfo;
      try
      {
        // A plain DateTimeFormatInfo is used as a fallback so the separator is always available.
        formatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
      }
      catch
      {
        //This can actually throw in environments like Xamarin where there are differences in the .NET implementations.
        formatInfo = new DateTimeFormatInfo();
      }

      // Backslash-escapes the culture's time separator so ToString treats it as a literal. With
      // ":" the format is "d\:hh\:mm\:ss", so 1 day 2 h 3 min 4 s displays as "1:02:03:04".
      m_TimeSpanFormat = String.Format("d\\{0}hh\\{0}mm\\{0}ss", formatInfo.TimeSeparator);
    }

    /// <summary>
    /// Adjust the font of all the cells and headers so the correct OS font is used
    /// </summary>
    /// <param name="target"></param>
    /// <remarks>The OS font is a font chosen specifically to render languages in the operating system default language, this allows us to
    /// ensure we're using the default language.</remarks>
    public static void FixGridFonts(GridView target)
    {
      AppearanceObject appearance = target.Appearance.Row;
      appearance.Font = new Font(FormTools.OSFont.Name, appearance.Font.Size, appearance.Font.Style, appearance.Font.Unit);
      appearance = target.Appearance.HeaderPanel;
      appearance.Font = new Font(FormTools.OSFont.Name, appearance.Font.Size, appearance.Font.Style, appearance.Font.Unit);

      foreach (StyleFormatCondition condition in target.FormatConditions)
      {
        appearance = condition.Appearance;
        appearance.Font = new Font(FormTools.OSFont.Name, appearance.Font.Size, appearance.Font.Style, appearance.Font.Unit);
      }
    }

    /// <summary>
    /// Initialize this control with various retrieval and presentation objects.  This is used to set the data this control displays.
    /// </summary>
    /// <param name="repository">The log repository that will handle retrieval of data about the provided sessions should the grid need it.</param>
    /// <param name="commandManager">The manager for Session Commands that this control can execute.</param>
    /// <param name="userPreferencesManager">The object that manages persistence and restoration of user layouts.</param>
    public void Initialize(IAnalystRepository repository = null, ContextMenuSessionCommandManager commandManager = null, UserPreferencesManager userPreferencesManager = null)
    {
      m_Repository = repository;
      m_ContextMenuCommandManager = commandManager;

      SetDisplayUserPreferencesManager(userPreferencesManager);

      // Sessions can't be removed from read-only repositories
      if ((m_Repository != null) && (((IRepository)m_Repository).IsReadOnly))
      {
        AllowRemove = false;
      }
    }

    /// <summary>
    /// Should the grid automatically maximize columns when extra space is available?
    /// </summary>
    /// <value>0 to indicate that the columns will not be resized, otherwise the minimum size for each column.</value>
    [Description(@"Specifies the minimum control width for columns to autosize to fill the width.  Use 0 to disable autosizing.")]
    [Browsable(true)]
    [Category("General")]
    [DefaultValue(0)]
    public int ColumnAutoResizeMinWidth
    {
      get
      {
        // Always 0, so column auto-sizing never takes effect through this property.
        return 0;
      }
      set
      {
        //do nothing, this is not supported on this control.
      }
    }

    /// <summary>
    /// Should sessions be allowed to be dragged from the grid?
    /// </summary>
    [Description("When true sessions can be dragged from the grid into other areas, such as tree views that support RepositoryCopyLink as a data object.")]
    [Browsable(true)]
    [Category("General")]
    [DefaultValue(false)]
    public bool AllowDrag { get; set; }

    /// <summary>
    /// Should session downloading be allowed?
    /// </summary>
    [Description("Indicates if the user features for requesting download should be allowed.")]
    [Browsable(true)]
    [DefaultValue(false)]
    public bool AllowDownload { get; set; }

    /// <summary>
    /// Indicates if allow allow a user to mark a session as read or unread.
    /// </summary>
    [Description("Indicates if the user should be presented with the option to mark sessions read or unread.")]
    [Browsable(true)]
    [Category("General")]
    [DefaultValue(true)]
    public bool AllowMarkRead { get; set; }

    /// <summary>
    /// Should this user interface control display the option to delete sessions?
    /// </summary>
    /// <remarks>Note that this doesn't affect whether or not any in-use removal would be supported.</remarks>
    [Description("Indicates if the user should be presented with the option to remove sessions.")]
    [Browsable(true)]
    [Category("General")]
    [DefaultValue(true)]
    public bool AllowRemove { get; set; }

    /// <summary>
    /// Gets or sets the bar manager to be used for the context menu
    /// </summary>
    [Description("The bar manager to use for context menus in the tree view")]
    [DefaultValue(null)]
    [Browsable(true)]
    public BarManager BarManager
    {
      get
      {
        return m_BarManager;
      }
      set
      {
        m_BarManager = value;
      }
    }

    /// <summary>
    /// Controls the border style of the session grid
    /// </summary>
    [Description("Configures the grid border.")]
    [DefaultValue(BorderStyles.Office2003)]
    [Browsable(true)]
    [Category("Appearance")]
    public BorderStyles BorderStyle
    {
      get
      {
        return m_BorderStyle;
      }
      set
      {
        SetDisplayBorderStyle(value);
      }
    }

    private void SetDisplayBorderStyle(BorderStyles value)
    {
      if (m_BorderStyle != value)
      {
        sessionsGrid.DefaultView.BorderStyle = value;
        m_BorderStyle = value;
      }
    }

    /// <summary>
    /// Indicates if the control should update its data or remain static
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool Paused
    {
      get
      {
        return m_Paused;
      }
      set
      {
        SetDisplayPaused(value);
      }
    }

    /// <summary>
    /// Retrieve the name of the specified column
    /// </summary>
    /// <param name="column">The logical column to retrieve</param>
    /// <returns>The name of the grid view column for use with native XtraGrid views</returns>
    public string GetColumnName(SessionColumn column)
    {
      GridColumn resultColumn = GetColumn(column);
      return resultColumn.Name;
    }

    /// <summary>
    /// Indicates if the specified column is visible or not
    /// </summary>
    /// <param name="column">The logical column to check</param>
    /// <returns>True if visible, false if not.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if the provided column can't be matched</exception>
    public bool IsColumnVisible(SessionColumn column)
    {
      GridColumn resultColumn = GetColumn(column);

      return resultColumn.Visible;
    }

    /// <summary>
    /// Sets the specified column to be visible or not.
    /// </summary>
    /// <param name="column">The logical column to alter</param>
    /// <param name="visible">True to be visible, false to be hidden.</param>
    public void SetColumnVisible(SessionColumn column, bool visible)
    {
      GridColumn resultColumn = GetColumn(column);
      resultColumn.Visible = visible;
    }

    /// <summary>
    /// Set the sort configuration of the grid
    /// </summary>
    public void SetSortColumns(SessionColumn[] sortColumns, ColumnSortOrder[] columnSortOrders)
    {
      if (sortColumns == null || columnSortOrders == null)
      {
        throw new ArgumentNullException();
      }

      sessionsGrid.BeginUpdate();
      sessionsGrid.SuspendLayout();

      List<GridColumnSortInfo> sortInfos = new List<GridColumnSortInfo>();
      for (Int32 i = 0; i < sortColumns.Length; i++)
      {
        // Indexes the column collection by the enum's integer value, so the column order must
        // match SessionColumn numbering. columnSortOrders must be at least as long as sortColumns,
        // or this throws.
        sortInfos.Add(new GridColumnSortInfo(sessionsGridMainView.Columns[(Int32) sortColumns[i]], columnSortOrders[i]));
      }

      // Replaces all existing sorting and grouping; the 0 means none of the new entries are
      // grouping columns.
      sessionsGridMainView.SortInfo.ClearAndAddRange(sortInfos.ToArray(), 0);

      sessionsGrid.EndUpdate();
      sessionsGrid.ResumeLayout(true);
    }

    /// <summary>
    /// Indicates if the grid should show new sessions in bold.
    /// </summary>
    [Description("Indicates if the grid should show new sessions in bold.")]
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(true)]
    public bool BoldNewSessions
    {
      get
      {
        return m_BoldNewSessions;
      }
      set
      {
        SetDisplayBoldNewSessions(value);
      }
    }

    /// <summary>
    /// Indicates if the selected row should be hidden when the control is not selected.
    /// </summary>
    [Description("Indicates if the selected row should be hidden when the control is not selected.")]
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool HideSelection
    {
      get
      {
        return m_HideSelection;
      }
      set
      {
        SetDisplayHideSelection(value);
      }
    }

    /// <summary>
    /// Indicates if the scroll bars should be hidden.
    /// </summary>
    [Description("Indicates if the horizontal and vertical scroll bars should be disabled.")]
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool HideScrollBars
    {
      get
      {
        return m_HideScrollBars;
      }
      set
      {
        SetDisplayHideScrollBars(value);
      }
    }

    /// <summary>
    /// Indicates if the grid lines should be hidden.
    /// </summary>
    [Description("Indicates if the grid lines should be disabled.")]
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(true)]
    public bool HideGridlines
    {
      get
      {
        return m_HideGridLines;
      }
      set
      {
        SetDisplayHideGridLines(value);
      }
    }

    /// <summary>
    /// Show the column selection panel
    /// </summary>
    public void ShowColumnSelector()
    {
      sessionsGridMainView.ShowCustomization();
    }

    /// <summary>
    ///  Specifies whether the navigator is visible.
    /// </summary>
    [Description("Controls whether the grid will show the record navigator at the bottom.")]
    [Browsable(true)]
    [Category("General")]
    [DefaultValue(false)]
    public bool ShowRecordNavigator
    {
      get
      {
        return sessionsGrid.EmbeddedNavigator.Visible;
      }
      set
      {
        sessionsGrid.EmbeddedNavigator.Visible = value;
      }
    }

    /// <summary>
    /// Should the grid show the filter editor?
    /// </summary>
    [Description("Controls whether the grid will show the filter editor at the top.")]
    [Browsable(true)]
    [Category("General")]
    [DefaultValue(false)]
    public bool ShowFilterEditor
    {
      get
      {
        return m_ShowFilterEditor;
      }
      set
      {
        SetDisplayShowFilterEditor(value);
      }
    }

    /// <summary>
    /// Specifies whether the filter panel is visible, and defines its displaying mode.
    /// </summary>
    [Description("Controls whether the grid will show the filter panel at the bottom.")]
    [Browsable(true)]
    [Category("General")]
    [DefaultValue(ShowFilterPanelMode.Default)]
    public ShowFilterPanelMode ShowFilterPanel
    {
      get
      {
        return sessionsGridMainView.Columns.View.OptionsView.ShowFilterPanelMode;
      }
      set
      {
        sessionsGridMainView.Columns.View.OptionsView.ShowFilterPanelMode = value;
      }
    }

    /// <summary>
    /// Retrieve the sessions currently selected
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IList<Guid> SelectedSessions
    {
      get
      {
        return GetSelectedSessions().GetSessionIds();
      }
    }

    /// <summary>
    /// The full list of all sessions to display before grouping or sorting is applied
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IList<ISessionSummary> Sessions
    {
      get
      {
        return m_Sessions;
      }
      set
      {
        SetDisplaySessions(value);
      }
    }

    /// <summary>
    /// The current grid layout view
    /// </summary>
    [DefaultValue(SessionsGridView.None)]
    [Browsable(true)]
    [Category("General")]
    [Description("Specifies a set of column grouping & sorting")]
    public SessionsGridView View
    {
      get
      {
        return m_CurrentView;
      }
      set
      {
        SetView(value);
      }
    }

    /// <summary>
    /// Provide direct access to the unsorted default view object
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public UIDXGridView DefaultView
    {
      get
      {
        UIDXGridView defaultView;

        // Returns null until OnLoad has built the views.
        m_Views.TryGetValue(SessionsGridView.None.ToString(), out defaultView);
        return defaultView;
      }
    }

    /// <summary>
    /// Indicates if the grid layout should be saved and restored via the UserPreferencesManager.
    /// </summary>
    /// <remarks>
    /// When null no automatic layout persistance will be done via the UserPreferencesManager.
    /// </remarks>
    public UserPreferencesManager UserPreferencesManager
    {
      get
      {
        return m_UserPreferencesManager;
      }
      set
      {
        SetDisplayUserPreferencesManager(value);
      }
    }

    #region Protected Methods and Properties

    /// <summary>
    /// Release all managed resources
    /// </summary>
    /// <param name="disposing">True if called from within Dispose, false if called from within the finalizer</param>
    protected virtual void ReleaseManagedResources(Boolean disposing)
    {
      if (disposing)
      {
        //UnRegister the events on our session list so we don't get them any more.
        BindingListEx<ISessionSummary> localList = m_Sessions as BindingListEx<ISessionSummary>;
        if (localList != null)
        {
          localList.BeginUpdate -= BindingList_BeginUpdate;
          localList.EndUpdate -= BindingList_EndUpdate;
        }

        m_Sessions = null;

        if (m_BindingSource != null)
        {
          m_BindingSource.CurrentChanged -= BindingSource_CurrentChanged;
          m_BindingSource = null;
        }
      }
    }

    /// <summary>
    /// Retrieve the Xtra Grid used to present the data to the end user
    /// </summary>
    protected GridControl Grid
    {
      get
      {
        return sessionsGrid;
      }
    }

    /// <summary>
    /// Retrieve the underlying grid view column for the specified logical column.
    /// </summary>
    /// <param name="column">The logical column to return.</param>
    /// <returns>The GridColumn object that handles the display of the specified column</returns>
    protected GridColumn GetColumn(SessionColumn column)
    {
      GridColumn resultColumn;

      //try the lookup cache first.
      if (m_ColumnLookup.TryGetValue(column, out resultColumn))
        return resultColumn;

      //find the column by searching the XtraGrid collection.
      foreach (GridColumn loopColumn in sessionsGridMainView.Columns)
      {
        // Every column's Tag must hold a SessionColumn; the constructor assigns all of them.
        SessionColumn loopColumnIndex = (SessionColumn)loopColumn.Tag;
        if (loopColumnIndex == column)
        {
          resultColumn = loopColumn;
          break;
        }
      }

      // A logical column with no tagged grid column throws here instead of returning null.
      if (resultColumn == null)
        throw new ArgumentOutOfRangeException("column", "Unable to find any column with the provided enumeration of " + column);

      // Reached only on a cache miss, so Add cannot meet a duplicate key.
      m_ColumnLookup.Add(column, resultColumn);

      return resultColumn;
    }

    /// <summary>
    /// Perform first time processing of the context menu.  This is only called if the menu is accessed.
    /// </summary>
    /// <param name="contextMenu">The container representing the context menu being created</param>
    protected virtual void OnContextMenuCreate(PopupMenu contextMenu)
    {
      // The menu is built once. If a client handler throws, the flag stays false, no standard
      // items are added, and the next display attempt tries again.
      if (m_ContextMenuInitialized)
        return;

      // Session commands are added before the client handler runs, so the handler can find and
      // adjust them by name.
      OnSessionsContextMenuCreate(new ContextMenuEventArgs(contextMenu));

      EventHandler<ContextMenuEventArgs> handler = ContextMenuCreate;
      if (handler != null)
      {
        try
        {
          handler(this, new ContextMenuEventArgs(contextMenu));
          m_ContextMenuInitialized = true;
        }
        catch(Exception ex)
        {
          Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to create context menu due to exception in client event handler: " + ex.Message, "The context menu will not be displayed, and may be re-initialized on a subsequent call.");
        }
      }
      else
        m_ContextMenuInitialized = true;

      // The count, Export and Save As items are added only after initialization succeeds.
      if (m_ContextMenuInitialized) //make sure we didn't fail.
      {
        Log.Write(LogMessageSeverity.Verbose, LogCategory, "Performing first time initialization of context menu with standard items.", null);

        //row count will always be displayed. Add it first so it's at the top.
        m_RecordCount = contextMenu.AddCommand("<N Records>", null, false, null).Item;

        //Export to Excel always is an option
        m_Export = contextMenu.AddCommand("Export to Excel...", null, true, null).Item;
        m_Export.ItemClick += OnExportOnClick;

        //save as always is an option
        m_SaveAs = contextMenu.AddCommand("Save As", null, false, null).Item;
        m_SaveAs.ItemClick += OnSaveAsOnClick; //use the default handler
      }
    }

    /// <summary>
    /// Prepare and display the context menu
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnContextMenuDisplay(UIDXContextMenuEventArgs e)
    {
      OnSessionsContextMenuDisplay(e);

      EventHandler<UIDXContextMenuEventArgs> handler = ContextMenuDisplay;
      if (handler != null)
      {
        try
        {
          handler(this, e);
        }
        catch (Exception ex)
        {
          Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to display context menu due to exception in client event handler: " + ex.Message, null);
        }
      }
    }

    /// <summary>
    /// Perform first time processing of the context menu.  This is only called if the menu is accessed.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnSessionsContextMenuCreate(ContextMenuEventArgs e)
    {
      //session operations available in this control

      //open session
      BarItem openSessionCommand = e.ContextMenu.AddCommand("Open Session", MenuKeyOpenSession, false, null).Item;
      openSessionCommand.ItemClick += uicOpenSession_Click;
      //open session in a maximized window
      BarItem openSessionFullScreenCommand = e.ContextMenu.AddCommand("Open Session Full Screen", MenuKeyOpenSessionFullScreen, false, null).Item;
      openSessionFullScreenCommand.ItemClick += uicOpenSessionFullScreen_Click;
      //download session
      BarItem downloadSessionCommand = e.ContextMenu.AddCommand("Download Session", MenuKeyDownloadSession, true, null).Item;
      downloadSessionCommand.ItemClick += uicDownloadSession_Click;
      //remove session
      BarItem removeSessionCommand = e.ContextMenu.AddCommand("Remove Session", MenuKeyRemoveSession, true, null).Item;
      removeSessionCommand.ItemClick += uicRemoveSession_Click;
      //mark session as read
      BarItem markSessionReadCommand = e.ContextMenu.AddCommand("Mark as Read", MenuKeyMarkSessionRead, true, null).Item;
      markSessionReadCommand.ItemClick += uicMarkSessionRead_Click;
      //or mark session as unread
      BarItem markSessionUnreadCommand = e.ContextMenu.AddCommand("Mark as Unread", MenuKeyMarkSessionUnread, false, null).Item;
      markSessionUnreadCommand.ItemClick += uicMarkSessionUnread_Click;

      //if a command manager is jhandling extended commands, then initialize its context menu
      if ((m_Repository != null) && (m_ContextMenuCommandManager != null) && (m_ContextMenuCommandManager.HaveCommands))
      {
        //configure it to invoke our handler when the command its hooked after is invoked.
        m_ContextMenuCommandManager.ContextMenuConfigure(e, ContextMenu_CommandClick);
      }
    }

    /// <summary>
    /// Prepare and display the context menu
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnSessionsContextMenuDisplay(UIDXContextMenuEventArgs e)
    {
      // DataRow is null when the click was not on a data row. In that case every session command
      // is hidden.
      if (e.DataRow != null)
      {
        //we clicked on a row, so we want to allow editing
        e.ContextMenu.FindCommandByName(MenuKeyDownloadSession).Visibility = (AllowDownload ? BarItemVisibility.Always : BarItemVisibility.Never);
        e.ContextMenu.FindCommandByName(MenuKeyOpenSession).Visibility = BarItemVisibility.Always;
        e.ContextMenu.FindCommandByName(MenuKeyOpenSessionFullScreen).Visibility = BarItemVisibility.Always;
        e.ContextMenu.FindCommandByName(MenuKeyRemoveSession).Visibility = (AllowRemove ? BarItemVisibility.Always : BarItemVisibility.Never);

        bool needMarkUnread = false;
        bool needMarkRead = false;

        IList<ISessionSummary> sessions = GetSelectedSessions();
        // With several sessions selected, their read states may differ, so both actions are
        // offered. A single session offers only the action that changes its current state.
        if (sessions.Count > 1)
        {
          //more than one means we're going to try and mark both read and unread (allowing the user to select and force state)
          needMarkRead = true;
          needMarkUnread = true;
        }
        else if (sessions.Count == 1)
        {
          //only one session, we can be more explicit about what we need to do
          needMarkRead = sessions[0].IsNew;
          needMarkUnread = !needMarkRead;
        }
        //else none

        e.ContextMenu.FindCommandByName(MenuKeyMarkSessionRead).Visibility = (needMarkRead && AllowMarkRead ? BarItemVisibility.Always : BarItemVisibility.Never);
        e.ContextMenu.FindCommandByName(MenuKeyMarkSessionUnread).Visibility = (needMarkUnread && AllowMarkRead ? BarItemVisibility.Always : BarItemVisibility.Never);

        //if a command manager is jhandling extended commands, then initialize its context menu
        if ((m_Repository != null) && (m_ContextMenuCommandManager != null) && (m_ContextMenuCommandManager.HaveCommands))
        {
          //Note that since we're going to be updating the commands we need to use the command manager
          //to allow any applicable extended commands to verify the user was allowed to go to this page and
          //show the user a log in prompt if needed.  It should be impossible to display the context menu if
          //a log in was required, so this action shouldn't cause any context issues.

          //We also need to display a watch cursor for the duration of this since it could take a moment.
          using (new WaitCursorManager(this))
          {
            // The command manager receives the same session list that the mark read and unread
            // decision used.
            m_ContextMenuCommandManager.ContextMenuDisplay(sessions, e);
          }
        }
      }
      else
      {
        //Always make sure these are turned off if we don't have a row
        e.ContextMenu.FindCommandByName(MenuKeyDownloadSession).Visibility = BarItemVisibility.Never;
        e.ContextMenu.FindCommandByName(MenuKeyOpenSession).Visibility = BarItemVisibility.Never;
        e.ContextMenu.FindCommandByName(MenuKeyOpenSessionFullScreen).Visibility = BarItemVisibility.Never;
        e.ContextMenu.FindCommandByName(MenuKeyRemoveSession).Visibility = BarItemVisibility.Never;
        e.ContextMenu.FindCommandByName(MenuKeyMarkSessionRead).Visibility = BarItemVisibility.Never;
        e.ContextMenu.FindCommandByName(MenuKeyMarkSessionUnread).Visibility = BarItemVisibility.Never;

        //if a command manager is jhandling extended commands, then it needs to suppress its commands
        if ((m_Repository != null) && (m_ContextMenuCommandManager != null) && (m_ContextMenuCommandManager.HaveCommands))
        {
          m_ContextMenuCommandManager.ContextMenuSuppress(e);
        }
      }
    }

    /// <summary>
    /// Enables the hosted XtraGrid instance to respond to application messages
    /// </summary>
    /// <param name="e">a <see cref="System.EventArgs"/> that contains the event data</param>
    /// <remarks>
    /// Overriding this event allows us to switch views automatically.
    /// </remarks>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      if (!m_OnLoadProcessed)
      {
        m_OnLoadProcessed = true;

        UIDXGridView view = new UIDXGridView(SessionsGridView.ByApplication.ToString());
        view.Group.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.ProductName), ColumnSortOrder.Ascending));
        view.Group.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.ApplicationName), ColumnSortOrder.Ascending));
        view.Sort.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.StartDt), ColumnSortOrder.Descending));
        m_Views.Add(view.Name, view);

        view = new UIDXGridView(SessionsGridView.ByEnvironment.ToString());
        view.Group.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.EnvironmentName), ColumnSortOrder.Ascending));
        view.Sort.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.StartDt), ColumnSortOrder.Descending));
        m_Views.Add(view.Name, view);

        view = new UIDXGridView(SessionsGridView.ByPromotionLevel.ToString());
        view.Group.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.PromotionLevelName), ColumnSortOrder.Ascending));
        view.Sort.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.StartDt), ColumnSortOrder.Descending));
        m_Views.Add(view.Name, view);

        view = new UIDXGridView(SessionsGridView.ByComputer.ToString());
        view.Group.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.HostName), ColumnSortOrder.Ascending));
        view.Sort.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.StartDt), ColumnSortOrder.Descending));
        m_Views.Add(view.Name, view);

        view = new UIDXGridView(SessionsGridView.ByUser.ToString());
        view.Group.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.UserName), ColumnSortOrder.Ascending));
        view.Sort.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.StartDt), ColumnSortOrder.Descending));
        m_Views.Add(view.Name, view);

        view = new UIDXGridView(SessionsGridView.ByAddedDate.ToString());
        view.Group.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.AddedDt), ColumnSortOrder.Descending));
        m_Views.Add(view.Name, view);

        view = new UIDXGridView(SessionsGridView.ByEndDate.ToString());
        view.Group.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.EndDt), ColumnSortOrder.Descending));
        m_Views.Add(view.Name, view);

        view = new UIDXGridView(SessionsGridView.ByStartDate.ToString());
        view.Group.Add(new UIDXGridViewGroup(GetColumnName(SessionColumn.StartDt), ColumnSortOrder.Descending));
        m_Views.Add(view.Name, view);

        view = new UIDXGridView(SessionsGridView.None.ToString());
        // In SortInfo the first GroupCount entries are the grouping columns and the rest are plain
        // sorts. The designer's layout is copied into the None view this way so choosing None
        // restores it.
        if (sessionsGridMainView.SortInfo.Count > 0)
        {
          //capture the current column layout... we might have to import it from the default.
          for (int sortIndex = 0; sortIndex < sessionsGridMainView.SortInfo.Count; sortIndex++)
          {
            GridColumnSortInfo sortColumn = sessionsGridMainView.SortInfo[sortIndex];

            if (sortIndex < sessionsGridMainView.SortInfo.GroupCount)
            {
              view.Group.Add(new UIDXGridViewGroup(sortColumn.Column.Name, sortColumn.SortOrder));
            }
            else
            {
              view.Sort.Add(new UIDXGridViewGroup(sortColumn.Column.Name, sortColumn.SortOrder));
            }
          }
        }
        m_Views.Add(view.Name, view);

        // Runs only on the first load, once every view exists, and always starts on the None view.
        SetView(SessionsGridView.None);
      }
    }

    /// <summary>
    /// Raises the <see cref="SelectionChanged" /> event
    /// </summary>
    /// <param name="sender">The object which raised the event</param>
    /// <param name="e">The event parameters</param>
    protected virtual void OnSelectionChanged(object sender, EventArgs e)
    {
      EventHandler handler = SelectionChanged;
      if (handler != null)
        handler(this, e);
    }

    /// <summary>
    /// Raises the <see cref="RowDoubleClick"/> event
    /// </summary>
    /// <param name="row">The data of the session being doubleclicked</param>
    protected virtual void OnRowDoubleClick(ISessionSummary row)
    {
      EventHandler<SelectedItemsEventArgs<ISessionSummary>> handler = RowDoubleClick; 
      if (handler != null)
      {
        using (new WaitCursorManager(this))
        {
          handler(this, new SelectedItemsEventArgs<ISessionSummary>(new List<ISessionSummary> { row }));
        }
      }
    }

    /// <summary>
    /// Fires in response to a session being dragged
    /// </summary>
    /// <param name="dragSource">The object that is the source of the event</param>
    protected virtual void OnRowDrag(Control dragSource)
    {
      //we only support drag if we're allowing drag and have a repository (since we need to create a copy link
      //that may be pasted into the file system)
      if ((AllowDrag) && (m_Repository != null))
      {
        //Allow drag drop of the currently selected sessions to the target
        IList<ISessionSummary> sessions = GetSelectedSessions();
        // An empty selection starts no drag.
        if (sessions.Count > 0)
        {
          //we need to hang around and create a copy link so it can be dragged
          RepositoryCopyLink copyLinkObject = m_Repository.CreateCopyLink(sessions.GetSessionIds().ToArray());

          //initiate the drag drop operation, we use our control as the source
          dragSource.DoDragDrop(new DataObject(copyLinkObject), DragDropEffects.Copy | DragDropEffects.Move);
        }
      }
    }

    /// <summary>
    /// Fires when session(s) should be scheduled for download to this repository.
    /// </summary>
    private void OnDownloadSessions(IList<Guid> sessionIds)
    {
      EventHandler<SelectedItemsEventArgs<Guid>> handler = SessionsDownload;
      if (handler != null)
      {
        using (new WaitCursorManager(this))
        {
          handler(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }
      }
    }

    /// <summary>
    /// Fires when session(s) should be exported
    /// </summary>
    /// <param name="sessionIds"></param>
    protected virtual void OnExportSessions(IList<Guid> sessionIds)
    {
      EventHandler<SelectedItemsEventArgs<Guid>> handler = SessionsExport;
      if (handler != null)
      {
        using (new WaitCursorManager(this))
        {
          handler(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }
      }
    }

    /// <summary>
    /// Fires when sessions should be opened.
    /// </summary>
    /// <param name="sessionIds">The selected session Ids that should be opened (supports mulitiple).</param>
    /// <param name="fullScreen">Indicates if the normal configured action (False) or the full screen action (True) is requested.</param>
    protected virtual void OnOpenSession(IList<Guid> sessionIds, bool fullScreen)
    {
      // fullScreen only selects which event is raised; the same ids are passed either way.
      EventHandler<SelectedItemsEventArgs<Guid>> handler = (fullScreen) ? SessionsOpenFullScreen : SessionsOpen;
      if (handler != null)
      {
        using (new WaitCursorManager(this))
        {
          handler(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }
      }
    }

    /// <summary>
    /// Fires when session(s) should be removed
    /// </summary>
    /// <param name="sessionIds"></param>
    protected virtual void OnRemoveSession(IList<Guid> sessionIds)
    {
      EventHandler<SelectedItemsEventArgs<Guid>> handler = SessionsRemove;
      if (handler != null)
      {
        using (new WaitCursorManager(this))
        {
          handler(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }
      }
    }

    /// <summary>
    /// Fires when session(s) should be marked as read
    /// </summary>
    /// <param name="sessionIds"></param>
    protected virtual void OnMarkSessionRead(IList<Guid> sessionIds)
    {
      EventHandler<SelectedItemsEventArgs<Guid>> handler = SessionsMarkRead;
      if (handler != null)
      {
        using (new WaitCursorManager(this))
        {
          handler(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }
      }
    }

    /// <summary>
    /// Fires when session(s) should be marked as unread
    /// </summary>
    /// <param name="sessionIds"></param>
    protected virtual void OnMarkSessionUnread(IList<Guid> sessionIds)
    {
      EventHandler<SelectedItemsEventArgs<Guid>> handler = SessionsMarkUnread;
      if (handler != null)
      {
        using (new WaitCursorManager(this))
        {
          handler(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }
      }
    }

    private bool m_OnLoadProcessed;

    private void ActionRemoveSessions()
    {
      IList<ISessionSummary> sessions = GetSelectedSessions();
      if (sessions.Count > 0)
      {
        OnRemoveSession(sessions.GetSessionIds());
      }
    }

    private void ActionExportToExcel()
    {
      using (SaveFileDialog fileDialog = new SaveFileDialog())
      {
        // Filter order decides the meaning of FilterIndex below.
        fileDialog.Filter = "Excel 2003-2010 File (*.xlsx)|*.xlsx|Excel 97-2003 File (*.xls)|*.xls|All Files (*.*)|*.*";
        // Index 1 is the first filter entry, the xlsx one, which matches the default file name.
        fileDialog.FilterIndex = 1;
        fileDialog.RestoreDirectory = true;
        fileDialog.Title = "Save Sessions List as New Excel Worksheet";
        fileDialog.FileName = "Sessions.xlsx";

        if (fileDialog.ShowDialog() == DialogResult.OK)
        {
          string fullFileNamePath = fileDialog.FileName;

          using (Stream tempData = new MemoryStream())
          {
            GridControl target = sessionsGrid;

            target.BeginUpdate();

            // The current layout is saved to memory so the column changes made for export can be
            // undone in the finally block.
            target.MainView.SaveLayoutToStream(tempData);
            // Rewinds the stream so RestoreLayoutFromStream reads the layout from its start.
            tempData.Position = 0;

            //hide all the columns that don't have valid tags, this keeps them from displaying.
            int position = 0;
            var targetView = ((GridView)target.MainView);
            foreach (GridColumn column in targetView.Columns)
            {
              // Every column must carry a SessionColumn tag, since unboxing a null Tag throws.
              // Columns tagged None are hidden and left out of the export.
              if ((SessionColumn)column.Tag != SessionColumn.None)
              {
                // Hidden tagged columns are placed at the running position so every tagged column
                // appears in the export.
                if (column.Visible == false)
                {
                  column.VisibleIndex = position;
                }

                // Widening to the best width keeps exported cells from being truncated. The
                // restore in finally puts the user's widths back.
                column.MinWidth = Math.Max(column.MinWidth, column.GetBestWidth());
                position ++;
              }
              else
                column.Visible = false; 
            }

            try
            {
              string extension = Path.GetExtension(fullFileNamePath);

              // Xlsx yield better results, but is rather slow (Excel 2007 or higher format)
              // If this is too slow, then one can export it to Xls format (Excel 2000/2003/XP)
              // This gets uncommon however.
              if (string.Equals(extension, ".xls", StringComparison.OrdinalIgnoreCase))
              {
                target.ExportToXls(fullFileNamePath, new XlsExportOptions(TextExportMode.Text));
              }
              else
              {
                target.ExportToXlsx(fullFileNamePath, new XlsxExportOptions(TextExportMode.Text));
              }

              // The exported file is opened on a background task so the UI is not held while the
              // associated program starts. A failure there is only logged.
              Task.Factory.StartNew(() =>
                                      {
                                        try
                                        {

                                          System.Diagnostics.Process.Start(fullFileNamePath);
                                        }
                                        catch (Exception ex)
                                        {
                                          Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, LogCategory,
                                            "Unable to display exported excel worksheet to user",
                                            "While launching Excel an exception was thrown, we will continue without prompting the user.\r\n{0} Exception: {1}", ex.GetType(), ex.Message);
                                        }
                                      });
            }
            catch (Exception ex)
            {
              Log.ReportException(0, ex, null, LogCategory, true, false);
            }
            finally
            {
              //Restore original grid layout
              target.MainView.RestoreLayoutFromStream(tempData);
              target.EndUpdate();
            }
          }
        }
      }
    }

    private void ActionSaveAsPackage()
    {
      IList<ISessionSummary> sessions = GetSelectedSessions();
      if (sessions.Count > 0)
      {
        OnExportSessions(sessions.GetSessionIds());
      }
    }

    private void ActionShowContextMenu(Point location, GridView view, GridColumn column, object dataRow, object value)
    {
      // Order matters here: build the menu once, update the record count, let the handlers adjust
      // item visibility, then show the menu.
      OnContextMenuCreate(InternalContextMenu);
      if (!m_ContextMenuInitialized)
      {
        Log.Write(LogMessageSeverity.Information, LogCategory, "Unable to display context menu due to prior exception", null);
        return; //couldn't initialize the context menu, presumably because there's no event handler for it.
      }

      // Setting the record count in the context menu
      if ((m_EnableRecordCount) && (view != null))
      {
        int count = view.RowCount;
        // Uses the singular caption for exactly one row. Otherwise the count is grouped by
        // culture, so 1234 shows as "1,234 Records" in en-US and 0 shows as "0 Records".
        if (count == 1)
          m_RecordCount.Caption = "1 Record";
        else
          m_RecordCount.Caption = String.Format(CultureInfo.CurrentCulture, "{0:N0} Records", count);
        m_RecordCount.Visibility = BarItemVisibility.Always;
      }
      else
      {
        m_RecordCount.Visibility = BarItemVisibility.Never;
      }

      // m_ContextMenu has already been created by the InternalContextMenu call above, so it is not
      // null here.
      UIDXContextMenuEventArgs e = new UIDXContextMenuEventArgs(m_ContextMenu, view, column, dataRow, value);

      //Now that the context menu has been configured and updated, raise an event for custom behavior.
      OnContextMenuDisplay(e);

      //And display it
      InternalContextMenu.ShowPopup(sessionsGrid.PointToScreen(location));
    }

    private void DisplayTextAndIcon(RowCellCustomDrawEventArgs e, string imageName)
    {
      Rectangle bounds = e.Bounds;
      // The text is shifted right by the icon width so it does not overlap the icon drawn at the
      // cell's left edge.
      int imageWidth = smallIconImages.ImageSize.Width;

      //1) Draw the icon
      DisplayIconInCell(e.Graphics, bounds, imageName);

      //2) Draw the text
      Rectangle textBounds = new Rectangle(bounds.Left + imageWidth, bounds.Top, bounds.Width - imageWidth, bounds.Height);

      e.Appearance.DrawString(e.Cache, e.DisplayText, textBounds);

      //3) Indicate that we've handled this event (doesn't actually appear to work).
      e.Handled = true;
    }

    private void DisplayIconInCell(Graphics graphics, Rectangle bounds, string imageName)
    {
      graphics.DrawImage(smallIconImages.Images[imageName],
        new Rectangle(bounds.Left, bounds.Top, smallIconImages.ImageSize.Width, smallIconImages.ImageSize.Height));
    }

    /// <summary>
    /// Get a list of the Sessions currently selected on the view
    /// </summary>
    /// <returns></returns>
    private IList<ISessionSummary> GetSelectedSessions()
    {
      List<ISessionSummary> resultSessions = new List<ISessionSummary>();

      //get the selection bags and transfer them to the result
      int[] selection = sessionsGridMainView.GetSelectedRows();
      // The focused row takes priority over the selection. If it is not among the selected rows,
      // the result is only the focused session; if nothing is focused, the selection is returned
      // as is.
      ISessionSummary focusedSession = (ISessionSummary)sessionsGridMainView.GetFocusedRow();

      bool focusedRowInSelection = false;
      foreach (int rowHandle in selection)
      {
        ISessionSummary loopSession = (ISessionSummary)sessionsGridMainView.GetRow(rowHandle);
        if (loopSession != null)
        {
          resultSessions.Add(loopSession);

          if ((focusedSession != null) && (loopSession.Id == focusedSession.Id))
          {
            focusedRowInSelection = true;
          }
        }
      }

      if ((focusedSession != null) && (!focusedRowInSelection))
      {
        //the focused session wasn't in the selection row so we clear the session
        //list and treat the focused row as the selected row (since that's really what is expected
        //by the user)
        resultSessions.Clear();
        resultSessions.Add(focusedSession);
      }

      return resultSessions;
    }

    /// <summary>
    /// Gets or creates the display for the popup menu
    /// </summary>
    private PopupMenu InternalContextMenu
    {
      get
      {
        // A BarManager must be supplied at runtime. At design time one is created inside the
        // components container so it is disposed with the control.
        if (m_BarManager == null)
        {
          if (!DesignMode)
            throw new InvalidOperationException("There is no bar manager configured for the current component");

          m_BarManager = new BarManager(InternalComponents);
        }

        if (m_ContextMenu == null)
          m_ContextMenu = new PopupMenu(m_BarManager);

        return m_ContextMenu;
      }
    }

    #region Property Setter Helpers

    private void SetDisplayBoldNewSessions(bool value)
    {
      // The early return keeps the bold condition from being added twice or removed when absent.
      if (m_BoldNewSessions == value)
        return;

      m_BoldNewSessions = value;

      if (m_BoldNewSessions)
      {
        //we need to add a conditional format for the new row
        StyleFormatCondition condition = new StyleFormatCondition();

        //First, we grab the existing font from the appearance tab to serve as the base.
        Font baseFont = sessionsGridMainView.Appearance.Row.Font;

        //create the bold font using styles if possible since that allows us control over drawing quality
        FontFamily baseFamily = baseFont.FontFamily;
        Font newFont;
        // A real bold face of the family is preferred. Otherwise the base font is emboldened with
        // the Font(Font, FontStyle) constructor.
        if (baseFamily.IsStyleAvailable(FontStyle.Bold))
          newFont = new Font(baseFamily, baseFont.Size, FontStyle.Bold);
        else
          newFont = new Font(baseFont, FontStyle.Bold);

        //and assign it to the condition as the font to apply
        condition.Appearance.Font = newFont;
        condition.Appearance.Options.UseFont = true;

        //then we set the condition to apply to the entire row
        condition.ApplyToRow = true;

        //we need to indicate that it applies to the column based upon the new row status
        condition.Column = GetColumn(SessionColumn.IsNew);

        //setting a column will automatically default the compare type to equality
        //we use that, but also ensure our value too is set.
        condition.Condition = FormatConditionEnum.Equal;
        condition.Value1 = true;

        //we want to be able to find it again by searching for a matching tag
        condition.Tag = FormatConditionBoldNewRows;

        //And now we can add it to the format conditions
        sessionsGrid.DefaultView.FormatConditions.Add(condition);
      }
      else
      {
        //remove it from the format conditions
        sessionsGrid.DefaultView.FormatConditions.Remove(sessionsGrid.DefaultView.FormatConditions[FormatConditionBoldNewRows]);
      }
    }

    /// <summary>
    /// A helper for setting the display of hide selection
    /// </summary>
    /// <param name="value"></param>
    private void SetDisplayHideSelection(Boolean value)
    {
      if (m_HideSelection == value)
        return;

      m_HideSelection = value;

      sessionsGridMainView.OptionsSelection.EnableAppearanceHideSelection = m_HideSelection;
    }

    /// <summary>
    /// A helper for setting the display of hide scrollbars
    /// </summary>
    /// <param name="value"></param>
    private void SetDisplayHideScrollBars(Boolean value)
    {
      if (m_HideScrollBars == value)
        return;

      m_HideScrollBars = value;

      //manage the display of the scroll bars
      if (m_HideScrollBars)
        sessionsGridMainView.ScrollStyle = ScrollStyleFlags.None;
      else
        sessionsGridMainView.ScrollStyle = ScrollStyleFlags.None;
    }

    /// <summary>
    /// A helper for setting the display of the grid lines
    /// </summary>
    /// <param name="value"></param>
    private void SetDisplayHideGridLines(Boolean value)
    {
      if (m_HideGridLines == value)
        return; //no change

      m_HideGridLines = value;

      //manage the display of the gridlines
      if (m_HideGridLines)
        sessionsGridMainView.BorderStyle = BorderStyles.Default;
      else
        sessionsGridMainView.BorderStyle = BorderStyles.Office2003;
    }

    private void SetDisplayPaused(Boolean value)
    {
      if (m_Paused == value)
        return;

      m_Paused = value;
    }

    private void SetDisplaySessions(IList<ISessionSummary> sessions)
    {
      //If the value is the same object as the current object we need to refresh it,
      //but only if it does NOT support our auto-refresh mechanism.
      if (Object.ReferenceEquals(sessions, m_Sessions))
      {
        if (sessions != null)
        {
          if (sessions as IBindingList == null)
          {
            //it doesn't implement IBindingList so it will never send us data events, we
            //need to explicitly refresh our data source
            sessionsGrid.RefreshDataSource();
          }
          //Otherwise, it implements IBindingList so we don't need to do anything, it will auto-update
          //on it's own.
        }

        //and we're done.
        return;
      }

      //if we've already got a data source register to receive update events, we need to stop receiving them
      //before we change objects.
      BindingListEx<ISessionSummary> localList = m_Sessions as BindingListEx<ISessionSummary>;
      // Unhooks the old list first so its update events no longer reach this control after the
      // switch.
      if (localList != null)
      {
        localList.BeginUpdate -= BindingList_BeginUpdate;
        localList.EndUpdate -= BindingList_EndUpdate;
      }

      if (m_BindingSource != null)
      {
        m_BindingSource.CurrentChanged -= BindingSource_CurrentChanged;
        m_BindingSource = null;
      }

      //save off our current selection if we have one.
      Guid? selectedSessionId = null;

      ISessionSummary focusedSession = (ISessionSummary)sessionsGridMainView.GetFocusedRow();
      if (focusedSession != null)
      {
        selectedSessionId = focusedSession.Id;
      }

      m_Sessions = sessions;

      //Allow our current selection to remain upon update
      m_SuppressSelectionChanged = true;

      if (m_UseServerMode)
      {
        PLinqServerModeSource source = new PLinqServerModeSource();
        source.Source = m_Sessions;

        sessionsGrid.DataSource = source;
      }
      else
      {
        sessionsGrid.DataSource = m_Sessions;
      }

      //wire our change handler so we get notification of changes to the data set
      if (sessionsGrid.DataSource != null)
      {
        //we need to retain a reference to our BindingManager to prevent it from being garbage collected.

        //we manually create a binding context for the grid rather than relying on one from a hosting form
        sessionsGrid.BindingContext = new BindingContext();
        // The field keeps the manager referenced; the existing comment above explains why.
        m_BindingSource = sessionsGrid.BindingContext[sessionsGrid.DataSource];

        //and then we can add our event handler.
        m_BindingSource.CurrentChanged += BindingSource_CurrentChanged;
      }

      //reselect the current row before we refresh the display (it's not refreshed in the other thread until after we return
      bool haveSelected = false;
      // The previously focused session is looked up by its Id, so focus follows the session object
      // even if its position in the new list differs.
      if (selectedSessionId != null)
      {
        int rowHandle = sessionsGridMainView.LocateByValue("Id", selectedSessionId.Value);
        sessionsGridMainView.FocusedRowHandle = rowHandle;
        haveSelected = true;
      }

      if (!haveSelected)
      {
        //We didn't select any row, so select the first one.
        //we want to assure we automatically select something for the user.
        sessionsGridMainView.MoveFirst();
      }

      //see if we should register for the data update events now
      localList = m_Sessions as BindingListEx<ISessionSummary>;
      if (localList != null)
      {
        // Hooked only after rebinding and refocusing, so those steps cannot trigger update
        // suppression.
        localList.BeginUpdate += BindingList_BeginUpdate;
        localList.EndUpdate += BindingList_EndUpdate;
      }

      m_SuppressSelectionChanged = false;

      //force our current selection to be available
      OnSelectionChanged(this, new EventArgs());
    }

    /// <summary>
    /// A helper for setting the property of the user preferences manager.
    /// </summary>
    /// <param name="value">The value to set.</param>
    private void SetDisplayUserPreferencesManager(UserPreferencesManager value)
    {
      m_UserPreferencesManager = value;
    }

    private void BindingSource_CurrentChanged(object sender, EventArgs e)
    {
      // Ignored while the data source is being swapped; SetDisplaySessions raises the event itself
      // afterwards.
      if (m_SuppressSelectionChanged)
        return; //we're updating and can ignore these events.

      OnSelectionChanged(this, new EventArgs());
    }

    private void BindingList_BeginUpdate(object sender, EventArgs e)
    {
      //Check for disposed because sometimes we can get an event called on us after we
      //are actually Disposed (because of intricacies with refresh and active tasks).
      if(IsDisposed)
        return; //not going to be able to do anything useful anyway.

      //we need to indicate to the view that we are suppressing changes, otherwise
      //we end up in a situation where we are continuously redisplaying ourselves.
      if ((!m_Paused) && (!m_DataUpdatesSuppressed))
      {
        // The flag keeps a single BeginDataUpdate open no matter how many BeginUpdate events
        // arrive, and EndDataUpdate is called only when one is open. While paused, no suppression
        // starts.
        sessionsGrid.MainView.BeginDataUpdate();
        m_DataUpdatesSuppressed = true;
      }
    }

    private void BindingList_EndUpdate(object sender, EventArgs e)
    {
      //Check for disposed because sometimes we can get an event called on us after we
      //are actually Disposed (because of intricacies with refresh and active tasks).
      if (IsDisposed)
        return; //not going to be able to do anything useful anyway.

      //there are no data updates
      if (m_DataUpdatesSuppressed)
      {
        sessionsGrid.MainView.EndDataUpdate();
        m_DataUpdatesSuppressed = false;

        //Must invoke reload after EndDataUpdate in order to force additional refresh and ensure the footer is correct.
        PLinqServerModeSource source = sessionsGrid.DataSource as PLinqServerModeSource;
        if (source != null)
        {
          source.Reload();
        }
      }
    }

    private void SetDisplayShowFilterEditor(bool show)
    {
      m_ShowFilterEditor = show;
    }

    private void SetView(SessionsGridView value)
    {
      // The value is stored before validation, so an unknown value throws after m_CurrentView has
      // already changed.
      m_CurrentView = value;

      // Before OnLoad the dictionary is empty, so a view chosen earlier is only recorded here and
      // not applied.
      if (m_Views.Count > 0)
      {
        //get the identifier of the view to display
        string viewId;
        UIDXGridView view;

        switch (value)
        {
          case SessionsGridView.None:
            viewId = SessionsGridView.None.ToString();
            break;
          case SessionsGridView.ByApplication:
            viewId = SessionsGridView.ByApplication.ToString();
            break;
          case SessionsGridView.ByComputer:
            viewId = SessionsGridView.ByComputer.ToString();
            break;
          case SessionsGridView.ByUser:
            viewId = SessionsGridView.ByUser.ToString();
            break;
          case SessionsGridView.ByAddedDate:
            viewId = SessionsGridView.ByAddedDate.ToString();
            break;
          case SessionsGridView.ByEndDate:
            viewId = SessionsGridView.ByEndDate.ToString();
            break;
          case SessionsGridView.ByStartDate:
            viewId = SessionsGridView.ByStartDate.ToString();
            break;
          case SessionsGridView.ByEnvironment:
            viewId = SessionsGridView.ByEnvironment.ToString();
            break;
          case SessionsGridView.ByPromotionLevel:
            viewId = SessionsGridView.ByPromotionLevel.ToString();
            break;
          default:
            throw new ArgumentOutOfRangeException("value");
        }

        if (String.IsNullOrEmpty(viewId))
        {
          // Clear up any grid sort settings
          sessionsGridMainView.SortInfo.Clear();
        }
        else
        {
          // Every key produced by the switch was added in OnLoad, so this lookup succeeds once
          // views exist.
          view = m_Views[viewId];
          view.ConfigureGrid(sessionsGridMainView);
        }
      }
    }

    #endregion

    #endregion

    #region Event Handlers

    private void ContextMenu_CommandClick(object sender, ItemClickEventArgs e)
    {
      //find out which menu item item was clicked
      SessionCommand myCmd = e.Item.Tag as SessionCommand;

      //did we find it?
      if (myCmd != null)
      {
        using (new WaitCursorManager(this))
        {
          //get the currently selected sessions
          IList<ISessionSummary> sessions = GetSelectedSessions();
          // Commands run only when at least one session is selected.
          if ((sessions != null) && (sessions.Count > 0))
          {
            //let the command manager run it asynchronously. It may run immediately (but may not, we can't know)
            try
            {
              m_ContextMenuCommandManager.ContextMenuProcess(sessions, myCmd);
            }
            catch (Exception ex)
            {
              Log.ReportException(0, ex, null, "Loupe.Add Ins", true, true);
            }
          }
        }
      }
    }

    private void sessionsGridMainView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
      //If we're in multi-select, then we can ignore this event.  We'll handle the SelectionChanged event instead.
      if (sessionsGridMainView.OptionsSelection.MultiSelect)
        return;

      if (m_SuppressSelectionChanged)
        return;

      //Updates from our grid, send up to listeners
      OnSelectionChanged(this, new EventArgs());
    }

    private void sessionsGridMainView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (m_SuppressSelectionChanged)
        return;

      //Updates from our grid, send up to listeners
      OnSelectionChanged(this, new EventArgs());
    }

    /// <summary>
    /// Process a double click (or similar mouse behavior) on a row
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void sessionsGrid_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      BaseView view = sessionsGrid.GetViewAt(e.Location);
      GridHitInfo info = view.CalcHitInfo(e.Location) as GridHitInfo;
      // Group rows have negative handles, so only data rows raise RowDoubleClick.
      if ((info != null) && (info.InRow) && (info.RowHandle >= 0))
      {
        OnRowDoubleClick((ISessionSummary)sessionsGridMainView.GetRow(info.RowHandle));
      }
    }

    private void sessionsGridMainView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      // Negative handles are group or special rows; only data rows get custom drawing.
      if (e.RowHandle < 0)
        return;

      switch ((SessionColumn)e.Column.Tag)
      {
        case SessionColumn.Icon:
          string imageName = string.Empty;
          ISessionSummary session = (ISessionSummary)sessionsGridMainView.GetRow(e.RowHandle);
          if (session != null)
          {
            // Only the highest severity present chooses the icon, in the order critical, error,
            // warning. A session with none of these keeps the default drawing.
            if (session.CriticalCount > 0)
            {
              imageName = @"critical";
            }
            else if (session.ErrorCount > 0)
            {
              imageName = @"error";
            }
            else if (session.WarningCount > 0)
            {
              imageName = @"warning";
            }
          }

          if (!String.IsNullOrEmpty(imageName))
          {
            DisplayIconInCell(e.Graphics, e.Bounds, imageName);
            e.Handled = true;
          }

          break;

        case SessionColumn.CriticalMessageCount:
          if (e.CellValue == null)
            break;
          // The count columns are expected to hold int values; any other boxed type would fail
          // this cast.
          if ((int)e.CellValue > 0)
          {
            DisplayTextAndIcon(e, @"critical");
          }
          else
          {
            // Zero counts are shown blank so nonzero ones stand out.
            e.DisplayText = String.Empty;
          }
          break;

        case SessionColumn.ErrorMessageCount:
          if (e.CellValue == null)
            break;
          if ((int)e.CellValue > 0)
          {
            DisplayTextAndIcon(e, @"error");
          }
          else
          {
            e.DisplayText = String.Empty;
          }
          break;

        case SessionColumn.WarningMessageCount:
          if (e.CellValue == null)
            break;
          if ((int)e.CellValue > 0)
          {
            DisplayTextAndIcon(e, @"warning");
          }
          else
          {
            e.DisplayText = String.Empty;
          }
          break;

        case SessionColumn.Duration:
          if (e.CellValue == null)
            break;

          e.DisplayText = ((TimeSpan)e.CellValue).ToString(m_TimeSpanFormat);

          break;
      }
    }

    private void OnExportOnClick(object o, ItemClickEventArgs itemClickEventArgs)
    {
      // The popup is closed first so the file dialog is not shown beneath the open menu.
      if (m_ContextMenu != null)
        m_ContextMenu.HidePopup(); //exit the context menu before updating.

      ActionExportToExcel();
    }

    private void OnSaveAsOnClick(object o, ItemClickEventArgs itemClickEventArgs)
    {
      if (m_ContextMenu != null)
        m_ContextMenu.HidePopup(); //exit the context menu before updating.

      ActionSaveAsPackage();
    }

    void uicDownloadSession_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      IList<ISessionSummary> sessions = GetSelectedSessions();
      if (sessions.Count > 0)
      {
        OnDownloadSessions(sessions.GetSessionIds());
      }
    }

    void uicOpenSession_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      IList<ISessionSummary> sessions = GetSelectedSessions();
      if (sessions.Count > 0)
      {
        OnOpenSession(sessions.GetSessionIds(), false);
      }
    }

    void uicOpenSessionFullScreen_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      IList<ISessionSummary> sessions = GetSelectedSessions();
      if (sessions.Count > 0)
      {
        OnOpenSession(sessions.GetSessionIds(), true);
      }
    }

    void uicRemoveSession_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      ActionRemoveSessions();
    }

    void uicMarkSessionUnread_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      IList<ISessionSummary> sessions = GetSelectedSessions();
      if (sessions.Count > 0)
      {
        OnMarkSessionUnread(sessions.GetSessionIds());
      }
    }

    void uicMarkSessionRead_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      IList<ISessionSummary> sessions = GetSelectedSessions();
      if (sessions.Count > 0)
      {
        OnMarkSessionRead(sessions.GetSessionIds());
      }
    }

    private void sessionsGridMainView_KeyUp(object sender, KeyEventArgs e)
    {
      // Delete with any modifier held is ignored, and so is Delete where removing is not allowed.
      if ((e.KeyCode == Keys.Delete) && (e.Modifiers == Keys.None) && AllowRemove)
      {
        ActionRemoveSessions();
      }
    }

    private void sessionsGridMainView_MouseDown(object sender, MouseEventArgs e)
    {
      //m_MouseDownHitInfo is the state that controls whether a drag is valid. We indicate that a drag is valid at the start of a MouseDown event
      //and turn it off when we receive a drag event or mouse up
      GridHitInfo info = sessionsGridMainView.CalcHitInfo(new Point(e.X, e.Y));

      //if any modifier keys are pressed we'll leave them alone and not start a drag.
      if (Control.ModifierKeys != Keys.None)
        return;

      // Only a left press on a row body can begin a drag; the row indicator is excluded.
      if ((e.Button == MouseButtons.Left) && (info.InRow) && (info.HitTest != GridHitTest.RowIndicator))
      {
        m_MouseDownHitInfo = info;
      }
    }

    private void sessionsGridMainView_MouseMove(object sender, MouseEventArgs e)
    {
      //if any modifier keys are pressed we'll leave them alone and not start a drag.
      if (Control.ModifierKeys != Keys.None)
        return;

      if ((e.Button == MouseButtons.Left) && (m_MouseDownHitInfo != null))
      {
        Size dragSize = SystemInformation.DragSize;
        // The rectangle is centred on the press point. With a 4x4 drag size and a press at
        // (100,50), it spans (98,48) to (102,52), and the drag begins only once the mouse leaves
        // it.
        Rectangle dragRectangle = new Rectangle(new Point(m_MouseDownHitInfo.HitPoint.X - (dragSize.Width / 2), m_MouseDownHitInfo.HitPoint.Y - (dragSize.Height / 2)), dragSize);

        // If the mouse moves outside the rectangle, start the drag.
        if (!dragRectangle.Contains(e.X, e.Y))
        {
          GridView view = (GridView)sender;

          //kick off the drag operation
          OnRowDrag(view.GridControl);

          // Cleared so a single press starts at most one drag.
          m_MouseDownHitInfo = null;
          DXMouseEventArgs.GetMouseArgs(e).Handled = true;
        }
      }
    }

    private void sessionsGridMainView_MouseUp(object sender, MouseEventArgs e)
    {
      //Always ensure we no longer claim we'll allow a drag.
      //We don't want to display the row menu on Left clicks.
      m_MouseDownHitInfo = null;

      if (e.Button == MouseButtons.Right)
      {
        //NOTE: Yes, there are better ways to do this than to repeat this calc twice.  However, I found doing it this 
        //      way assures me the correct object is retrieved, whereas the other ways,
        //      sometimes didn't retrieve the correct row.  Most apparent when the user clicks
        //      the right mouse button on another row, and the context menu refers back to the original row.

        GridHitInfo info = sessionsGridMainView.CalcHitInfo(e.Location);
        // Right clicks on group rows or empty space show no menu.
        if ((info.InRow) && (info.RowHandle >= 0))
        {
          object dataRow = sessionsGridMainView.GetRow(info.RowHandle);
          // A cell value is passed only when the click landed inside a cell; clicks elsewhere on
          // the row pass null.
          object value = info.InRowCell ? sessionsGridMainView.GetRowCellValue(info.RowHandle, info.Column) : null;

          ActionShowContextMenu(e.Location, sessionsGridMainView, info.Column, dataRow, value);
        }
      }
    }

    #endregion

    #region Dispose and Component Designer generated code (minimal)

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        // Runs only for explicit disposal and releases the list and binding-manager event hookups.
        this.ReleaseManagedResources(disposing);
      }

      base.Dispose(disposing);
    }

    private IContainer InternalComponents
    {
      get
      {
        // Created on first use so a design-time BarManager has a container even when the designer
        // made none.
        if (components == null)
          components = new Container();

        return components;
      }
    }

    #endregion

    #region Component Designer generated code

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ImageList smallIconImages;
    private DevExpress.XtraGrid.GridControl sessionsGrid;
    private DevExpress.XtraGrid.Views.Grid.GridView sessionsGridMainView;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnIcon;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnId;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnProductName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnApplicationName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnEnvironmentName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnPromotionLevelName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnApplicationVersion;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnApplicationType;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnApplicationDescription;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnCaption;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnStatusName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnTimeZoneCaption;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnStartDt;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnEndDt;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnDuration;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnAgentVersion;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnUserName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnUserDomainName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnHostName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnDnsDomainName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnIsNew;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnIsComplete;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnHasData;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnMessageCount;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnCrtiicalMessageCount;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnErrorMessageCount;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnWarningMessageCount;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnAddedDt;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnUpdatedDt;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnUpdatedUser;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnOSVersion;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnOSServicePack;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnOSCultureName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnOSArchitecture;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnOSBootMode;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnOSFamilyName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnOSEditionName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnOSFullName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnOSFullNameWithServicePack;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnRuntimeVersion;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnRuntimeArchitecture;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnCurrentCultureName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnCurrentUICultureName;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnMemoryMB;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnProcessors;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnUserInteractive;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnTerminalServer;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnScreenWidth;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnScreenHeight;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnColorDepth;
    private DevExpress.XtraGrid.Columns.GridColumn sessionColumnCommandLine;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIDXSessions));
      DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
      this.sessionColumnHasData = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnIsNew = new DevExpress.XtraGrid.Columns.GridColumn();
      this.smallIconImages = new System.Windows.Forms.ImageList();
      this.sessionsGrid = new DevExpress.XtraGrid.GridControl();
      this.sessionsGridMainView = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.sessionColumnIcon = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnId = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnProductName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnApplicationName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnEnvironmentName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnPromotionLevelName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnApplicationVersion = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnApplicationType = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnApplicationDescription = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnCaption = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnStatusName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnTimeZoneCaption = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnStartDt = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnEndDt = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnDuration = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnAgentVersion = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnUserName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnUserDomainName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnHostName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnDnsDomainName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnIsComplete = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnMessageCount = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnCrtiicalMessageCount = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnErrorMessageCount = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnWarningMessageCount = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnAddedDt = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnUpdatedDt = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnUpdatedUser = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnOSVersion = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnOSServicePack = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnOSCultureName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnOSArchitecture = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnOSBootMode = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnOSFamilyName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnOSEditionName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnOSFullName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnOSFullNameWithServicePack = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnRuntimeVersion = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnRuntimeArchitecture = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnCurrentCultureName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnCurrentUICultureName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnMemoryMB = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnProcessors = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnUserInteractive = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnTerminalServer = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnScreenWidth = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnScreenHeight = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnColorDepth = new DevExpress.XtraGrid.Columns.GridColumn();
      this.sessionColumnCommandLine = new DevExpress.XtraGrid.Columns.GridColumn();
      ((System.ComponentModel.ISupportInitialize)(this.sessionsGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sessionsGridMainView)).BeginInit();
      this.SuspendLayout();
      // 
      // sessionColumnHasData
      // 
      this.sessionColumnHasData.Caption = "Have Data";
      this.sessionColumnHasData.FieldName = "HasData";
      this.sessionColumnHasData.Name = "sessionColumnHasData";
      this.sessionColumnHasData.Width = 25;
      // 
      // sessionColumnIsNew
      // 
      this.sessionColumnIsNew.Caption = "New";
      this.sessionColumnIsNew.FieldName = "IsNew";
      this.sessionColumnIsNew.Name = "sessionColumnIsNew";
      // 
      // smallIconImages
      // 
      this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
      this.smallIconImages.TransparentColor = System.Drawing.Color.Transparent;
      this.smallIconImages.Images.SetKeyName(0, "crash");
      this.smallIconImages.Images.SetKeyName(1, "dead");
      this.smallIconImages.Images.SetKeyName(2, "critical");
      this.smallIconImages.Images.SetKeyName(3, "error");
      this.smallIconImages.Images.SetKeyName(4, "warning");
      this.smallIconImages.Images.SetKeyName(5, "information");
      this.smallIconImages.Images.SetKeyName(6, "service");
      this.smallIconImages.Images.SetKeyName(7, "aspnet");
      this.smallIconImages.Images.SetKeyName(8, "console");
      this.smallIconImages.Images.SetKeyName(9, "windows");
      // 
      // sessionsGrid
      // 
      this.sessionsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.sessionsGrid.Location = new System.Drawing.Point(0, 0);
      this.sessionsGrid.MainView = this.sessionsGridMainView;
      this.sessionsGrid.Name = "sessionsGrid";
      this.sessionsGrid.Size = new System.Drawing.Size(527, 279);
      this.sessionsGrid.TabIndex = 0;
      this.sessionsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.sessionsGridMainView});
      this.sessionsGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.sessionsGrid_MouseDoubleClick);
      // 
      // sessionsGridMainView
      // 
      this.sessionsGridMainView.Appearance.Row.Options.UseTextOptions = true;
      this.sessionsGridMainView.Appearance.Row.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
      this.sessionsGridMainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.sessionColumnIcon,
            this.sessionColumnId,
            this.sessionColumnProductName,
            this.sessionColumnApplicationName,
            this.sessionColumnEnvironmentName,
            this.sessionColumnPromotionLevelName,
            this.sessionColumnApplicationVersion,
            this.sessionColumnApplicationType,
            this.sessionColumnApplicationDescription,
            this.sessionColumnCaption,
            this.sessionColumnStatusName,
            this.sessionColumnTimeZoneCaption,
            this.sessionColumnStartDt,
            this.sessionColumnEndDt,
            this.sessionColumnDuration,
            this.sessionColumnAgentVersion,
            this.sessionColumnUserName,
            this.sessionColumnUserDomainName,
            this.sessionColumnHostName,
            this.sessionColumnDnsDomainName,
            this.sessionColumnIsNew,
            this.sessionColumnIsComplete,
            this.sessionColumnHasData,
            this.sessionColumnMessageCount,
            this.sessionColumnCrtiicalMessageCount,
            this.sessionColumnErrorMessageCount,
            this.sessionColumnWarningMessageCount,
            this.sessionColumnAddedDt,
            this.sessionColumnUpdatedDt,
            this.sessionColumnUpdatedUser,
            this.sessionColumnOSVersion,
            this.sessionColumnOSServicePack,
            this.sessionColumnOSCultureName,
            this.sessionColumnOSArchitecture,
            this.sessionColumnOSBootMode,
            this.sessionColumnOSFamilyName,
            this.sessionColumnOSEditionName,
            this.sessionColumnOSFullName,
            this.sessionColumnOSFullNameWithServicePack,
            this.sessionColumnRuntimeVersion,
            this.sessionColumnRuntimeArchitecture,
            this.sessionColumnCurrentCultureName,
            this.sessionColumnCurrentUICultureName,
            this.sessionColumnMemoryMB,
            this.sessionColumnProcessors,
            this.sessionColumnUserInteractive,
            this.sessionColumnTerminalServer,
            this.sessionColumnScreenWidth,
            this.sessionColumnScreenHeight,
            this.sessionColumnColorDepth,
            this.sessionColumnCommandLine});
      styleFormatCondition1.Appearance.BackColor = System.Drawing.Color.WhiteSmoke;
      styleFormatCondition1.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      styleFormatCondition1.Appearance.Options.UseBackColor = true;
      styleFormatCondition1.ApplyToRow = true;
      styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Expression;
      styleFormatCondition1.Expression = "([HasData] == False) And ([IsComplete] == True)";
      this.sessionsGridMainView.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1});
      this.sessionsGridMainView.GridControl = this.sessionsGrid;
      this.sessionsGridMainView.Name = "sessionsGridMainView";
      this.sessionsGridMainView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
      this.sessionsGridMainView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
      this.sessionsGridMainView.OptionsBehavior.AutoExpandAllGroups = true;
      this.sessionsGridMainView.OptionsBehavior.Editable = false;
      this.sessionsGridMainView.OptionsFilter.UseNewCustomFilterDialog = true;
      this.sessionsGridMainView.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.sessionsGridMainView.OptionsSelection.EnableAppearanceHideSelection = false;
      this.sessionsGridMainView.OptionsSelection.MultiSelect = true;
      this.sessionsGridMainView.OptionsView.ShowGroupedColumns = true;
      this.sessionsGridMainView.OptionsView.ShowGroupPanel = false;
      this.sessionsGridMainView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
      this.sessionsGridMainView.OptionsView.ShowIndicator = false;
      this.sessionsGridMainView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
      this.sessionsGridMainView.RowSeparatorHeight = 1;
      this.sessionsGridMainView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.sessionsGridMainView_CustomDrawCell);
      this.sessionsGridMainView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.sessionsGridMainView_SelectionChanged);
      this.sessionsGridMainView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.sessionsGridMainView_FocusedRowChanged);
      this.sessionsGridMainView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.sessionsGridMainView_KeyUp);
      this.sessionsGridMainView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sessionsGridMainView_MouseDown);
      this.sessionsGridMainView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sessionsGridMainView_MouseUp);
      this.sessionsGridMainView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.sessionsGridMainView_MouseMove);
      // 
      // sessionColumnIcon
      // 
      this.sessionColumnIcon.FieldName = "sessionColumnIcon";
      this.sessionColumnIcon.ImageAlignment = System.Drawing.StringAlignment.Center;
      this.sessionColumnIcon.MaxWidth = 20;
      this.sessionColumnIcon.Name = "sessionColumnIcon";
      this.sessionColumnIcon.OptionsColumn.ShowCaption = false;
      this.sessionColumnIcon.OptionsFilter.AllowAutoFilter = false;
      this.sessionColumnIcon.OptionsFilter.AllowFilter = false;
      this.sessionColumnIcon.UnboundType = DevExpress.Data.UnboundColumnType.Object;
      this.sessionColumnIcon.Visible = true;
      this.sessionColumnIcon.VisibleIndex = 0;
      this.sessionColumnIcon.Width = 20;
      // 
      // sessionColumnId
      // 
      this.sessionColumnId.Caption = "Id";
      this.sessionColumnId.FieldName = "Id";
      this.sessionColumnId.Name = "sessionColumnId";
      // 
      // sessionColumnProductName
      // 
      this.sessionColumnProductName.AppearanceCell.Options.UseTextOptions = true;
      this.sessionColumnProductName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      this.sessionColumnProductName.Caption = "Product";
      this.sessionColumnProductName.FieldName = "Product";
      this.sessionColumnProductName.Name = "sessionColumnProductName";
      this.sessionColumnProductName.Visible = true;
      this.sessionColumnProductName.VisibleIndex = 1;
      this.sessionColumnProductName.Width = 23;
      // 
      // sessionColumnApplicationName
      // 
      this.sessionColumnApplicationName.AppearanceCell.Options.UseTextOptions = true;
      this.sessionColumnApplicationName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      this.sessionColumnApplicationName.Caption = "Application";
      this.sessionColumnApplicationName.FieldName = "Application";
      this.sessionColumnApplicationName.Name = "sessionColumnApplicationName";
      this.sessionColumnApplicationName.Visible = true;
      this.sessionColumnApplicationName.VisibleIndex = 2;
      this.sessionColumnApplicationName.Width = 23;
      // 
      // sessionColumnEnvironmentName
      // 
      this.sessionColumnEnvironmentName.AppearanceCell.Options.UseTextOptions = true;
      this.sessionColumnEnvironmentName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      this.sessionColumnEnvironmentName.Caption = "Environment";
      this.sessionColumnEnvironmentName.FieldName = "Environment";
      this.sessionColumnEnvironmentName.Name = "sessionColumnEnvironmentName";
      this.sessionColumnEnvironmentName.Visible = true;
      this.sessionColumnEnvironmentName.VisibleIndex = 3;
      this.sessionColumnEnvironmentName.Width = 23;
      // 
      // sessionColumnPromotionLevelName
      // 
      this.sessionColumnPromotionLevelName.AppearanceCell.Options.UseTextOptions = true;
      this.sessionColumnPromotionLevelName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      this.sessionColumnPromotionLevelName.Caption = "Promotion Level";
      this.sessionColumnPromotionLevelName.FieldName = "PromotionLevel";
      this.sessionColumnPromotionLevelName.Name = "sessionColumnPromotionLevelName";
      this.sessionColumnPromotionLevelName.Visible = true;
      this.sessionColumnPromotionLevelName.VisibleIndex = 4;
      this.sessionColumnPromotionLevelName.Width = 23;
      // 
      // sessionColumnApplicationVersion
      // 
      this.sessionColumnApplicationVersion.Caption = "Version";
      this.sessionColumnApplicationVersion.FieldName = "ApplicationVersion";
      this.sessionColumnApplicationVersion.Name = "sessionColumnApplicationVersion";
      this.sessionColumnApplicationVersion.Visible = true;
      this.sessionColumnApplicationVersion.VisibleIndex = 5;
      this.sessionColumnApplicationVersion.Width = 23;
      // 
      // sessionColumnApplicationType
      // 
      this.sessionColumnApplicationType.AppearanceCell.Options.UseTextOptions = true;
      this.sessionColumnApplicationType.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      this.sessionColumnApplicationType.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnApplicationType.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnApplicationType.Caption = "Type";
      this.sessionColumnApplicationType.FieldName = "ApplicationType";
      this.sessionColumnApplicationType.Name = "sessionColumnApplicationType";
      this.sessionColumnApplicationType.Visible = true;
      this.sessionColumnApplicationType.VisibleIndex = 6;
      this.sessionColumnApplicationType.Width = 23;
      // 
      // sessionColumnApplicationDescription
      // 
      this.sessionColumnApplicationDescription.Caption = "Description";
      this.sessionColumnApplicationDescription.FieldName = "ApplicationDescription";
      this.sessionColumnApplicationDescription.Name = "sessionColumnApplicationDescription";
      // 
      // sessionColumnCaption
      // 
      this.sessionColumnCaption.Caption = "Caption";
      this.sessionColumnCaption.FieldName = "Caption";
      this.sessionColumnCaption.Name = "sessionColumnCaption";
      // 
      // sessionColumnStatusName
      // 
      this.sessionColumnStatusName.AppearanceCell.Options.UseTextOptions = true;
      this.sessionColumnStatusName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      this.sessionColumnStatusName.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnStatusName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnStatusName.Caption = "Status";
      this.sessionColumnStatusName.FieldName = "Status";
      this.sessionColumnStatusName.Name = "sessionColumnStatusName";
      this.sessionColumnStatusName.Visible = true;
      this.sessionColumnStatusName.VisibleIndex = 7;
      this.sessionColumnStatusName.Width = 23;
      // 
      // sessionColumnTimeZoneCaption
      // 
      this.sessionColumnTimeZoneCaption.Caption = "Time Zone";
      this.sessionColumnTimeZoneCaption.FieldName = "TimeZoneCaption";
      this.sessionColumnTimeZoneCaption.Name = "sessionColumnTimeZoneCaption";
      // 
      // sessionColumnStartDt
      // 
      this.sessionColumnStartDt.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnStartDt.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnStartDt.Caption = "Started";
      this.sessionColumnStartDt.DisplayFormat.FormatString = "g";
      this.sessionColumnStartDt.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      this.sessionColumnStartDt.FieldName = "DisplayStartDateTime.DateTime";
      this.sessionColumnStartDt.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DateRange;
      this.sessionColumnStartDt.Name = "sessionColumnStartDt";
      this.sessionColumnStartDt.Visible = true;
      this.sessionColumnStartDt.VisibleIndex = 8;
      this.sessionColumnStartDt.Width = 23;
      // 
      // sessionColumnEndDt
      // 
      this.sessionColumnEndDt.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnEndDt.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnEndDt.Caption = "Ended";
      this.sessionColumnEndDt.DisplayFormat.FormatString = "g";
      this.sessionColumnEndDt.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      this.sessionColumnEndDt.FieldName = "DisplayEndDateTime.DateTime";
      this.sessionColumnEndDt.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DateRange;
      this.sessionColumnEndDt.Name = "sessionColumnEndDt";
      this.sessionColumnEndDt.Visible = true;
      this.sessionColumnEndDt.VisibleIndex = 9;
      this.sessionColumnEndDt.Width = 23;
      // 
      // sessionColumnDuration
      // 
      this.sessionColumnDuration.AppearanceCell.Options.UseTextOptions = true;
      this.sessionColumnDuration.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.sessionColumnDuration.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnDuration.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnDuration.Caption = "Duration";
      this.sessionColumnDuration.DisplayFormat.FormatString = "c";
      this.sessionColumnDuration.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.sessionColumnDuration.FieldName = "Duration";
      this.sessionColumnDuration.Name = "sessionColumnDuration";
      this.sessionColumnDuration.Visible = true;
      this.sessionColumnDuration.VisibleIndex = 10;
      this.sessionColumnDuration.Width = 23;
      // 
      // sessionColumnAgentVersion
      // 
      this.sessionColumnAgentVersion.Caption = "Agent Version";
      this.sessionColumnAgentVersion.FieldName = "AgentVersion";
      this.sessionColumnAgentVersion.Name = "sessionColumnAgentVersion";
      // 
      // sessionColumnUserName
      // 
      this.sessionColumnUserName.Caption = "User";
      this.sessionColumnUserName.FieldName = "UserName";
      this.sessionColumnUserName.Name = "sessionColumnUserName";
      this.sessionColumnUserName.Visible = true;
      this.sessionColumnUserName.VisibleIndex = 11;
      this.sessionColumnUserName.Width = 23;
      // 
      // sessionColumnUserDomainName
      // 
      this.sessionColumnUserDomainName.Caption = "Domain";
      this.sessionColumnUserDomainName.FieldName = "UserDomainName";
      this.sessionColumnUserDomainName.Name = "sessionColumnUserDomainName";
      this.sessionColumnUserDomainName.Visible = true;
      this.sessionColumnUserDomainName.VisibleIndex = 12;
      this.sessionColumnUserDomainName.Width = 23;
      // 
      // sessionColumnHostName
      // 
      this.sessionColumnHostName.Caption = "Computer";
      this.sessionColumnHostName.FieldName = "HostName";
      this.sessionColumnHostName.Name = "sessionColumnHostName";
      this.sessionColumnHostName.Visible = true;
      this.sessionColumnHostName.VisibleIndex = 13;
      this.sessionColumnHostName.Width = 23;
      // 
      // sessionColumnDnsDomainName
      // 
      this.sessionColumnDnsDomainName.Caption = "Dns Domain";
      this.sessionColumnDnsDomainName.FieldName = "DnsDomainName";
      this.sessionColumnDnsDomainName.Name = "sessionColumnDnsDomainName";
      this.sessionColumnDnsDomainName.Visible = true;
      this.sessionColumnDnsDomainName.VisibleIndex = 14;
      this.sessionColumnDnsDomainName.Width = 23;
      // 
      // sessionColumnIsComplete
      // 
      this.sessionColumnIsComplete.Caption = "Complete";
      this.sessionColumnIsComplete.FieldName = "IsComplete";
      this.sessionColumnIsComplete.Name = "sessionColumnIsComplete";
      this.sessionColumnIsComplete.Width = 25;
      // 
      // sessionColumnMessageCount
      // 
      this.sessionColumnMessageCount.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnMessageCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnMessageCount.Caption = "Messages";
      this.sessionColumnMessageCount.DisplayFormat.FormatString = "N0";
      this.sessionColumnMessageCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.sessionColumnMessageCount.FieldName = "MessageCount";
      this.sessionColumnMessageCount.Name = "sessionColumnMessageCount";
      this.sessionColumnMessageCount.Visible = true;
      this.sessionColumnMessageCount.VisibleIndex = 15;
      this.sessionColumnMessageCount.Width = 23;
      // 
      // sessionColumnCrtiicalMessageCount
      // 
      this.sessionColumnCrtiicalMessageCount.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnCrtiicalMessageCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnCrtiicalMessageCount.Caption = "Critical";
      this.sessionColumnCrtiicalMessageCount.DisplayFormat.FormatString = "N0";
      this.sessionColumnCrtiicalMessageCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.sessionColumnCrtiicalMessageCount.FieldName = "CriticalCount";
      this.sessionColumnCrtiicalMessageCount.Name = "sessionColumnCrtiicalMessageCount";
      this.sessionColumnCrtiicalMessageCount.Visible = true;
      this.sessionColumnCrtiicalMessageCount.VisibleIndex = 16;
      this.sessionColumnCrtiicalMessageCount.Width = 23;
      // 
      // sessionColumnErrorMessageCount
      // 
      this.sessionColumnErrorMessageCount.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnErrorMessageCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnErrorMessageCount.Caption = "Errors";
      this.sessionColumnErrorMessageCount.DisplayFormat.FormatString = "N0";
      this.sessionColumnErrorMessageCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.sessionColumnErrorMessageCount.FieldName = "ErrorCount";
      this.sessionColumnErrorMessageCount.Name = "sessionColumnErrorMessageCount";
      this.sessionColumnErrorMessageCount.Visible = true;
      this.sessionColumnErrorMessageCount.VisibleIndex = 17;
      this.sessionColumnErrorMessageCount.Width = 23;
      // 
      // sessionColumnWarningMessageCount
      // 
      this.sessionColumnWarningMessageCount.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnWarningMessageCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnWarningMessageCount.Caption = "Warnings";
      this.sessionColumnWarningMessageCount.DisplayFormat.FormatString = "N0";
      this.sessionColumnWarningMessageCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.sessionColumnWarningMessageCount.FieldName = "WarningCount";
      this.sessionColumnWarningMessageCount.Name = "sessionColumnWarningMessageCount";
      this.sessionColumnWarningMessageCount.Visible = true;
      this.sessionColumnWarningMessageCount.VisibleIndex = 18;
      this.sessionColumnWarningMessageCount.Width = 20;
      // 
      // sessionColumnAddedDt
      // 
      this.sessionColumnAddedDt.AppearanceHeader.Options.UseTextOptions = true;
      this.sessionColumnAddedDt.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.sessionColumnAddedDt.Caption = "Added";
      this.sessionColumnAddedDt.DisplayFormat.FormatString = "g";
      this.sessionColumnAddedDt.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      this.sessionColumnAddedDt.FieldName = "DisplayAddedDateTime.DateTime";
      this.sessionColumnAddedDt.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DateRange;
      this.sessionColumnAddedDt.Name = "sessionColumnAddedDt";
      this.sessionColumnAddedDt.Visible = true;
      this.sessionColumnAddedDt.VisibleIndex = 19;
      this.sessionColumnAddedDt.Width = 24;
      // 
      // sessionColumnUpdatedDt
      // 
      this.sessionColumnUpdatedDt.Caption = "Updated";
      this.sessionColumnUpdatedDt.DisplayFormat.FormatString = "g";
      this.sessionColumnUpdatedDt.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      this.sessionColumnUpdatedDt.FieldName = "DisplayUpdatedDateTime.DateTime";
      this.sessionColumnUpdatedDt.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DateRange;
      this.sessionColumnUpdatedDt.Name = "sessionColumnUpdatedDt";
      // 
      // sessionColumnUpdatedUser
      // 
      this.sessionColumnUpdatedUser.Caption = "Update User";
      this.sessionColumnUpdatedUser.FieldName = "UpdatedUser";
      this.sessionColumnUpdatedUser.Name = "sessionColumnUpdatedUser";
      // 
      // sessionColumnOSVersion
      // 
      this.sessionColumnOSVersion.Caption = "OS Version";
      this.sessionColumnOSVersion.FieldName = "OSVersion";
      this.sessionColumnOSVersion.Name = "sessionColumnOSVersion";
      this.sessionColumnOSVersion.ToolTip = "Operating System Version";
      // 
      // sessionColumnOSServicePack
      // 
      this.sessionColumnOSServicePack.Caption = "OS Service Pack";
      this.sessionColumnOSServicePack.FieldName = "OSServicePack";
      this.sessionColumnOSServicePack.Name = "sessionColumnOSServicePack";
      // 
      // sessionColumnOSCultureName
      // 
      this.sessionColumnOSCultureName.Caption = "OS Culture";
      this.sessionColumnOSCultureName.FieldName = "OSCultureName";
      this.sessionColumnOSCultureName.Name = "sessionColumnOSCultureName";
      // 
      // sessionColumnOSArchitecture
      // 
      this.sessionColumnOSArchitecture.Caption = "OS Architecture";
      this.sessionColumnOSArchitecture.FieldName = "OSArchitecture";
      this.sessionColumnOSArchitecture.Name = "sessionColumnOSArchitecture";
      // 
      // sessionColumnOSBootMode
      // 
      this.sessionColumnOSBootMode.Caption = "OS Boot Mode";
      this.sessionColumnOSBootMode.FieldName = "OSBootMoode";
      this.sessionColumnOSBootMode.Name = "sessionColumnOSBootMode";
      // 
      // sessionColumnOSFamilyName
      // 
      this.sessionColumnOSFamilyName.Caption = "OS Family";
      this.sessionColumnOSFamilyName.FieldName = "OSFamilyName";
      this.sessionColumnOSFamilyName.Name = "sessionColumnOSFamilyName";
      this.sessionColumnOSFamilyName.ToolTip = "The well known operating system family name, like Windows Vista or Windows Server 2" +
          "003.";
      // 
      // sessionColumnOSEditionName
      // 
      this.sessionColumnOSEditionName.Caption = "OS Edition";
      this.sessionColumnOSEditionName.FieldName = "OSEditionName";
      this.sessionColumnOSEditionName.Name = "sessionColumnOSEditionName";
      this.sessionColumnOSEditionName.ToolTip = "The edition of the operating system without the family name, such as Workstation or" +
          " Standard Server.";
      // 
      // sessionColumnOSFullName
      // 
      this.sessionColumnOSFullName.Caption = "OS Full Name";
      this.sessionColumnOSFullName.FieldName = "OSFullName";
      this.sessionColumnOSFullName.Name = "sessionColumnOSFullName";
      this.sessionColumnOSFullName.ToolTip = "The well known OS name and edition name";
      // 
      // sessionColumnOSFullNameWithServicePack
      // 
      this.sessionColumnOSFullNameWithServicePack.Caption = "OS Full Name & Service Pack";
      this.sessionColumnOSFullNameWithServicePack.FieldName = "OSFullNameWithServicePack";
      this.sessionColumnOSFullNameWithServicePack.Name = "sessionColumnOSFullNameWithServicePack";
      this.sessionColumnOSFullNameWithServicePack.ToolTip = "The well known OS name, edition name, and service pack like Windows XP Professional" +
          " Service Pack 3";
      // 
      // sessionColumnRuntimeVersion
      // 
      this.sessionColumnRuntimeVersion.Caption = "Runtime Version";
      this.sessionColumnRuntimeVersion.FieldName = "RuntimeVersion";
      this.sessionColumnRuntimeVersion.Name = "sessionColumnRuntimeVersion";
      this.sessionColumnRuntimeVersion.ToolTip = "The version of the .NET runtime that the application domain is running as.";
      // 
      // sessionColumnRuntimeArchitecture
      // 
      this.sessionColumnRuntimeArchitecture.Caption = "Process Architecture";
      this.sessionColumnRuntimeArchitecture.FieldName = "RuntimeArchitecture";
      this.sessionColumnRuntimeArchitecture.Name = "sessionColumnRuntimeArchitecture";
      this.sessionColumnRuntimeArchitecture.ToolTip = "The processor architecture the process is running as.";
      // 
      // sessionColumnCurrentCultureName
      // 
      this.sessionColumnCurrentCultureName.Caption = "Culture";
      this.sessionColumnCurrentCultureName.FieldName = "CurrentCultureName";
      this.sessionColumnCurrentCultureName.Name = "sessionColumnCurrentCultureName";
      this.sessionColumnCurrentCultureName.ToolTip = "The current application culture name.";
      // 
      // sessionColumnCurrentUICultureName
      // 
      this.sessionColumnCurrentUICultureName.Caption = "UI Culture";
      this.sessionColumnCurrentUICultureName.FieldName = "CurrentUICultureName";
      this.sessionColumnCurrentUICultureName.Name = "sessionColumnCurrentUICultureName";
      this.sessionColumnCurrentUICultureName.ToolTip = "The current user interface culture name.";
      // 
      // sessionColumnMemoryMB
      // 
      this.sessionColumnMemoryMB.Caption = "Memory";
      this.sessionColumnMemoryMB.FieldName = "MemoryMB";
      this.sessionColumnMemoryMB.Name = "sessionColumnMemoryMB";
      this.sessionColumnMemoryMB.ToolTip = "The number of megabytes of installed memory in the host computer.";
      // 
      // sessionColumnProcessors
      // 
      this.sessionColumnProcessors.Caption = "Processors";
      this.sessionColumnProcessors.FieldName = "Processors";
      this.sessionColumnProcessors.Name = "sessionColumnProcessors";
      this.sessionColumnProcessors.ToolTip = "The number of physical processor sockets in the host computer.";
      // 
      // sessionColumnUserInteractive
      // 
      this.sessionColumnUserInteractive.Caption = "Interactive";
      this.sessionColumnUserInteractive.FieldName = "UserInteractive";
      this.sessionColumnUserInteractive.Name = "sessionColumnUserInteractive";
      // 
      // sessionColumnTerminalServer
      // 
      this.sessionColumnTerminalServer.Caption = "Terminal Server";
      this.sessionColumnTerminalServer.FieldName = "TerminalServer";
      this.sessionColumnTerminalServer.Name = "sessionColumnTerminalServer";
      this.sessionColumnTerminalServer.ToolTip = "Indicates if the session was run through terminal server.  Only applies to User Int" +
          "eractive sessions.";
      // 
      // sessionColumnScreenWidth
      // 
      this.sessionColumnScreenWidth.Caption = "Screen Width";
      this.sessionColumnScreenWidth.FieldName = "ScreenWidth ";
      this.sessionColumnScreenWidth.Name = "sessionColumnScreenWidth";
      this.sessionColumnScreenWidth.ToolTip = "The number of pixels wide of the virtual desktop.";
      // 
      // sessionColumnScreenHeight
      // 
      this.sessionColumnScreenHeight.Caption = "Screen Height";
      this.sessionColumnScreenHeight.FieldName = "ScreenHeight";
      this.sessionColumnScreenHeight.Name = "sessionColumnScreenHeight";
      this.sessionColumnScreenHeight.ToolTip = "The number of pixels tall for the virtual desktop.";
      // 
      // sessionColumnColorDepth
      // 
      this.sessionColumnColorDepth.Caption = "Color Depth";
      this.sessionColumnColorDepth.Name = "sessionColumnColorDepth";
      this.sessionColumnColorDepth.ToolTip = "The number of bits of color depth.";
      // 
      // sessionColumnCommandLine
      // 
      this.sessionColumnCommandLine.Caption = "Command Line";
      this.sessionColumnCommandLine.Name = "sessionColumnCommandLine";
      this.sessionColumnCommandLine.ToolTip = "The complete command line used to execute the process including arguments.";
      // 
      // UIDXSessions
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.sessionsGrid);
      this.Name = "UIDXSessions";
      this.Size = new System.Drawing.Size(527, 279);
      ((System.ComponentModel.ISupportInitialize)(this.sessionsGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.sessionsGridMainView)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

  }
}
