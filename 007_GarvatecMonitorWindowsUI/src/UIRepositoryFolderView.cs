using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Data;

using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Serialization;
using Garvatec.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Garvatec.Monitor.Windows.UI
{
	/// <summary>
	/// View for an individual folder in the session explorer
	/// </summary>
	public class UIRepositoryFolderView : DevExpress.XtraEditors.XtraUserControl, IUIView
	{
		//NOTE: Leave this as a constant instead of using typeof so that changes to this class will be picked up with Resharper identify information warnings.
		/// <summary>
		/// The category used for all log messages written by this class.
		/// </summary>
		internal const string LogCategory = "Garvatec.User Interface.Repository View";
		private const string UnselectedSessionSummaryLabel = "Select a Summary to View Sessions";

		/// <summary>
		/// Constructs a RepositoryFolderView with the given folder tree node
		/// </summary>
		public UIRepositoryFolderView(UIRepositoryFolderTreeNodeBase treeNode)
		{
			m_TreeNode = treeNode;
			Text = m_TreeNode.Text;

			string repositoryPathType;

			// Only a Repository supplies a path type. Any other repository is keyed as "package",
			// and that string selects which preferences set is loaded.
			if (m_TreeNode.Repository is Repository)
			{
				Repository repository = (Repository) m_TreeNode.Repository;

				repositoryPathType = repository.PathType.ToString();
			}
			else
			{
				repositoryPathType = "package";
			}

			// At design time no preferences object exists. Every later use checks
			// m_UserPreferences for null.
			if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
			{
				//creating this in the designer was generating a null reference exception, so if we are in design-time, don't actually create the preferences object.
				m_UserPreferences = new RepositoryViewPreferences(repositoryPathType);
			}

			// The as-cast gives null when the container's manager is a different type. That null
			// is passed on to the master-detail initialization.
			m_UserPreferenceManager = m_TreeNode.Container.UserPreferenceManager as UserPreferencesManager;
	
			InitializeComponent();

			//ApplyOSFont needs to go after InitializeComponent since that's where the children are set up
			FormTools.ApplyOSFont(this);
			FormTools.FixHelpProviderPath(garvatecHelpProvider);
		}

		private const int BaseHeightTransitionPoint = 720;
		private const int BaseSummaryViewHeightLarge = 245;
		private const int BaseSummaryViewHeightSmall = 148;

		private int m_HeightTransitionPoint = BaseHeightTransitionPoint;
		private int m_SummaryViewHeightLarge = BaseSummaryViewHeightLarge;
		private int m_SummaryViewHeightSmall = BaseSummaryViewHeightSmall;

		private readonly UIRepositoryFolderTreeNodeBase m_TreeNode;
		private readonly RepositoryViewPreferences m_UserPreferences;
		private readonly UserPreferencesManager m_UserPreferenceManager;

		/// <summary>
		/// Filtering is done in two stages. This collection holds the tree node's sessions narrowed
		/// by the filter combos and feeds all three summary containers. The next collection narrows
		/// it further by the active summary view and feeds the session grid.
		/// </summary>
		private SessionSummaryCollection m_FilteredSessions; //these are repo.Sessions, filtered by the screen filter panel - Multiple Summary Views will use this as source of their filtering
		private SessionSummaryCollection m_SummarySessions; //these are the m_FilteredSessions, further filtered by the data in the DataSummary views.
		private SessionSummaryCollection m_TreeNodeSessions; //the tree node's sessions whose environment and promotion level lists we follow
		private SessionFilter m_SessionFilter;

		private bool m_OnLoadProcessed;
		private bool m_ShowEnvironment = true;
		private bool m_ShowPromotionLevel = true;

		private BarManager m_BarManager;
		private SummaryViewSize m_ViewSize;
		private IUISummaryView m_ActiveSummaryView;

		private IContainer components;
		private LookUpEdit cboStatus;
		private Label label3;
		private ToolTip ToolTipGenerator;
		private HelpProvider garvatecHelpProvider;
		private UISummaryViewContainer summaryViewContainer1;
		private UISummaryViewContainer summaryViewContainer2;
		private UISummaryViewContainer summaryViewContainer3;
		private TableLayoutPanel filterLayoutPanel;
		private UIDBDropdownList cboProduct;
		private UIDBDropdownList cboApplication;
		private UIDBDropdownList cboComputer;
		private TableLayoutPanel mainTableLayoutPanel;
		private TableLayoutPanel summaryViewTableLayout;
		private Panel statusFilterPanel;
		private Panel headingPanel;
		private Label lblSessionsFilter;
		private UIDBDropdownList cboPromotionLevel;
		private UIDBDropdownList cboEnvironment;
		private UISessionsMasterDetail sessionsMasterDetail;

		/// <summary>
		/// Fires when the user wants to download one or more selected sessions
		/// </summary>
		public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsDownload;
		/// <summary>
		/// Fires when the user wants to Export one or more selected sessions
		/// </summary>
		public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsExport;
		/// <summary>
		/// Fires when the user wants to open one session to view it
		/// </summary>
		public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpen;
		/// <summary>
		/// Fires when the user wants to open one session to full screen to view it
		/// </summary>
		public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpenFullScreen;
		/// <summary>
		/// Fires when the user wants to remove a session
		/// </summary>
		public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsRemove;
		/// <summary>
		/// Fires when the user wants to mark the selected sessions as read
		/// </summary>
		public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkRead;
		/// <summary>
		/// Fires when the user wants to mark the selected sessions as unread (new)
		/// </summary>
		public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkUnread;

		/// <summary>
		/// Event fired when this view has been closed (after the close completes) to signal external viewers of that.
		/// </summary>
		public event EventHandler ViewClosed;

		/// <summary>
		/// Event fired when this view is being closed to allow others to cancel if needed.
		/// </summary>
		public event FormClosingEventHandler ViewClosing;

		/// <summary>
		/// Refreshes data for the current view.  Generally called by the explorer in response to a repository refresh
		/// event
		/// </summary>
		public void RefreshData()
		{
		}

		/// <summary>
		/// Close out this view for good.  Returns false if the close was cancelled.  Use the Closing and Closed events
		/// for more control
		/// </summary>
		public bool Close(CloseReason closeReason)
		{
			return true;
		}

		public UICommandManager CommandManager
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// BarManager to use for context menus
		/// </summary>
		[Description("The bar manager to use for context menus")]
		[Browsable(true)]
		[DefaultValue(null)]
		public BarManager BarManager
		{
			get
			{
				return m_BarManager;
			}
			// The same bar manager is pushed to the grid and all three containers. It must be set
			// after construction, since those child controls are created in InitializeComponent.
			set
			{
				m_BarManager = value;
				sessionsMasterDetail.BarManager = value;
				summaryViewContainer1.BarManager = value;
				summaryViewContainer2.BarManager = value;
				summaryViewContainer3.BarManager = value;
			}
		}

		/// <summary>
		/// The summary collection is unsubscribed before the field is cleared. This stops a late
		/// ListChanged from reaching a disposed view.
		/// </summary>
		private void ReleaseManagedResources()
		{
			if (m_FilteredSessions != null)
			{
				m_FilteredSessions.Dispose();
				m_FilteredSessions = null;
			}

			if (m_SummarySessions != null)
			{
				m_SummarySessions.Dispose();
				m_SummarySessions.ListChanged -= SummarySessions_ListChanged;
				m_SummarySessions = null;
			}

			if (m_TreeNodeSessions != null)
			{
				m_TreeNodeSessions.Environments.ListChanged -= EnvironmentsOnListChanged;
				m_TreeNodeSessions.PromotionLevels.ListChanged -= PromotionLevelsOnListChanged;
				m_TreeNodeSessions = null;
			}

			//We can't dispose the filter!
			m_SessionFilter = null;
		}

		protected override void OnLoad(EventArgs e)
		{
			// OnLoad can run more than once for the same control. Only the first call builds the
			// collections and attaches handlers, so they are not duplicated.
			if (m_OnLoadProcessed == false)
			{
				m_OnLoadProcessed = true;

				lblSessionsFilter.Text = string.Format("Find Sessions Within {0}", m_TreeNode.Text);

				// The filter and m_FilteredSessions must exist before InitializeCombos, because
				// InitializeCombos ends with OnFilter, which writes to both.
				m_SessionFilter = new SessionFilter();
				m_FilteredSessions = m_TreeNode.Sessions.Clone(summary => m_SessionFilter.SessionMatchPredicate(summary));

				InitializeCombos();

				// The summary clone is made after InitializeCombos, so it starts from the
				// collection with the combo filter already applied.
				m_SummarySessions = m_FilteredSessions.Clone();
				m_SummarySessions.ListChanged += SummarySessions_ListChanged;

				//Detail View (bottom part of screen)...
				IPersistentRepository repository = m_TreeNode.Repository;
				if (repository.GetType() == typeof(Repository))
				{
					// Only the concrete Repository type allows downloads. Subclasses and other
					// IPersistentRepository implementations get AllowDownload false, because the
					// check is an exact type match.
					sessionsMasterDetail.AllowDownload = true; //downloads not allowed for package-based repositories
				}
				else
				{
					sessionsMasterDetail.AllowDownload = false;
				}

				// These columns are hidden for every folder view. Environment and promotion level
				// are toggled later by list size.
				sessionsMasterDetail.SetColumnVisible(SessionColumn.ApplicationType, false);
				sessionsMasterDetail.SetColumnVisible(SessionColumn.StatusName, false);
				sessionsMasterDetail.SetColumnVisible(SessionColumn.UserDomainName, false);
				sessionsMasterDetail.Initialize(m_TreeNode.Repository, m_TreeNode.RepositoryNode.ContextMenuCommandManager, m_UserPreferenceManager, SessionsGridView.None, SessionDetailsView.Details);
				// The grid binds to the second-stage collection, so it shows only sessions that
				// pass both the combos and the active summary view.
				sessionsMasterDetail.Sessions = m_SummarySessions;

				//Summary Views (top part of screen)...
				RepositoryAddInManager addInManager = m_TreeNode.RepositoryNode.AddInManager;
				ContextMenuSessionSummaryViewManager contextMenuViewManager = m_TreeNode.RepositoryNode.ContextMenuViewManager;

				summaryViewContainer1.Initialize(m_TreeNode.Repository, addInManager, contextMenuViewManager, true);
				summaryViewContainer2.Initialize(m_TreeNode.Repository, addInManager, contextMenuViewManager, false);
				summaryViewContainer3.Initialize(m_TreeNode.Repository, addInManager, contextMenuViewManager, false);

				sessionsMasterDetail.SessionsDownload += sessionsMasterDetail_SessionsDownload;
				sessionsMasterDetail.SessionsExport += sessionsMasterDetail_SessionsExport;
				sessionsMasterDetail.SessionsOpen += sessionsMasterDetail_SessionsOpen;
				sessionsMasterDetail.SessionsOpenFullScreen += sessionsMasterDetail_SessionsOpenFullScreen;
				sessionsMasterDetail.SessionsRemove += sessionsMasterDetail_SessionsRemove;
				sessionsMasterDetail.SessionsMarkRead += sessionsMasterDetail_SessionsMarkRead;
				sessionsMasterDetail.SessionsMarkUnread += sessionsMasterDetail_SessionsMarkUnread;
				sessionsMasterDetail.DetailsViewChanged += sessionsMasterDetail_DetailsViewChanged;
				sessionsMasterDetail.ListViewChanged += sessionsMasterDetail_ListViewChanged;

				//Set the sizes
				SetSummaryViewHeights();
				// The initial size is Regular. The Resize handler switches to Small later if the
				// control is shorter than the transition point.
				SetSummaryViewSize(SummaryViewSize.Regular);

				//Set the visual elements per the saved preferences.
				if (m_UserPreferences != null)
				{
					try
					{
						// Each slot gets its own fallback mode. It is used when the saved add-in
						// view can't be found.
						ActionSummaryViewSetMode(summaryViewContainer1, m_UserPreferences.SummarySlot1Mode, m_UserPreferences.SummarySlot1AddIn, SummaryViewMode.SessionsByTimeframe);
						ActionSummaryViewSetMode(summaryViewContainer2, m_UserPreferences.SummarySlot2Mode, m_UserPreferences.SummarySlot2AddIn, SummaryViewMode.SeverityByApplication);
						ActionSummaryViewSetMode(summaryViewContainer3, m_UserPreferences.SummarySlot3Mode, m_UserPreferences.SummarySlot3AddIn, SummaryViewMode.SessionsByApplication);

						sessionsMasterDetail.ListView = m_UserPreferences.SessionsGridView;
						sessionsMasterDetail.DetailsView = m_UserPreferences.SessionDetailsMode;
					}
					catch (Exception ex)
					{
						Log.RecordException(0, ex, null, LogCategory, true);
					}
				}

				// ModeChanged handlers are attached only after the saved modes are restored.
				// Restoring modes therefore doesn't write the same values back and call Save three
				// times.
				summaryViewContainer1.ModeChanged += summaryViewContainer1_ModeChanged;
				summaryViewContainer2.ModeChanged += summaryViewContainer2_ModeChanged;
				summaryViewContainer3.ModeChanged += summaryViewContainer3_ModeChanged;

				// The containers receive their source collection only after their mode is set.
				summaryViewContainer1.SessionSummaries = m_FilteredSessions;
				summaryViewContainer2.SessionSummaries = m_FilteredSessions;
				summaryViewContainer3.SessionSummaries = m_FilteredSessions;

				// Summary container 1 starts as the active view. This applies its selection filter
				// to the grid and sets the list label.
				DisplaySessionsSummarySessions(summaryViewContainer1); //Initialize the login sessions we are showing...
			}

			base.OnLoad(e);
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			if ((specified & BoundsSpecified.Height) == BoundsSpecified.Height)
			{
				// Each pass multiplies the current values, not the Base constants, so scaling
				// builds up. For example, factor 1.25 turns 720/148/245 into 900/185/306, and a
				// second 1.25 scales those results again. The casts truncate rather than round.
				int newTransitionPoint = (int)(factor.Height * m_HeightTransitionPoint);
				int newSummarySmall = (int)(factor.Height * m_SummaryViewHeightSmall);
				int newSummaryLarge = (int)(factor.Height * m_SummaryViewHeightLarge);

				m_HeightTransitionPoint = newTransitionPoint;
				m_SummaryViewHeightSmall = newSummarySmall;
				m_SummaryViewHeightLarge = newSummaryLarge;

				// The containers get the new heights here. The row height is recomputed only on
				// the next SetSummaryViewSize call.
				SetSummaryViewHeights();
			}
		}

		private const int SessionSummariesRowIndex = 2;

		private void ActionSummaryViewSetMode(UISummaryViewContainer viewContainer, SummaryViewMode mode, string addInName, SummaryViewMode defaultView)
		{
			try
			{
				SessionSummaryViewExtension summaryViewExtension = null;

				// Add-in names are matched ignoring case, and the first match wins. If two
				// extensions share a name, only the first can be restored.
				if (mode == SummaryViewMode.AddInView && (string.IsNullOrEmpty(addInName) == false))
				{
					IEnumerable<SessionSummaryViewExtension> extensions = viewContainer.RepositoryAddInManager.GetSessionSummaryViews();

					foreach (SessionSummaryViewExtension extension in extensions)
					{
						if (extension.Name.Equals(addInName, StringComparison.OrdinalIgnoreCase))
						{
							summaryViewExtension = extension;
							break;
						}
					}
				}

				// If the saved add-in view isn't loaded, the slot falls back to defaultView. The
				// stored add-in name is not cleared.
				if (mode == SummaryViewMode.AddInView)
				{
					if (summaryViewExtension == null)
					{
						Log.Write(LogMessageSeverity.Warning, LogCategory, "Ignoring view perference because addin view is not loaded", "The summary view container {0} is set to use add in view {1} but it isn't loaded, so we'll switch back to a default.", viewContainer.Name, addInName);
						viewContainer.Mode = defaultView;
					}
					else
					{
						viewContainer.Mode = mode;
						viewContainer.AddInView = summaryViewExtension;
					}
				}
				else
				{
					viewContainer.Mode = mode;
				}
			}
			catch (Exception ex)
			{
				Log.RecordException(0, ex, null, LogCategory, true);
			}
		}

		private void ActionShowEnvironment(bool isVisible)
		{
			// Returns early when nothing changed, so the list-change handlers can call this on
			// every change without toggling the grid column each time.
			if (m_ShowEnvironment == isVisible)
			{
				return;
			}

			m_ShowEnvironment = isVisible;

			sessionsMasterDetail.SetColumnVisible(SessionColumn.EnvironmentName, isVisible);
		}

		private void ActionShowPromotionLevel(bool isVisible)
		{
			if (m_ShowPromotionLevel == isVisible)
			{
				return;
			}

			m_ShowPromotionLevel = isVisible;

			sessionsMasterDetail.SetColumnVisible(SessionColumn.PromotionLevelName, isVisible);
		}

		/// <summary>
		/// Fires when the user wants to download one or more selected sessions
		/// </summary>
		private void OnSessionsDownload(IList<Guid> sessionIds)
		{
			// The delegate is copied to a local first. If a handler unsubscribes between the null
			// check and the call, the raise cannot fail with a null reference.
			var handlers = SessionsDownload;
			if (handlers != null)
			{
				handlers(this, new SelectedItemsEventArgs<Guid>(sessionIds));
			}
		}

		/// <summary>
		/// Fires when the user wants to Export one or more selected sessions
		/// </summary>
		private void OnSessionsExport(IList<Guid> sessionIds)
		{
			var handlers = SessionsExport;
			if (handlers != null)
			{
				handlers(this, new SelectedItemsEventArgs<Guid>(sessionIds));
			}
		}

		/// <summary>
		/// Fires when the user wants to open one session to view it
		/// </summary>
		private void OnSessionsOpen(IList<Guid> sessionIds)
		{
			EventHandler<SelectedItemsEventArgs<Guid>> handlers = SessionsOpen;
			if (handlers != null)
			{
				handlers(this, new SelectedItemsEventArgs<Guid>(sessionIds));
			}
		}

		/// <summary>
		/// Fires when the user wants to open one session to view it
		/// </summary>
		private void OnSessionsOpenFullScreen(IList<Guid> sessionIds)
		{
			EventHandler<SelectedItemsEventArgs<Guid>> handlers = SessionsOpenFullScreen;
			if (handlers != null)
			{
				handlers(this, new SelectedItemsEventArgs<Guid>(sessionIds));
			}
		}

		/// <summary>
		/// Fires when the user wants to remove a session
		/// </summary>
		private void OnSessionsRemove(IList<Guid> sessionIds)
		{
			EventHandler<SelectedItemsEventArgs<Guid>> handlers = SessionsRemove;
			if (handlers != null)
			{
				handlers(this, new SelectedItemsEventArgs<Guid>(sessionIds));
			}
		}

		/// <summary>
		/// Fires when the user wants to mark the selected session as read
		/// </summary>
		private void OnSessionsMarkRead(IList<Guid> sessionIds)
		{
			EventHandler<SelectedItemsEventArgs<Guid>> handlers = SessionsMarkRead;
			if (handlers != null)
			{
				handlers(this, new SelectedItemsEventArgs<Guid>(sessionIds));
			}
		}

		/// <summary>
		/// Fires when the user wants to mark the selected session as unread (new)
		/// </summary>
		private void OnSessionsMarkUnread(IList<Guid> sessionIds)
		{
			EventHandler<SelectedItemsEventArgs<Guid>> handlers = SessionsMarkUnread;
			if (handlers != null)
			{
				handlers(this, new SelectedItemsEventArgs<Guid>(sessionIds));
			}
		}

		private void InitializeCombos()
		{
			var sessions = m_TreeNode.Sessions;
			m_TreeNodeSessions = sessions;
			DataSet sessionStatusTable = m_TreeNode.Repository.GetSessionStatuses();

			//to prevent making set database calls 5 times (once for each setting), we suspend the filtering until
			//all combos are loaded.
			cboStatus.EditValueChanged -= FilterComboEditValueChanged;
			SetComboData(cboStatus, DataSetTools.SelectDistinctValues("status", sessionStatusTable.Tables[0], "Name", "Caption", true, true));
			cboStatus.EditValueChanged += FilterComboEditValueChanged;

			cboProduct.SelectedItemChanged -= FilterComboEditValueChanged;
			cboProduct.DataSource = sessions.Products;
			cboProduct.SelectedItemChanged += FilterComboEditValueChanged;

			cboApplication.SelectedItemChanged -= FilterComboEditValueChanged;
			cboApplication.DataSource = sessions.Applications;
			cboApplication.SelectedItemChanged += FilterComboEditValueChanged;

			cboComputer.SelectedItemChanged -= FilterComboEditValueChanged;
			cboComputer.DataSource = sessions.HostNames;
			cboComputer.SelectedItemChanged += FilterComboEditValueChanged;

			cboEnvironment.SelectedItemChanged -= FilterComboEditValueChanged;
			cboEnvironment.DataSource = sessions.Environments;
			cboEnvironment.SelectedItemChanged += FilterComboEditValueChanged;

			sessions.Environments.ListChanged += EnvironmentsOnListChanged;
			// The environment column is shown only while the distinct environment list has more
			// than two entries. The ListChanged handler keeps applying the same rule as sessions
			// arrive.
			ActionShowEnvironment(sessions.Environments.Count > 2);

			cboPromotionLevel.SelectedItemChanged -= FilterComboEditValueChanged;
			cboPromotionLevel.DataSource = sessions.PromotionLevels;
			cboPromotionLevel.SelectedItemChanged += FilterComboEditValueChanged;

			sessions.PromotionLevels.ListChanged += PromotionLevelsOnListChanged;
			// The promotion level column uses the same more-than-two rule as environments.
			ActionShowPromotionLevel(sessions.PromotionLevels.Count > 2);

			// Handlers were detached while data sources were loaded, so the filter is applied once
			// here rather than once per combo.
			OnFilter();
		}

		private void EnvironmentsOnListChanged(object sender, ListChangedEventArgs listChangedEventArgs)
		{
			// The cast assumes only the Environments list is subscribed to this handler.
			var list = (DistinctValueList<ISessionSummary, string>)sender;
			ActionShowEnvironment(list.Count > 2);
		}

		private void PromotionLevelsOnListChanged(object sender, ListChangedEventArgs listChangedEventArgs)
		{
			var list = (DistinctValueList<ISessionSummary, string>)sender;
			ActionShowPromotionLevel(list.Count > 2);
		}

		/// <summary>
		/// Sets the values for the combo boxes
		/// </summary>
		private static void SetComboData(LookUpEdit comboBox, DataTable values)
		{
			comboBox.Properties.ValueMember = "Value";
			comboBox.Properties.DisplayMember = "Caption";
			comboBox.Properties.DataSource = values;
			comboBox.Properties.BestFit();

			// Selects the first row only when nothing is selected yet. An empty table leaves
			// ItemIndex at -1, and the editor shows its "(All)" null text.
			if (comboBox.ItemIndex < 0 && values.Rows.Count > 0)
				comboBox.ItemIndex = 0;
		}

		/// <summary>
		/// Called when the select event of the filter panel fires
		/// </summary>
		private void OnFilter()
		{
			object product = cboProduct.SelectedValue;
			object application = cboApplication.SelectedValue;
			object computer = cboComputer.SelectedValue;
			object status = cboStatus.EditValue;
			object environment = cboEnvironment.SelectedValue;
			object promotionLevel = cboPromotionLevel.SelectedValue;

			using (var cm = new CommandMetric(@"OnFilter", @"Filtering start page with application '{0}', status '{1}' and computer '{2}'", @"Completed start page with application '{0}', status '{1}' and computer '{2}'", application, status, computer))
			{
				m_SessionFilter.Product = (product == DBNull.Value ? null : (string)product);
				m_SessionFilter.Application = (application == DBNull.Value ? null : (string)application);
				m_SessionFilter.HostName = (computer == DBNull.Value ? null : (string)computer);
				// A null or DBNull status means "(All)", so no status filter is applied. Any other
				// value is parsed into SessionStatus ignoring case, so the combo's value strings
				// must match enum member names.
				m_SessionFilter.Status = (status == DBNull.Value || status == null ? null : (SessionStatus?)Enum.Parse(typeof(SessionStatus), (string)status, true));
				m_SessionFilter.Environment = (environment == DBNull.Value ? null : (string)environment);

				//note that we only want to show sessions WITH or WITHOUT environments, so if the filter combo is showing values that
				//are not either "None" or "All", then it's a tri-state. Otherwise, we set it blank so session summaries filtering controls display. 
				m_SessionFilter.HasEnvironment = string.IsNullOrEmpty(m_SessionFilter.Environment) && (cboEnvironment.SelectedItem != null && ((NameValuePair<string>)cboEnvironment.SelectedItem).Name == "(None)") ? false : new bool?();

				m_SessionFilter.PromotionLevel = (promotionLevel == DBNull.Value ? null : (string)promotionLevel);

				//note that we only want to show sessions WITH or WITHOUT promotion levels, so if the filter combo is showing values that
				//are not either "None" or "All", then it's a tri-state. Otherwise, we set it blank so session summaries filtering controls display. 
				m_SessionFilter.HasPromotionLevel = string.IsNullOrEmpty(m_SessionFilter.PromotionLevel) && (cboPromotionLevel.SelectedItem != null && ((NameValuePair<string>)cboPromotionLevel.SelectedItem).Name == "(None)") ? false : new bool?();

				// Assigning a new predicate makes the collection filter again. The summary
				// containers read m_FilteredSessions and m_SummarySessions is a clone of it, so
				// every filter combo change reaches all of them from here.
				m_FilteredSessions.Filter = summary => m_SessionFilter.SessionMatchPredicate(summary);
			}
		}

		private void DisplaySessionsSummarySessions(IUISummaryView sourceView)
		{
			// Only a different view is deactivated and activated. Clicking the active view again
			// skips that and only reapplies its filter.
			if (!ReferenceEquals(sourceView, m_ActiveSummaryView))
			{
				if (m_ActiveSummaryView != null)
				{
					m_ActiveSummaryView.DeactivateView();
				}

				m_ActiveSummaryView = sourceView;

				m_ActiveSummaryView.ActivateView();
			}

			// The filter is reassigned even when the view hasn't changed, so a new selection in
			// the same view still narrows the grid.
			m_SummarySessions.Filter = m_ActiveSummaryView.SelectedItemsFilter;
			DisplaySessionsSummaryLabel();
		}

		private void DisplaySessionsSummaryLabel()
		{
			// The label text comes from the active view, so m_ActiveSummaryView must be set before
			// this runs.
			sessionsMasterDetail.SessionListLabel = string.Format(CultureInfo.CurrentCulture, @"Sessions {0}", m_ActiveSummaryView.SummarySessionsLabel);
		}

		/// <summary>
		/// Only the per-container heights are set here. They are the inputs SetSummaryViewSize
		/// reads through minVerticalSize and each container's size mode.
		/// </summary>
		private void SetSummaryViewHeights()
		{
			var containers = new[] { summaryViewContainer1, summaryViewContainer2, summaryViewContainer3 };
			foreach (UISummaryViewContainer target in containers)
			{
				target.SmallViewHeight = m_SummaryViewHeightSmall;
				target.RegularViewHeight = m_SummaryViewHeightLarge;
			}
		}

		private void SetSummaryViewSize(SummaryViewSize newViewSize)
		{
			int heightIfNoPanels;
			int heightIfTwoPanels;
			int heightIfThreePanels;

			m_ViewSize = newViewSize;

			// Regular mode requires the large height and Small mode the small one. The unscaled
			// values are 245 and 148.
			int minVerticalSize = (m_ViewSize == SummaryViewSize.Regular ? m_SummaryViewHeightLarge : m_SummaryViewHeightSmall);

			//set our visible panels to their new view size.
			summaryViewContainer1.ViewSize = newViewSize;
			summaryViewContainer2.ViewSize = newViewSize;
			summaryViewContainer3.ViewSize = newViewSize;


			//get the minimum height required for each set of panels to be visible 
			//Once we have enough height, we will have to deal with resizes independently for each panel

			//first, panel 1 always shows
			try
			{
				heightIfNoPanels = summaryViewContainer1.MinimumSize.Height +
					summaryViewTableLayout.Padding.Top + summaryViewTableLayout.Padding.Bottom; //account for container inset

				//make sure that the panel itself isn't too short
				heightIfNoPanels = Math.Max(heightIfNoPanels, minVerticalSize);
			}
			catch
			{
				// If any measurement throws, that panel counts as 0 and does not add height.
				heightIfNoPanels = 0;
			}

			if (summaryViewContainer2.Visible)
			{
				//then check for panel 2, if it's visible
				try
				{
					heightIfTwoPanels = summaryViewContainer2.MinimumSize.Height +
						summaryViewTableLayout.Padding.Top + summaryViewTableLayout.Padding.Bottom; //account for container inset

					//make sure that the panel itself isn't too short
					heightIfTwoPanels = Math.Max(heightIfTwoPanels, minVerticalSize); //account for container inset

				}
				catch
				{
					heightIfTwoPanels = 0;
				}
			}
			else
			{
				heightIfTwoPanels = 0;
			}

			if (summaryViewContainer3.Visible)
			{
				//some finally, check for panel 3, if this is visible...
				try
				{
					heightIfThreePanels = summaryViewContainer3.MinimumSize.Height +
						summaryViewTableLayout.Padding.Top + summaryViewTableLayout.Padding.Bottom; //account for container inset

					//make sure that the panel itself isn't too short
					heightIfThreePanels = Math.Max(heightIfThreePanels, minVerticalSize); //account for container inset
				}
				catch
				{
					heightIfThreePanels = 0;
				}
			}
			else
			{
				heightIfThreePanels = 0;
			}

			//Now that we know how much height is needed, assign it to the row holding the panels.
			RowStyle summaryRow = mainTableLayoutPanel.RowStyles[SessionSummariesRowIndex];

			// The row takes the tallest need of the visible panels, and hidden panels count as 0.
			// Example: panel 1 has a minimum of 245 and 0 padding, panel 2 needs max(147, 245) =
			// 245, so in Regular mode the row is 245.
			int newHeight = Math.Max(heightIfNoPanels, Math.Max(heightIfTwoPanels, heightIfThreePanels));

			summaryRow.Height = newHeight;

			Log.Write(LogMessageSeverity.Verbose, LogCategory, "Resizing summary view", "New Summary View Size: {7}\r\nHeight: {0}\r\nSC1: {1}  View Min: {4}\r\nSC2: {2}  View Min: {5}\r\nSC3: {3}  View Min: {6}", newHeight, summaryViewContainer1.Height, summaryViewContainer2.Height, summaryViewContainer3.Height, heightIfNoPanels, heightIfTwoPanels, heightIfThreePanels, m_ViewSize);

			//now size the panels to fit the row
			summaryViewContainer1.Height = newHeight - 2; //leave some room for the horizontal scrollbar.
			summaryViewContainer2.Height = newHeight - 2;
			summaryViewContainer3.Height = newHeight - 2;
		}

		private void sessionsMasterDetail_SessionsDownload(object sender, SelectedItemsEventArgs<Guid> e)
		{
			OnSessionsDownload(e.SelectedItems);
		}

		private void sessionsMasterDetail_SessionsExport(object sender, SelectedItemsEventArgs<Guid> e)
		{
			OnSessionsExport(e.SelectedItems);
		}

		private void sessionsMasterDetail_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
		{
			OnSessionsOpen(e.SelectedItems);
		}

		private void sessionsMasterDetail_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
		{
			OnSessionsOpenFullScreen(e.SelectedItems);
		}

		private void sessionsMasterDetail_SessionsRemove(object sender, SelectedItemsEventArgs<Guid> e)
		{
			OnSessionsRemove(e.SelectedItems);
		}

		private void sessionsMasterDetail_SessionsMarkUnread(object sender, SelectedItemsEventArgs<Guid> e)
		{
			OnSessionsMarkUnread(e.SelectedItems);
		}

		private void sessionsMasterDetail_SessionsMarkRead(object sender, SelectedItemsEventArgs<Guid> e)
		{
			OnSessionsMarkRead(e.SelectedItems);
		}

		private void FilterComboEditValueChanged(object sender, EventArgs e)
		{
			OnFilter();
		}

		private void CurrentSummaryView_SelectionChanged(object sender, EventArgs e)
		{
			var activeView = (IUISummaryView)sender;

			// Selection changes in inactive views are ignored. Only the active view drives the
			// grid filter.
			if (ReferenceEquals(activeView, m_ActiveSummaryView))
			{
				DisplaySessionsSummarySessions(activeView);
			}
		}

		private void CurrentSummaryView_SelectView(object sender, EventArgs e)
		{
			DisplaySessionsSummarySessions((IUISummaryView)sender);
		}

		private void SummarySessions_ListChanged(object sender, ListChangedEventArgs e)
		{
			// The label is refreshed whenever the filtered list changes, since the active view's
			// label can depend on the current contents.
			DisplaySessionsSummaryLabel();
		}

		private void sessionsMasterDetail_DetailsViewChanged(object sender, EventArgs e)
		{
			if (m_UserPreferences != null)
			{
				//we might be running in a place where we never initialized user settings.
				m_UserPreferences.SessionDetailsMode = sessionsMasterDetail.DetailsView;
				m_UserPreferences.Save();
			}
		}

		private void sessionsMasterDetail_ListViewChanged(object sender, EventArgs e)
		{
			if (m_UserPreferences != null)
			{
				//we might be running in a place where we never initialized user settings.
				m_UserPreferences.SessionsGridView = sessionsMasterDetail.ListView;
				m_UserPreferences.Save();
			}
		}

		private void UIRepositoryView_Resize(object sender, EventArgs e)
		{
			Form parentForm = FindForm();

			if (parentForm == null)
			{
				return;
			}

			if (parentForm.WindowState != FormWindowState.Minimized)
			{
				// Below the transition point (720 unscaled) the panels switch to Small. The
				// view-size check stops repeated resizes from recomputing when the mode hasn't
				// changed.
				if (Height < m_HeightTransitionPoint)
				{
					if (m_ViewSize != SummaryViewSize.Small)
					{
						SetSummaryViewSize(SummaryViewSize.Small);
					}
				}
				else
				{
					if (m_ViewSize != SummaryViewSize.Regular)
					{
						SetSummaryViewSize(SummaryViewSize.Regular);
					}
				}
			}
		}

		/// <summary>
		/// Resizes the summary views based on how much room we have to display them.
		/// 
		/// This occurs when the summary table layout is resized, for example when the window is resized or maximized.
		///   
		/// We need to check the minimum and maximum sizes of the summary views before we add the
		/// next panel. Otherwise, we will end up in some undefined gray zones where panels are too small to draw, and we still don't have
		/// room to draw another panel.
		/// 
		/// Limitations: When there are three panels, and they are all max size, adding a fourth panel will not be noticed.
		///   
		/// Summary:
		///   Determines how many columns we need based on remaining space and assigns them to display
		/// </summary>
		private void summaryViewTableLayout_Resize(object sender, EventArgs e)
		{
			try
			{
				Form parentForm = FindForm();

				if (parentForm == null)
				{
					return;
				}

				if (parentForm.WindowState != FormWindowState.Minimized)
				{
					// Layout is suspended while column styles and visibility change. The finally
					// block resumes it even if a step throws.
					summaryViewTableLayout.SuspendLayout();

					//make sure we are at the right minimum...get the size available to us for all views combined...
					int availableWidth = summaryViewTableLayout.Width - summaryViewTableLayout.Padding.Left - -summaryViewTableLayout.Padding.Right;
					int availableHeight = summaryViewTableLayout.Height - summaryViewTableLayout.Padding.Top - -summaryViewTableLayout.Padding.Bottom;

					//....and the specific columns we are going to manipulate.
					ColumnStyle logoColumn = summaryViewTableLayout.ColumnStyles[0];
					ColumnStyle view1Column = summaryViewTableLayout.ColumnStyles[1];
					ColumnStyle view2Column = summaryViewTableLayout.ColumnStyles[2];
					ColumnStyle view3Column = summaryViewTableLayout.ColumnStyles[3];

					//Ok, now that we have that, subtract off the logo panel as we always display this
					availableWidth = availableWidth - (int)logoColumn.Width;

					//all these, we are doing absolute calculations, but we have to include the margins as well
					//this panel is a fixed size, with no margins
					int panel1Padding = summaryViewContainer1.Width + summaryViewContainer1.Margin.Right + summaryViewContainer1.Margin.Left;

					//now measure the second, as this is the second to be displayed by whatever view...
					int panel2MinWidth = summaryViewContainer2.MinimumSize.Width + summaryViewContainer2.Margin.Left + summaryViewContainer2.Margin.Right;
					int panel3MinWidth = summaryViewContainer3.MinimumSize.Width + summaryViewContainer3.Margin.Left + summaryViewContainer3.Margin.Right;

					//---======================================================================---
					//---NOW, DETERMINE WHAT PRACTICAL WIDTH (COLUMNS) TO DISPLAY - THREE, TWO OR ONE

					//---Alright, if we can display all 3, then we do that.

					//do the check, and remember to substract out the first panel from the remaining width...so we see how much space we have left after panel 1...
					if (availableWidth > panel1Padding + panel2MinWidth + panel3MinWidth)
					{
						//compute the space for both together, as they will be the same size.
						int spaceForViews2and3 = availableWidth - panel1Padding;

						//In order to fit all 3, first determine the remaining available width then take half of that
						int spaceForOneView = (spaceForViews2and3 / 2) - summaryViewContainer2.Margin.Left - summaryViewContainer2.Margin.Right;

						//Now - check to see if the desired space is the same as, or less than the panel max width. If it's more, then we need special
						//handling where we divide up the remaining space differently, using the maximum for the current column. Need to do this so that
						//we don't end up evenly dividing up space between the two panels when they don't need it.
						if (spaceForOneView > summaryViewContainer2.MaximumSize.Width)
						{
							//the space is greater than the maximum for view two, so we'll go with the panel's maximum instead...sizing view2
							//to that, and view 3 to the remaining space.  This does mean there will be whitespace to the right in the summary
							//area, but so it goes.
							view2Column.SizeType = SizeType.Absolute;
							view2Column.Width = Math.Min(summaryViewContainer2.MaximumSize.Width, spaceForViews2and3 / 2 - summaryViewContainer2.Margin.Left - summaryViewContainer2.Margin.Right);
							view3Column.SizeType = SizeType.Absolute;
							view3Column.Width = spaceForViews2and3 - view2Column.Width - summaryViewContainer2.Margin.Left - summaryViewContainer2.Margin.Right - summaryViewContainer3.Margin.Left - summaryViewContainer3.Margin.Right;
						}
						else
						{
							// Both columns get the same absolute width below the cap.
							view2Column.SizeType = SizeType.Absolute;
							view2Column.Width = spaceForOneView;
							view3Column.SizeType = SizeType.Absolute;
							view3Column.Width = spaceForOneView;
						}

						//tell the system to paint...
						summaryViewContainer2.Visible = true;
						summaryViewContainer3.Visible = true;
					}
					else if (availableWidth > panel1Padding + panel2MinWidth)
					{
						//alright, now we check for room for us to put two panels.
						//we could have room for only two, or we could have more, and be there as a transition to adding a third...
						//but, one critical restriction at this point is since panel 2 would be the only on visible, we can't let it
						//get too wide...
						view2Column.SizeType = SizeType.Percent;
						view2Column.Width = (float)100.00; //If I set this value to 50, it looks bad
						view3Column.SizeType = SizeType.Absolute;
						view3Column.Width = 0;

						//tell the system to paint...
						summaryViewContainer2.Visible = true;
						summaryViewContainer3.Visible = false;

					}
					else
					{
						//no. panel 1 occupies all the space, even in minimum configuration
						//paint 2 and 3 as hidden.

						view2Column.Width = 0;
						view3Column.Width = 0;

						//tell the system to paint...
						summaryViewContainer2.Visible = false;
						summaryViewContainer3.Visible = false;
					}

					//---================================================================---
					//---ONE MORE THING - WE HAVE TO ADJUST HEIGHTS TO THE MINIMUM FOR THE panels THAT ARE VISIBLE
					//---IF NOT THEY WILL JUST DISAPPEAR!

					summaryViewContainer2.Height = Math.Max(summaryViewContainer2.MinimumSize.Height, availableHeight);
					summaryViewContainer3.Height = Math.Max(summaryViewContainer3.MinimumSize.Height, availableHeight);
				}
			}
			catch
			{
				//don't really care.
			}
			finally
			{
				summaryViewTableLayout.ResumeLayout(true);
			}
		}

		/// <summary>
		/// The add-in name is updated only when the slot is in add-in mode with a loaded view. In
		/// other modes the last add-in name is kept, and the mode alone decides what is restored.
		/// </summary>
		private void summaryViewContainer1_ModeChanged(object sender, EventArgs e)
		{
			if (m_UserPreferences != null)
			{
				m_UserPreferences.SummarySlot1Mode = summaryViewContainer1.Mode;
				if (summaryViewContainer1.Mode == SummaryViewMode.AddInView && summaryViewContainer1.AddInView != null)
				{
					m_UserPreferences.SummarySlot1AddIn = summaryViewContainer1.AddInView.Name;
				}
				m_UserPreferences.Save();
			}
		}

		private void summaryViewContainer2_ModeChanged(object sender, EventArgs e)
		{
			if (m_UserPreferences != null)
			{
				m_UserPreferences.SummarySlot2Mode = summaryViewContainer2.Mode;
				if (summaryViewContainer2.Mode == SummaryViewMode.AddInView && summaryViewContainer2.AddInView != null)
				{
					m_UserPreferences.SummarySlot2AddIn = summaryViewContainer2.AddInView.Name;
				}
				m_UserPreferences.Save();
			}
		}

		private void summaryViewContainer3_ModeChanged(object sender, EventArgs e)
		{
			if (m_UserPreferences != null)
			{
				m_UserPreferences.SummarySlot3Mode = summaryViewContainer3.Mode;
				if (summaryViewContainer3.Mode == SummaryViewMode.AddInView && summaryViewContainer3.AddInView != null)
				{
					m_UserPreferences.SummarySlot3AddIn = summaryViewContainer3.AddInView.Name;
				}
				m_UserPreferences.Save();
			}
		}

		/// <summary>
		/// Managed collections are released before the designer components, and only on an explicit
		/// dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ReleaseManagedResources();

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated layout. The summary row height and container sizes use
		/// BaseSummaryViewHeightLarge so they match the Regular size set in OnLoad.
		/// </summary>
		private void InitializeComponent()
		{
			this.cboStatus = new DevExpress.XtraEditors.LookUpEdit();
			this.label3 = new System.Windows.Forms.Label();
			this.filterLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.statusFilterPanel = new System.Windows.Forms.Panel();
			this.ToolTipGenerator = new System.Windows.Forms.ToolTip();
			this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
			this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.summaryViewTableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.headingPanel = new System.Windows.Forms.Panel();
			this.lblSessionsFilter = new System.Windows.Forms.Label();
			this.summaryViewContainer3 = new UISummaryViewContainer();
			this.summaryViewContainer2 = new UISummaryViewContainer();
			this.summaryViewContainer1 = new UISummaryViewContainer();
			this.cboPromotionLevel = new UIDBDropdownList();
			this.cboEnvironment = new UIDBDropdownList();
			this.cboProduct = new UIDBDropdownList();
			this.cboApplication = new UIDBDropdownList();
			this.cboComputer = new UIDBDropdownList();
			this.sessionsMasterDetail = new UISessionsMasterDetail();
			((System.ComponentModel.ISupportInitialize)(this.cboStatus.Properties)).BeginInit();
			this.filterLayoutPanel.SuspendLayout();
			this.statusFilterPanel.SuspendLayout();
			this.mainTableLayoutPanel.SuspendLayout();
			this.summaryViewTableLayout.SuspendLayout();
			this.headingPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// cboStatus
			// 
			this.cboStatus.Location = new System.Drawing.Point(46, 0);
			this.cboStatus.Name = "cboStatus";
			this.cboStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cboStatus.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
				new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Caption", "Caption")});
			this.cboStatus.Properties.NullText = "(All)";
			this.cboStatus.Properties.ShowFooter = false;
			this.cboStatus.Properties.ShowHeader = false;
			this.cboStatus.Properties.ShowLines = false;
			this.cboStatus.Size = new System.Drawing.Size(96, 20);
			this.cboStatus.TabIndex = 27;
			this.ToolTipGenerator.SetToolTip(this.cboStatus, "Filter this view by session status");
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(0, 4);
			this.label3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 13);
			this.label3.TabIndex = 26;
			this.label3.Text = "Status:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// filterLayoutPanel
			// 
			this.filterLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.filterLayoutPanel.ColumnCount = 7;
			this.filterLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 21F));
			this.filterLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
			this.filterLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.filterLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.filterLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.filterLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.filterLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.filterLayoutPanel.Controls.Add(this.cboPromotionLevel, 6, 0);
			this.filterLayoutPanel.Controls.Add(this.cboEnvironment, 5, 0);
			this.filterLayoutPanel.Controls.Add(this.cboProduct, 2, 0);
			this.filterLayoutPanel.Controls.Add(this.cboApplication, 3, 0);
			this.filterLayoutPanel.Controls.Add(this.statusFilterPanel, 1, 0);
			this.filterLayoutPanel.Controls.Add(this.cboComputer, 4, 0);
			this.filterLayoutPanel.Location = new System.Drawing.Point(0, 26);
			this.filterLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.filterLayoutPanel.Name = "filterLayoutPanel";
			this.filterLayoutPanel.RowCount = 1;
			this.filterLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.filterLayoutPanel.Size = new System.Drawing.Size(959, 26);
			this.filterLayoutPanel.TabIndex = 24;
			// 
			// statusFilterPanel
			// 
			this.statusFilterPanel.Controls.Add(this.label3);
			this.statusFilterPanel.Controls.Add(this.cboStatus);
			this.statusFilterPanel.Location = new System.Drawing.Point(21, 0);
			this.statusFilterPanel.Margin = new System.Windows.Forms.Padding(0);
			this.statusFilterPanel.Name = "statusFilterPanel";
			this.statusFilterPanel.Size = new System.Drawing.Size(150, 24);
			this.statusFilterPanel.TabIndex = 31;
			// 
			// garvatecHelpProvider
			// 
			this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
			// 
			// mainTableLayoutPanel
			// 
			this.mainTableLayoutPanel.AutoScroll = true;
			this.mainTableLayoutPanel.AutoScrollMinSize = new System.Drawing.Size(0, 700);
			this.mainTableLayoutPanel.ColumnCount = 1;
			this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mainTableLayoutPanel.Controls.Add(this.summaryViewTableLayout, 0, 2);
			this.mainTableLayoutPanel.Controls.Add(this.filterLayoutPanel, 0, 1);
			this.mainTableLayoutPanel.Controls.Add(this.headingPanel, 0, 0);
			this.mainTableLayoutPanel.Controls.Add(this.sessionsMasterDetail, 0, 3);
			this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
			this.mainTableLayoutPanel.RowCount = 4;
			this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 245F));
			this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.mainTableLayoutPanel.Size = new System.Drawing.Size(962, 813);
			this.mainTableLayoutPanel.TabIndex = 24;
			// 
			// summaryViewTableLayout
			// 
			this.summaryViewTableLayout.ColumnCount = 4;
			this.summaryViewTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 21F));
			this.summaryViewTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 500F));
			this.summaryViewTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.summaryViewTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.summaryViewTableLayout.Controls.Add(this.summaryViewContainer3, 3, 0);
			this.summaryViewTableLayout.Controls.Add(this.summaryViewContainer2, 2, 0);
			this.summaryViewTableLayout.Controls.Add(this.summaryViewContainer1, 1, 0);
			this.summaryViewTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summaryViewTableLayout.Location = new System.Drawing.Point(0, 52);
			this.summaryViewTableLayout.Margin = new System.Windows.Forms.Padding(0);
			this.summaryViewTableLayout.Name = "summaryViewTableLayout";
			this.summaryViewTableLayout.RowCount = 1;
			this.summaryViewTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.summaryViewTableLayout.Size = new System.Drawing.Size(962, BaseSummaryViewHeightLarge);
			this.summaryViewTableLayout.TabIndex = 25;
			this.summaryViewTableLayout.Resize += new System.EventHandler(this.summaryViewTableLayout_Resize);
			// 
			// headingPanel
			// 
			this.headingPanel.Controls.Add(this.lblSessionsFilter);
			this.headingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.headingPanel.Location = new System.Drawing.Point(0, 0);
			this.headingPanel.Margin = new System.Windows.Forms.Padding(0);
			this.headingPanel.Name = "headingPanel";
			this.headingPanel.Size = new System.Drawing.Size(962, 26);
			this.headingPanel.TabIndex = 26;
			// 
			// lblSessionsFilter
			// 
			this.lblSessionsFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblSessionsFilter.AutoEllipsis = true;
			this.lblSessionsFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSessionsFilter.ForeColor = System.Drawing.Color.SteelBlue;
			this.lblSessionsFilter.Location = new System.Drawing.Point(0, 3);
			this.lblSessionsFilter.Margin = new System.Windows.Forms.Padding(0);
			this.lblSessionsFilter.Name = "lblSessionsFilter";
			this.lblSessionsFilter.Size = new System.Drawing.Size(869, 20);
			this.lblSessionsFilter.TabIndex = 19;
			this.lblSessionsFilter.Text = "Find Sessions Within <Node>";
			// 
			// summaryViewContainer3
			// 
			this.summaryViewContainer3.AddInView = null;
			this.summaryViewContainer3.BackColor = System.Drawing.Color.Transparent;
			this.summaryViewContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summaryViewContainer3.Location = new System.Drawing.Point(774, 0);
			this.summaryViewContainer3.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.summaryViewContainer3.MaximumSize = new System.Drawing.Size(800, 293);
			this.summaryViewContainer3.MinimumSize = new System.Drawing.Size(241, 147);
			this.summaryViewContainer3.Mode = SummaryViewMode.SessionsByApplication;
			this.summaryViewContainer3.Name = "summaryViewContainer3";
			this.summaryViewContainer3.Size = new System.Drawing.Size(241, BaseSummaryViewHeightLarge);
			this.summaryViewContainer3.TabIndex = 2;
			this.summaryViewContainer3.SelectionChanged += new System.EventHandler(this.CurrentSummaryView_SelectionChanged);
			this.summaryViewContainer3.SelectView += new System.EventHandler(this.CurrentSummaryView_SelectView);
			// 
			// summaryViewContainer2
			// 
			this.summaryViewContainer2.AddInView = null;
			this.summaryViewContainer2.BackColor = System.Drawing.Color.Transparent;
			this.summaryViewContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summaryViewContainer2.Location = new System.Drawing.Point(527, 0);
			this.summaryViewContainer2.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.summaryViewContainer2.MaximumSize = new System.Drawing.Size(800, 293);
			this.summaryViewContainer2.MinimumSize = new System.Drawing.Size(241, 147);
			this.summaryViewContainer2.Mode = SummaryViewMode.SeverityByApplication;
			this.summaryViewContainer2.Name = "summaryViewContainer2";
			this.summaryViewContainer2.Size = new System.Drawing.Size(241, BaseSummaryViewHeightLarge);
			this.summaryViewContainer2.TabIndex = 1;
			this.summaryViewContainer2.SelectionChanged += new System.EventHandler(this.CurrentSummaryView_SelectionChanged);
			this.summaryViewContainer2.SelectView += new System.EventHandler(this.CurrentSummaryView_SelectView);
			// 
			// summaryViewContainer1
			// 
			this.summaryViewContainer1.AddInView = null;
			this.summaryViewContainer1.BackColor = System.Drawing.Color.Transparent;
			this.summaryViewContainer1.Caption = "Sessions by Timeframe";
			this.summaryViewContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summaryViewContainer1.Location = new System.Drawing.Point(21, 0);
			this.summaryViewContainer1.Margin = new System.Windows.Forms.Padding(0);
			this.summaryViewContainer1.MaximumSize = new System.Drawing.Size(500, BaseSummaryViewHeightLarge);
			this.summaryViewContainer1.MinimumSize = new System.Drawing.Size(500, BaseSummaryViewHeightLarge);
			this.summaryViewContainer1.Mode = SummaryViewMode.SessionsByTimeframe;
			this.summaryViewContainer1.Name = "summaryViewContainer1";
			this.summaryViewContainer1.Size = new System.Drawing.Size(500, BaseSummaryViewHeightLarge);
			this.summaryViewContainer1.TabIndex = 0;
			this.summaryViewContainer1.SelectionChanged += new System.EventHandler(this.CurrentSummaryView_SelectionChanged);
			this.summaryViewContainer1.SelectView += new System.EventHandler(this.CurrentSummaryView_SelectView);
			// 
			// cboPromotionLevel
			// 
			this.cboPromotionLevel.ContainsSelectAll = true;
			this.cboPromotionLevel.DisplayMember = "Name";
			this.cboPromotionLevel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboPromotionLevel.EmptyDataCaption = "(All)";
			this.cboPromotionLevel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.cboPromotionLevel.Label = "Promotion:";
			this.cboPromotionLevel.LabelWidth = 65;
			this.cboPromotionLevel.Location = new System.Drawing.Point(803, 0);
			this.cboPromotionLevel.Margin = new System.Windows.Forms.Padding(4, 0, 3, 0);
			this.cboPromotionLevel.Name = "cboPromotionLevel";
			this.cboPromotionLevel.SingleValueLabelColor = System.Drawing.Color.SteelBlue;
			this.cboPromotionLevel.Size = new System.Drawing.Size(153, 26);
			this.cboPromotionLevel.TabIndex = 33;
			this.cboPromotionLevel.ToolTipText = "Filter this view by Promotion Level";
			this.cboPromotionLevel.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
			// 
			// cboEnvironment
			// 
			this.cboEnvironment.ContainsSelectAll = true;
			this.cboEnvironment.DisplayMember = "Name";
			this.cboEnvironment.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboEnvironment.EmptyDataCaption = "(All)";
			this.cboEnvironment.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.cboEnvironment.Label = "Environment:";
			this.cboEnvironment.Location = new System.Drawing.Point(646, 0);
			this.cboEnvironment.Margin = new System.Windows.Forms.Padding(4, 0, 3, 0);
			this.cboEnvironment.Name = "cboEnvironment";
			this.cboEnvironment.SingleValueLabelColor = System.Drawing.Color.SteelBlue;
			this.cboEnvironment.Size = new System.Drawing.Size(150, 26);
			this.cboEnvironment.TabIndex = 32;
			this.cboEnvironment.ToolTipText = "Filter this view by Environment";
			this.cboEnvironment.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
			// 
			// cboProduct
			// 
			this.cboProduct.ContainsSelectAll = true;
			this.cboProduct.DisplayMember = "Name";
			this.cboProduct.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboProduct.EmptyDataCaption = "(All)";
			this.cboProduct.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.cboProduct.Label = "Product:";
			this.cboProduct.LabelWidth = 60;
			this.cboProduct.Location = new System.Drawing.Point(175, 0);
			this.cboProduct.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.cboProduct.Name = "cboProduct";
			this.cboProduct.SingleValueLabelColor = System.Drawing.Color.SteelBlue;
			this.cboProduct.Size = new System.Drawing.Size(153, 26);
			this.cboProduct.TabIndex = 28;
			this.cboProduct.ToolTipText = "Filter this view by Product Name";
			this.cboProduct.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
			// 
			// cboApplication
			// 
			this.cboApplication.ContainsSelectAll = true;
			this.cboApplication.DisplayMember = "Name";
			this.cboApplication.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboApplication.EmptyDataCaption = "(All)";
			this.cboApplication.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.cboApplication.Label = "Application:";
			this.cboApplication.LabelWidth = 70;
			this.cboApplication.Location = new System.Drawing.Point(332, 0);
			this.cboApplication.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.cboApplication.Name = "cboApplication";
			this.cboApplication.SingleValueLabelColor = System.Drawing.Color.SteelBlue;
			this.cboApplication.Size = new System.Drawing.Size(153, 26);
			this.cboApplication.TabIndex = 29;
			this.cboApplication.ToolTipText = "Filter this view by Application Name";
			this.cboApplication.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
			// 
			// cboComputer
			// 
			this.cboComputer.ContainsSelectAll = true;
			this.cboComputer.DisplayMember = "Name";
			this.cboComputer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboComputer.EmptyDataCaption = "(All)";
			this.cboComputer.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.cboComputer.Label = "Computer:";
			this.cboComputer.LabelWidth = 65;
			this.cboComputer.Location = new System.Drawing.Point(489, 0);
			this.cboComputer.Margin = new System.Windows.Forms.Padding(4, 0, 3, 0);
			this.cboComputer.Name = "cboComputer";
			this.cboComputer.SingleValueLabelColor = System.Drawing.Color.SteelBlue;
			this.cboComputer.Size = new System.Drawing.Size(150, 26);
			this.cboComputer.TabIndex = 30;
			this.cboComputer.ToolTipText = "Filter this view by Computer";
			this.cboComputer.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
			// 
			// sessionsMasterDetail
			// 
			this.sessionsMasterDetail.AllowDownload = false;
			this.sessionsMasterDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sessionsMasterDetail.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.sessionsMasterDetail.Location = new System.Drawing.Point(3, 300);
			this.sessionsMasterDetail.Name = "sessionsMasterDetail";
			this.sessionsMasterDetail.Size = new System.Drawing.Size(956, 510);
			this.sessionsMasterDetail.TabIndex = 27;
			// 
			// UIRepositoryFolderView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.mainTableLayoutPanel);
			this.garvatecHelpProvider.SetHelpKeyword(this, "Viewer_RepositoryView.html");
			this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.garvatecHelpProvider.SetHelpString(this, "");
			this.Name = "UIRepositoryView";
			this.garvatecHelpProvider.SetShowHelp(this, true);
			this.Size = new System.Drawing.Size(962, 813);
			this.Resize += new System.EventHandler(this.UIRepositoryView_Resize);
			((System.ComponentModel.ISupportInitialize)(this.cboStatus.Properties)).EndInit();
			this.filterLayoutPanel.ResumeLayout(false);
			this.statusFilterPanel.ResumeLayout(false);
			this.statusFilterPanel.PerformLayout();
			this.mainTableLayoutPanel.ResumeLayout(false);
			this.summaryViewTableLayout.ResumeLayout(false);
			this.headingPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
