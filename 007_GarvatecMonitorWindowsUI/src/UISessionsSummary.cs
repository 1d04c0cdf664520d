/*
 * Shows session counts for a set of time windows in a grid and turns the user's chosen cell into a
 * session filter and label for the base summary view. When the base class reports new session
 * summaries, SetDisplaySessions rebuilds a SessionsByTimeframeCollection, binds it to the grid and
 * reselects the previously chosen timeframe by its Label. Focus changes in the grid go through
 * GridSelectionChanged, which stores the focused timeframe, sets its severity from the focused
 * column and raises the selection event. The base class then reads the filter and label back
 * through the overridden getters. m_SuppressChangeEvents is shared by the rebuild, the focus
 * handlers and the refresh timer so that none of them act on a half-built grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using Janus.Windows.GridEX;

using Garvatec.Data;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Data;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A Sessions Summary control that shows the number of sessions that occurred at various intervals relative to the present.
    /// </summary>
    /// <remarks>This control only supports <see cref="SummaryViewMode.SessionsByTimeframe"/> mode.</remarks>
    public class UISessionsSummary : UISummaryViewBase
    {
        /// <summary>
        /// Owned by this control: disposed and replaced on every rebuild, and again when the
        /// control is disposed.
        /// </summary>
        private SessionsByTimeframeCollection m_SessionsByTimeframe;
        /// <summary>
        /// Timeframe chosen by the user. Its predicate and label are returned to the base class,
        /// and its Label is used to find the matching row again after a rebuild.
        /// </summary>
        private SessionsByTimeframe m_SelectedTimeframe;
        private SummaryViewSize m_ViewSize;         //local copy of view size, needed because we don't store it in summary control

        private bool m_SuppressChangeEvents;        //ignore events that otherwise occur while we're refreshing
        
        #region Public Events
        public event RowActionEventHandler RowDoubleClick;
        #endregion

        #region Constructors

        /// <summary>
        /// Fixes the mode to SessionsByTimeframe, adjusts the grid fonts, and applies the current
        /// view size so that height and row visibility match from the start.
        /// </summary>
        public UISessionsSummary()
            : base(SummaryViewMode.SessionsByTimeframe)
        {
            InitializeComponent();

            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);

            UIDXSessions.FixGridFonts(sessionsSummaryGridView);

            sessionsSummaryGridView.FocusRectStyle = DrawFocusRectStyle.None; //don't draw a focus rectangle, we'll handle it ourselves

            Caption = "Sessions by Timeframe";
            SetDisplayViewSize(ViewSize);
        }

        #endregion

        #region Overridden Methods

        protected override void OnViewSizeChanged()
        {
            SetDisplayViewSize(ViewSize);
        }

        protected override void OnSessionSummariesChanged()
        {
            // A null SessionSummaries passes through this cast unchanged. SetDisplaySessions then
            // unbinds the grid and leaves it empty.
            SetDisplaySessions((SessionSummaryCollection)SessionSummaries);
        }

        /// <summary>
        /// Returns null when nothing has been selected yet, so the base class gets no filter.
        /// </summary>
        protected override Predicate<ISessionSummary> OnSelectedItemsFilterGet()
        {
            if (m_SelectedTimeframe != null)
            {
                return m_SelectedTimeframe.SessionMatchPredicate;
            }

            return null;
        }

        protected override string OnSummarySessionsLabelGet()
        {
            if (m_SelectedTimeframe != null)
            {
                return m_SelectedTimeframe.ListLabel;
            }

            return null;
        }

        /// <summary>
        /// Any mode other than SessionsByTimeframe throws, because this control can only show that
        /// mode.
        /// </summary>
        protected override void OnSummaryViewModeChange()
        {
            if (Mode != SummaryViewMode.SessionsByTimeframe)
            {
                throw (new ArgumentOutOfRangeException());
            }
        }
        #endregion

        #region Private Methods

        private void ReleaseManagedResources()
        {
            if (m_SessionsByTimeframe != null)
            {
                m_SessionsByTimeframe.Dispose();
                m_SessionsByTimeframe = null;
            }
        }

        /// <summary>
        /// Draws the icon at the left edge of the cell, then draws the text in the space to its
        /// right, and marks the event handled so the grid skips its own drawing. For example, a
        /// cell 80 pixels wide with 16-pixel icons gets its text in a 64-pixel rectangle that
        /// starts 16 pixels in.
        /// </summary>
        private void DisplayTextAndIcon(RowCellCustomDrawEventArgs e, string imageName)
        {
            Rectangle textBounds = e.Bounds;
            int iconWidth = smallIconImages.ImageSize.Width;

            DisplayIconInCell(e.Graphics, textBounds, imageName);

            Rectangle textLocationRectangle = new Rectangle(textBounds.Left + iconWidth, textBounds.Top, textBounds.Width - iconWidth, textBounds.Height);
            e.Appearance.DrawString(e.Cache, e.DisplayText, textLocationRectangle);
            e.Handled = true;
        }

        private void DisplayIconInCell(Graphics graphics, Rectangle bounds, string imageName)
        {
            // The icon is drawn at the image list's native size in the cell's top-left corner. It
            // is not scaled to the row height.
            graphics.DrawImage(smallIconImages.Images[imageName], new Rectangle(bounds.Left, bounds.Top, smallIconImages.ImageSize.Width, smallIconImages.ImageSize.Height));
        }

        private void SetDisplaySessions(SessionSummaryCollection sessions)
        {
            // Stopping the timer first keeps a tick from calling UpdateWindows on the collection
            // that is about to be disposed.
            dateCheckTimer.Stop();

            m_SuppressChangeEvents = true;

            // The old selection is captured before disposal because only its Label is needed to
            // find the equivalent row in the new collection.
            SessionsByTimeframe previousTimeframe = m_SelectedTimeframe;

            if (m_SessionsByTimeframe != null)
            {
                // The grid is unbound before the collection is disposed so that it never reads
                // from a disposed data source.
                sessionsSummaryGrid.DataSource = null;
                m_SessionsByTimeframe.Dispose();
                m_SessionsByTimeframe = null;
            }

            if (sessions != null)
            {
                //create the time frame object
                m_SessionsByTimeframe = new SessionsByTimeframeCollection(sessions);

                //connect up our summary - the column names will match
                sessionsSummaryGrid.DataSource = m_SessionsByTimeframe;
                // Must follow the DataSource assignment, because SetTimeframeVisibility reads the
                // collection back from the grid and does nothing while it is null.
                SetTimeframeVisibility();
                sessionsSummaryGrid.BindingContext = new System.Windows.Forms.BindingContext();

                sessionsSummaryGridView.BeginSelection();
            
                if (previousTimeframe == null) //if we're loading for the first time, create one
                {
                    // This assumes the collection has at least five entries. Otherwise the indexer
                    // is asked for a position that does not exist.
                    previousTimeframe = m_SessionsByTimeframe[4]; //this should be the 30-day timeframe - good default value
                }

                for (int i = 0; i < m_SessionsByTimeframe.Count; i++)
                {
                    SessionsByTimeframe newTimeframe = m_SessionsByTimeframe[i];

                    // Entries are matched by Label, not by reference, because every entry in the
                    // new collection is a new object.
                    if (newTimeframe.Label.Equals(previousTimeframe.Label))
                    {
                        sessionsSummaryGridView.ClearSelection();

                        // Suppression is lifted before the row is selected and focused, so the
                        // resulting focus events run GridSelectionChanged. That call points
                        // m_SelectedTimeframe at the entry in the new collection.
                        m_SuppressChangeEvents = false;
                        //found our entry.  Make us the currently selected one
                        int rowHandle = sessionsSummaryGridView.GetRowHandle(i);
                        sessionsSummaryGridView.SelectRow(rowHandle);
                        sessionsSummaryGridView.FocusedRowHandle = rowHandle;
                     
                        break;
                    }
                }

                sessionsSummaryGridView.EndSelection();

                dateCheckTimer.Start();
            }

            // The flag is still set here only when no Label matched or sessions was null. In both
            // cases the selection is cleared and the flag is reset.
            if (m_SuppressChangeEvents)
            {
                m_SuppressChangeEvents = false;
                sessionsSummaryGridView.ClearSelection();
            }
        }

        /// <summary>
        /// Regular and Small map to the base class heights, and any other value throws. Both the
        /// minimum and maximum size are set to the same height so that the control cannot be
        /// resized vertically. The width follows the grid.
        /// </summary>
        private void SetDisplayViewSize(SummaryViewSize value)
        {
            m_ViewSize = value;

            int displayHeight;

            switch (m_ViewSize)
            {
                case SummaryViewSize.Regular:
                    displayHeight = RegularViewHeight;
                    break;
                case SummaryViewSize.Small:
                    displayHeight = SmallViewHeight;
                    break;
                default:
                    throw(new ArgumentOutOfRangeException());
            }

            // A height of zero or less leaves the current size untouched, but the timeframe
            // visibility is still refreshed.
            if (displayHeight > 0)
            {
                MinimumSize = new Size(sessionsSummaryGrid.Width, displayHeight);
                MaximumSize = new Size(sessionsSummaryGrid.Width, displayHeight);
                Size = new Size(sessionsSummaryGrid.Width, displayHeight);
            }

            SetTimeframeVisibility();
        }

        private void SetTimeframeVisibility()
        {
            // In Regular view every timeframe is shown. In Small view the entries at positions 5
            // through 9 are hidden, which assumes the collection has at least ten entries.
            bool allVisible = (ViewSize == SummaryViewSize.Regular);

            SessionsByTimeframeCollection timeframes = (SessionsByTimeframeCollection)sessionsSummaryGrid.DataSource;

            if (timeframes != null)
            {
                //remember, 2nd column is <last hour> which is always visible...
                timeframes[5].Visible = allVisible; 
                timeframes[6].Visible = allVisible;
                timeframes[7].Visible = allVisible; 
                timeframes[8].Visible = allVisible; 
                timeframes[9].Visible = allVisible; 
            }
        }

        /// <summary>
        /// Consolidates all behavior needed when our grid selection changes, for any reason.
        /// </summary>
        private void GridSelectionChanged()
        {
            if (m_SuppressChangeEvents)
            {
                return;
            }

            bool changed = false;

            // Negative row handles do not refer to data rows. In that case the selection is not
            // changed, although OnSelectView is still called.
            if (sessionsSummaryGridView.FocusedRowHandle >= 0)
            {
                SessionsByTimeframe newFocusedTimeFrame = (SessionsByTimeframe)sessionsSummaryGridView.GetRow(sessionsSummaryGridView.FocusedRowHandle);

                LogMessageSeverity newFilter;
                // The focused column chooses the severity: the Critical, Errors and Warnings
                // columns map to their level, and Timeframe or Total map to Verbose.
                switch (sessionsSummaryGridView.FocusedColumn.FieldName)
                {
                    case "CriticalSessions":
                        newFilter = LogMessageSeverity.Critical;
                        break;
                    case "ErrorSessions":
                        newFilter = LogMessageSeverity.Error;
                        break;
                    case "WarningSessions":
                        newFilter = LogMessageSeverity.Warning;
                        break;
                    default:
                        newFilter = LogMessageSeverity.Verbose;
                        break;
                }

                // Selection counts as changed when the row object differs or when the same row now
                // has a different severity. For example, moving from the Critical cell to the
                // Errors cell of the same row changes the filter from Critical to Error and raises
                // the event.
                if (!(ReferenceEquals(newFocusedTimeFrame, m_SelectedTimeframe)) || (newFocusedTimeFrame.SeverityFilter != newFilter))
                {
                    newFocusedTimeFrame.SeverityFilter = newFilter;
                    m_SelectedTimeframe = newFocusedTimeFrame;

                    changed = true;
                }
            }

            if (changed)
            {
                OnSelectionChanged(new EventArgs());
            }

            // Runs even when nothing changed, so any click inside the grid marks this summary view
            // as the selected one.
            OnSelectView(); //manually tell ourselves that we've been selected
        }
        #endregion

        #region Grid events

        private void sessionsSummaryGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridCellInfo cellInfo = (GridCellInfo)e.Cell;
            string focusedFieldName = sessionsSummaryGridView.FocusedColumn.FieldName;
            // When the Timeframe or Total column has focus, the whole selected row is highlighted.
            // When a severity column has focus, only that cell is highlighted, which matches the
            // filter GridSelectionChanged builds.
            bool wholeRowSelected = (focusedFieldName == "Label") || (focusedFieldName == "Sessions");
            bool showSelection = ((cellInfo.State & GridRowCellState.Selected) != 0) && (wholeRowSelected || ReferenceEquals(sessionsSummaryGridView.FocusedColumn, cellInfo.Column));

            //note:  we do our own focus rectangle, we don't use the built-in one, because we don't want it to extend to the end of the rows
            if (showSelection)
            {
                // The highlight colour comes from the active skin's Highlight colour, so it
                // follows the current look and feel.
                e.Appearance.BackColor = DevExpress.Skins.CommonSkins.GetSkin(sessionsSummaryGrid.LookAndFeel.ActiveLookAndFeel).Colors.GetColor("Highlight"); //built-in highlight color.
                e.Appearance.FillRectangle(e.Cache, cellInfo.Bounds);                
            }

            switch (e.Column.FieldName)
            {
                case "CriticalSessions":
                    // Count cells are read as long. A positive count is drawn with its severity
                    // icon, while null or zero leaves the cell blank instead of showing 0.
                    if ((e.CellValue != null) && ((long)e.CellValue > 0))
                    {
                        DisplayTextAndIcon(e, "critical");
                    }
                    else
                    {
                        e.DisplayText = String.Empty; //suppress display of images
                    }
                    break;
                case "ErrorSessions":
                    if ((e.CellValue != null) && ((long)e.CellValue > 0))
                    {
                        DisplayTextAndIcon(e, "error");
                    }
                    else
                    {
                        e.DisplayText = String.Empty; //suppress display of images
                    }
                    break;
                case "WarningSessions":
                    if ((e.CellValue != null) && ((long)e.CellValue > 0))
                    {
                        DisplayTextAndIcon(e, "warning");
                    }
                    else
                    {
                        e.DisplayText = String.Empty; //suppress display of images
                    }
                    break;
            }
        }

        private void sessionsSummaryGridView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            GridSelectionChanged();
        }

        private void sessionsSummaryGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            GridSelectionChanged();
        }

        private void dateCheckTimer_Tick(object sender, EventArgs e)
        {
            SessionsByTimeframeCollection sessionsByTimeframe = m_SessionsByTimeframe;

            // The field is copied to a local first. Ticks are ignored while a rebuild has
            // suppressed change events.
            if ((sessionsByTimeframe != null) && (!m_SuppressChangeEvents))
            {
                sessionsByTimeframe.UpdateWindows();
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl sessionsSummaryGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView sessionsSummaryGridView;
        private DevExpress.XtraGrid.Columns.GridColumn sessionsSummaryGridColumnLabel;
        private DevExpress.XtraGrid.Columns.GridColumn sessionsSummaryGridColumnWindowStartDt;
        private DevExpress.XtraGrid.Columns.GridColumn sessionsSummaryGridColumnWindowEndDt;
        private DevExpress.XtraGrid.Columns.GridColumn sessionsSummaryGridColumnSessionCount;
        private DevExpress.XtraGrid.Columns.GridColumn sessionsSummaryGridColumnCriticalCount;
        private DevExpress.XtraGrid.Columns.GridColumn sessionsSummaryGridColumnErrorCount;
        private DevExpress.XtraGrid.Columns.GridColumn sessionsSummaryGridColumnWarningCount;
        private System.Windows.Forms.ImageList smallIconImages;
        private DevExpress.XtraGrid.Columns.GridColumn sessionsSummaryGridColumnVisible;
        /// <summary>
        /// Ticks every 60000 ms once SetDisplaySessions has bound a collection.
        /// </summary>
        private System.Windows.Forms.Timer dateCheckTimer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>

        protected override void Dispose(bool disposing)
        {
            // Owned resources are released only on an explicit dispose. components is always
            // created by InitializeComponent.
            if (disposing && components != null)
            {

                ReleaseManagedResources();

                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify 
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISessionsSummary));
            this.sessionsSummaryGrid = new DevExpress.XtraGrid.GridControl();
            this.sessionsSummaryGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.sessionsSummaryGridColumnLabel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.sessionsSummaryGridColumnWindowStartDt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.sessionsSummaryGridColumnWindowEndDt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.sessionsSummaryGridColumnSessionCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.sessionsSummaryGridColumnCriticalCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.sessionsSummaryGridColumnErrorCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.sessionsSummaryGridColumnWarningCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.sessionsSummaryGridColumnVisible = new DevExpress.XtraGrid.Columns.GridColumn();
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.dateCheckTimer = new System.Windows.Forms.Timer(this.components);
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sessionsSummaryGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sessionsSummaryGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.sessionsSummaryGrid);
            this.contentPanel.Size = new System.Drawing.Size(500, 214);
            // 
            // sessionsSummaryGrid
            // 
            this.sessionsSummaryGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionsSummaryGrid.Location = new System.Drawing.Point(0, 0);
            this.sessionsSummaryGrid.MainView = this.sessionsSummaryGridView;
            this.sessionsSummaryGrid.Name = "sessionsSummaryGrid";
            this.sessionsSummaryGrid.ShowOnlyPredefinedDetails = true;
            this.sessionsSummaryGrid.Size = new System.Drawing.Size(500, 214);
            this.sessionsSummaryGrid.TabIndex = 0;
            this.sessionsSummaryGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.sessionsSummaryGridView});
            // 
            // sessionsSummaryGridView
            // 
            this.sessionsSummaryGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.sessionsSummaryGridColumnLabel,
            this.sessionsSummaryGridColumnWindowStartDt,
            this.sessionsSummaryGridColumnWindowEndDt,
            this.sessionsSummaryGridColumnSessionCount,
            this.sessionsSummaryGridColumnCriticalCount,
            this.sessionsSummaryGridColumnErrorCount,
            this.sessionsSummaryGridColumnWarningCount,
            this.sessionsSummaryGridColumnVisible});
            this.sessionsSummaryGridView.GridControl = this.sessionsSummaryGrid;
            this.sessionsSummaryGridView.Name = "sessionsSummaryGridView";
            this.sessionsSummaryGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.sessionsSummaryGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.sessionsSummaryGridView.OptionsBehavior.AllowFixedGroups = DevExpress.Utils.DefaultBoolean.False;
            this.sessionsSummaryGridView.OptionsBehavior.Editable = false;
            this.sessionsSummaryGridView.OptionsBehavior.ReadOnly = true;
            this.sessionsSummaryGridView.OptionsCustomization.AllowColumnMoving = false;
            this.sessionsSummaryGridView.OptionsCustomization.AllowFilter = false;
            this.sessionsSummaryGridView.OptionsCustomization.AllowGroup = false;
            this.sessionsSummaryGridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.sessionsSummaryGridView.OptionsCustomization.AllowSort = false;
            this.sessionsSummaryGridView.OptionsFilter.AllowFilterEditor = false;
            this.sessionsSummaryGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.sessionsSummaryGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.sessionsSummaryGridView.OptionsView.ShowGroupPanel = false;
            this.sessionsSummaryGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            this.sessionsSummaryGridView.OptionsView.ShowIndicator = false;
            this.sessionsSummaryGridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.sessionsSummaryGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.sessionsSummaryGridView_CustomDrawCell);
            this.sessionsSummaryGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.sessionsSummaryGridView_FocusedRowChanged);
            this.sessionsSummaryGridView.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.sessionsSummaryGridView_FocusedColumnChanged);
            // 
            // sessionsSummaryGridColumnLabel
            // 
            this.sessionsSummaryGridColumnLabel.Caption = "Timeframe";
            this.sessionsSummaryGridColumnLabel.FieldName = "Label";
            this.sessionsSummaryGridColumnLabel.Name = "sessionsSummaryGridColumnLabel";
            this.sessionsSummaryGridColumnLabel.Visible = true;
            this.sessionsSummaryGridColumnLabel.VisibleIndex = 0;
            // 
            // sessionsSummaryGridColumnWindowStartDt
            // 
            this.sessionsSummaryGridColumnWindowStartDt.Caption = "Start";
            this.sessionsSummaryGridColumnWindowStartDt.FieldName = "WindowStart";
            this.sessionsSummaryGridColumnWindowStartDt.Name = "sessionsSummaryGridColumnWindowStartDt";
            // 
            // sessionsSummaryGridColumnWindowEndDt
            // 
            this.sessionsSummaryGridColumnWindowEndDt.Caption = "End";
            this.sessionsSummaryGridColumnWindowEndDt.FieldName = "WindowEnd";
            this.sessionsSummaryGridColumnWindowEndDt.Name = "sessionsSummaryGridColumnWindowEndDt";
            // 
            // sessionsSummaryGridColumnSessionCount
            // 
            this.sessionsSummaryGridColumnSessionCount.AppearanceCell.Options.UseTextOptions = true;
            this.sessionsSummaryGridColumnSessionCount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.sessionsSummaryGridColumnSessionCount.AppearanceHeader.Options.UseTextOptions = true;
            this.sessionsSummaryGridColumnSessionCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.sessionsSummaryGridColumnSessionCount.Caption = "Total";
            this.sessionsSummaryGridColumnSessionCount.DisplayFormat.FormatString = "N0";
            this.sessionsSummaryGridColumnSessionCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.sessionsSummaryGridColumnSessionCount.FieldName = "Sessions";
            this.sessionsSummaryGridColumnSessionCount.Name = "sessionsSummaryGridColumnSessionCount";
            this.sessionsSummaryGridColumnSessionCount.Visible = true;
            this.sessionsSummaryGridColumnSessionCount.VisibleIndex = 4;
            // 
            // sessionsSummaryGridColumnCriticalCount
            // 
            this.sessionsSummaryGridColumnCriticalCount.AppearanceCell.Options.UseTextOptions = true;
            this.sessionsSummaryGridColumnCriticalCount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.sessionsSummaryGridColumnCriticalCount.AppearanceHeader.Options.UseTextOptions = true;
            this.sessionsSummaryGridColumnCriticalCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.sessionsSummaryGridColumnCriticalCount.Caption = "Critical";
            this.sessionsSummaryGridColumnCriticalCount.DisplayFormat.FormatString = "N0";
            this.sessionsSummaryGridColumnCriticalCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.sessionsSummaryGridColumnCriticalCount.FieldName = "CriticalSessions";
            this.sessionsSummaryGridColumnCriticalCount.Name = "sessionsSummaryGridColumnCriticalCount";
            this.sessionsSummaryGridColumnCriticalCount.Visible = true;
            this.sessionsSummaryGridColumnCriticalCount.VisibleIndex = 1;
            // 
            // sessionsSummaryGridColumnErrorCount
            // 
            this.sessionsSummaryGridColumnErrorCount.AppearanceCell.Options.UseTextOptions = true;
            this.sessionsSummaryGridColumnErrorCount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.sessionsSummaryGridColumnErrorCount.AppearanceHeader.Options.UseTextOptions = true;
            this.sessionsSummaryGridColumnErrorCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.sessionsSummaryGridColumnErrorCount.Caption = "Errors";
            this.sessionsSummaryGridColumnErrorCount.DisplayFormat.FormatString = "N0";
            this.sessionsSummaryGridColumnErrorCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.sessionsSummaryGridColumnErrorCount.FieldName = "ErrorSessions";
            this.sessionsSummaryGridColumnErrorCount.Name = "sessionsSummaryGridColumnErrorCount";
            this.sessionsSummaryGridColumnErrorCount.Visible = true;
            this.sessionsSummaryGridColumnErrorCount.VisibleIndex = 2;
            // 
            // sessionsSummaryGridColumnWarningCount
            // 
            this.sessionsSummaryGridColumnWarningCount.AppearanceCell.Options.UseTextOptions = true;
            this.sessionsSummaryGridColumnWarningCount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.sessionsSummaryGridColumnWarningCount.AppearanceHeader.Options.UseTextOptions = true;
            this.sessionsSummaryGridColumnWarningCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.sessionsSummaryGridColumnWarningCount.Caption = "Warnings";
            this.sessionsSummaryGridColumnWarningCount.DisplayFormat.FormatString = "N0";
            this.sessionsSummaryGridColumnWarningCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.sessionsSummaryGridColumnWarningCount.FieldName = "WarningSessions";
            this.sessionsSummaryGridColumnWarningCount.Name = "sessionsSummaryGridColumnWarningCount";
            this.sessionsSummaryGridColumnWarningCount.Visible = true;
            this.sessionsSummaryGridColumnWarningCount.VisibleIndex = 3;
            // 
            // sessionsSummaryGridColumnVisible
            // 
            this.sessionsSummaryGridColumnVisible.Caption = "Visible";
            this.sessionsSummaryGridColumnVisible.Name = "sessionsSummaryGridColumnVisible";
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Transparent;
            this.smallIconImages.Images.SetKeyName(0, "critical");
            this.smallIconImages.Images.SetKeyName(1, "error");
            this.smallIconImages.Images.SetKeyName(2, "warning");
            this.smallIconImages.Images.SetKeyName(3, "Information");
            // 
            // dateCheckTimer
            // 
            this.dateCheckTimer.Interval = 60000;
            this.dateCheckTimer.Tick += new System.EventHandler(this.dateCheckTimer_Tick);
            // 
            // UISessionsSummary
            // 
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(500, 214);
            this.MinimumSize = new System.Drawing.Size(500, 118);
            this.Name = "UISessionsSummary";
            this.Size = new System.Drawing.Size(500, 214);
            this.contentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sessionsSummaryGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sessionsSummaryGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
