using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Garvatec.Windows.UI;

using Janus.Windows.GridEX;
using System.Data;

namespace Garvatec.AddIn.Search.Internal
{
    /// <summary>
    /// The grid of Search results
    /// </summary>
    internal class SearchResultsGrid : UserControl
    {
        /// <summary>
        /// Occurs when a different Result row is selected in the grid.
        /// </summary>
        [Category(@"Action")]
        public event ResultEventHandler SelectionChanged;
        /// <summary>
        /// Occurs when a Result is double-clicked in the grid.
        /// </summary>
        [Category(@"Action")]
        public event ResultEventHandler SelectionDoubleClicked;

        /// <summary>
        /// The search results
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public DataSet SearchResults
        {
            get
            {
                return m_SearchResults;
            }
            set
            {
                SetDisplayResults(value);
            }
        }

        /// <summary>
        /// The single selected Result in the grid or null if no result is currently selected.
        /// </summary>
        [Browsable(false)]
        public DataRowView SelectedResult
        {
            get
            {
                lock (m_Lock)
                {
                    return m_SelectedRow;
                }
            }
        }

        /// <summary>
        /// The distinct Session IDs of all selected rows.
        /// </summary>
        [Browsable(false)]
        public IList<Guid> RelatedSessions
        {
            get
            {
                lock (m_Lock)
                {
                    return m_SelectedSessionIds;
                }
            }
        }

        /// <summary>
        /// The number of visible rows
        /// </summary>
        [Browsable(false)]
        public int RowCount
        {
            get 
            {
                return searchResultsGridView.RowCount;
            }
        }

        /// <summary>
        /// Creates a new grid of search results
        /// </summary>
        public SearchResultsGrid()
        {
            InitializeComponent();
        }

        protected void OnSelectionChanged(DataRowView selectedRow, IList<Guid> sessionIds)
        {
            lock (m_Lock)
            {
                m_SelectedRow = selectedRow;
                m_SelectedSessionIds = sessionIds;
            }

            ResultEventHandler handlers = SelectionChanged;
            if (handlers != null)
            {
                handlers(this, new SelectedResultsEventArgs(selectedRow, sessionIds));
            }
        }

        protected void OnSelectionDoubleClicked(DataRowView selectedRow, IList<Guid> sessionIds)
        {
            lock (m_Lock)
            {
                m_SelectedRow = selectedRow;
                m_SelectedSessionIds = sessionIds;
            }

            ResultEventHandler handlers = SelectionDoubleClicked;
            if (handlers != null)
            {
                handlers(this, new SelectedResultsEventArgs(selectedRow, sessionIds));
            }
        }

        private void DetermineSelection(GridEXRow row, out DataRowView selectedRow, out IList<Guid> relatedSessionIds)
        {
            selectedRow = (DataRowView)row.DataRow;
            long logContentId = (long)selectedRow["LogContentId"];

            DataTable sessionTable = m_SearchResults.Tables[1];

            DataRow[] matchingRows = sessionTable.Select(string.Format("[LogContentId] = {0}", logContentId));

            relatedSessionIds = new List<Guid>();
            foreach (DataRow row2 in matchingRows)
            {
                Guid relatedSessionId = (Guid)row2["SessionId"];
                relatedSessionIds.Add(relatedSessionId);
            }
        }

        private void SetDisplayResults(DataSet results)
        {
            lock (m_Lock)
            {
                if (m_SearchResults != null)
                {
                    m_SearchResults.Dispose();
                }

                m_SearchResults = results;
            }

            if ((results == null) || (results.Tables.Count < 2))
            {
                searchResultsGridView.DataSource = null;
                return;
            }
                    
            searchResultsGridView.DataSource = results.Tables[0];

            searchResultsGridView.BindingContext = new BindingContext(); //for DataTables implementing IBindingList, needed to avoid the CurrencyManager binding bug in .NET Framework 3.5.  See http://support.microsoft.com/kb/2337894 for more info.
        }

        private void searchResultsGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (searchResultsGridView.SelectedItems.Count > 0)
            {
                foreach (GridEXSelectedItem selectedItem in searchResultsGridView.SelectedItems)
                {
                    if (selectedItem.RowType == RowType.Record)
                    {
                        DataRowView selectedRow;
                        IList<Guid> relatedSessions;
                        DetermineSelection(selectedItem.GetRow(), out selectedRow, out relatedSessions);
                        OnSelectionChanged(selectedRow, relatedSessions);
                    }
                }
            }
        }

