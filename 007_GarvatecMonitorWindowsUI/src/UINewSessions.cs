using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPivotGrid;

using Garvatec.Monitor.Windows.UI.Properties;
using Garvatec.Windows.UI;

using GridControl = DevExpress.XtraGrid.GridControl;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Display new sessions to the user.
    /// </summary>
    public class UINewSessions : UIDXSessions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        public UINewSessions()
        {
            InitializeComponent();
            // The OS font can only be applied to the child controls once they exist.
            FormTools.ApplyOSFont(this); //do this after InitializeComponent

            //now initialize some specific properties of our grid to what we want for this use
            InitializeGrid();

            ColumnAutoResizeMinWidth = 900;
        }

        /// <summary>
        /// Initializes the grid
        /// </summary>
        private void InitializeGrid()
        {
            // This cast assumes the base grid's main view is a GridView; any other view type
            // throws here.
            GridView view = (GridView)Grid.MainView;
            
            //a filter showing only new sessions.
            view.ActiveFilterCriteria = new BinaryOperator("IsNew", true);
            // Rows whose IsNew field is not true are hidden, so the grid lists only new sessions.
            view.ActiveFilterEnabled = true;

            //sort by date
            view.SortInfo.ClearAndAddRange(new[] {new GridColumnSortInfo(GetColumn(SessionColumn.AddedDt), DevExpress.Data.ColumnSortOrder.Descending)});

            // With no filter panel shown, the fixed IsNew filter has no visible bar here that
            // would offer to clear or disable it.
            ShowFilterPanel = ShowFilterPanelMode.Never;

            SetColumnVisible(SessionColumn.AgentVersion, false);
            SetColumnVisible(SessionColumn.ApplicationDescription, false);
            SetColumnVisible(SessionColumn.Caption, false);
            SetColumnVisible(SessionColumn.IsComplete, false);
            // Every visible row has IsNew set to true, so this column would carry no information.
            SetColumnVisible(SessionColumn.IsNew, false);
            SetColumnVisible(SessionColumn.SessionId, false);
            SetColumnVisible(SessionColumn.StatusName, false);
            SetColumnVisible(SessionColumn.TimeZoneCaption, false);
            SetColumnVisible(SessionColumn.UpdatedDt, false);
            SetColumnVisible(SessionColumn.UpdatedUser, false);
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