        private void searchResultsGridView_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            DataRowView selectedRow;
            IList<Guid> relatedSessions;
            DetermineSelection(e.Row, out selectedRow, out relatedSessions);
            OnSelectionDoubleClicked(selectedRow, relatedSessions);
        }

        /// <summary>
        /// Cut the DataContent off at a reasonable length for display purposes
        /// </summary>
        private void searchResultsGridView_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                GridEXCell contentCell = e.Row.Cells["DataContent"];
                string fullContent = (string)contentCell.Value;

                if ((!String.IsNullOrEmpty(fullContent)) && (fullContent.Length > 1024))
                {
                    contentCell.Text = StringReference.GetReference(fullContent.Substring(0, 1024) + "...");
                }
            }
        }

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

        #region Designer Code

        /// <summary>
        /// Required method for Designer support - do not edit
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout searchResultsGridView_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchResultsGrid));
            this.searchResultsGridView = new Garvatec.Windows.UI.UIGridEX();
            ((System.ComponentModel.ISupportInitialize)(this.searchResultsGridView)).BeginInit();
            this.SuspendLayout();

            //
            // searchResultsGridView
            //
            this.searchResultsGridView.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.searchResultsGridView.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.searchResultsGridView.CellToolTip = Janus.Windows.GridEX.CellToolTip.Show;
            this.searchResultsGridView.ColumnAutoResizeMinWidth = 600;
            searchResultsGridView_DesignTimeLayout.LayoutString = resources.GetString("searchResultsGridView_DesignTimeLayout.LayoutString");
            this.searchResultsGridView.DesignTimeLayout = searchResultsGridView_DesignTimeLayout;
            this.searchResultsGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchResultsGridView.FocusCellFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.searchResultsGridView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                                                                     System.Drawing.FontStyle.Regular,
                                                                     System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchResultsGridView.GridLines = Janus.Windows.GridEX.GridLines.Vertical;
            this.searchResultsGridView.GroupByBoxVisible = false;
            this.searchResultsGridView.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.searchResultsGridView.Location = new System.Drawing.Point(0, 0);
            this.searchResultsGridView.Name = "searchResultsGridView";
            this.searchResultsGridView.SelectedFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.searchResultsGridView.SelectedFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.searchResultsGridView.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.searchResultsGridView.SelectedInactiveFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.searchResultsGridView.SelectedInactiveFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.searchResultsGridView.SelectedInactiveFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.searchResultsGridView.SelectedInactiveFormatStyle.ForeColor = System.Drawing.Color.Black;
            this.searchResultsGridView.Size = new System.Drawing.Size(436, 222);
            this.searchResultsGridView.TabIndex = 29;
            this.searchResultsGridView.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.searchResultsGridView.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(searchResultsGridView_RowDoubleClick);
            this.searchResultsGridView.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(searchResultsGridView_FormattingRow);
            this.searchResultsGridView.SelectionChanged += new EventHandler(searchResultsGridView_SelectionChanged);

            //
            // SearchResultsGrid
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.searchResultsGridView);
            this.Name = "SearchResultsGrid";
            this.Size = new System.Drawing.Size(436, 222);
            ((System.ComponentModel.ISupportInitialize)(this.searchResultsGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private UIGridEX searchResultsGridView;
        private readonly object m_Lock = new object();
        private DataSet m_SearchResults;
        private IList<Guid> m_SelectedSessionIds;
        private DataRowView m_SelectedRow;
    }

    /// <summary>
    /// An event that provides event data for Result selection changes.
    /// </summary>
    internal class SelectedResultsEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new SelectedResultsEventArgs to track changes in Result grid selection.
        /// </summary>
        /// <param name="selectedResult">The currently selected Result, or null if nothing is selected</param>
        /// <param name="relatedSessions">The Session Ids of any or all Sessions related to the selected Results</param>
        public SelectedResultsEventArgs(DataRowView selectedResult, IList<Guid> relatedSessions)
        {
            m_SelectedResult = selectedResult;
            m_RelatedSessions = relatedSessions;
        }

        /// <summary>
        /// Gets the distinct Session IDs of all result rows currently selected in the grid.
        /// </summary>
        /// <value>IList of Globally Unique Identifier representing distinct IDs for
        /// each of the currently selected sessions.</value>
        /// <remarks>Will be null when SelectedResult is null</remarks>
        public IList<Guid> RelatedSessions
        {
            get
            {
                return m_RelatedSessions;
            }
        }

        /// <summary>
        /// Gets the row the user highlighted in the results
        /// </summary>
        /// <value>An DataRowView representing the Result that is selected.</value>
        public DataRowView SelectedResult
        {
            get
            {
                return m_SelectedResult;
            }
        }


        #region Private Fields


        private readonly DataRowView m_SelectedResult;
        private readonly IList<Guid> m_RelatedSessions;

        #endregion
    }
}
