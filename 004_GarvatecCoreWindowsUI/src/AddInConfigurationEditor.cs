/*
 * Lets a user enable, disable and configure add-ins shown in a grid grouped by their Enabled flag.
 * Assigning an AddInManager fills the grid, and focusing or double-clicking a row makes that
 * add-in current, setting the buttons and description to match its state. Enable and disable go
 * through the manager at once, refresh the grid and record the add-in in one of two pending lists,
 * moving it out of the other so it sits in at most one. Configure opens the add-in's editor and
 * logs any exception instead of letting it escape the event handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Garvatec.Monitor.AddIn;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Core.Windows.UI
{
    /// <summary>
    /// Control that provides a user interface to manage enabling and configuring Add-Ins
    /// </summary>
    public partial class AddInConfigurationEditor : UserControl
    {
        /// <summary>
        /// Add-ins enabled through this control and not disabled since; the Contains check keeps
        /// duplicates out.
        /// </summary>
        private readonly List<GlobalAddIn> m_PendingEnableAddIns = new List<GlobalAddIn>();
        /// <summary>
        /// Add-ins disabled through this control and not re-enabled since.
        /// </summary>
        private readonly List<GlobalAddIn> m_PendingDisableAddIns = new List<GlobalAddIn>();
        private AddInManager m_AddInManager;
        /// <summary>
        /// The manager's add-in list, bound directly as the grid's data source.
        /// </summary>
        private IList<GlobalAddIn> m_AddIns;
        /// <summary>
        /// The add-in the buttons act on and whose description is shown; when null, every button is
        /// disabled and the actions do nothing.
        /// </summary>
        private GlobalAddIn m_CurrentAddIn;

        /// <summary>
        /// Default constructor
        /// </summary>
        public AddInConfigurationEditor()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Add-Ins to display
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AddInManager AddIns
        {
            // A null value is ignored, so the previous manager and grid rows stay in place.
            set { SetDisplayAddIns(value); }
            get { return m_AddInManager; }
        }

        private void ActionEnableAddIn()
        {
            if (m_CurrentAddIn != null)
            {
                // An add-in with a configuration editor must be configured first; any result other
                // than OK leaves it disabled and both pending lists unchanged.
                if (m_CurrentAddIn.AddInAttribute.ConfigurationEditor != null)
                {
                    if (m_CurrentAddIn.Configure(true) != DialogResult.OK)
                    {
                        return;
                    }
                }
                m_AddInManager.SetAddInEnabled(m_CurrentAddIn, true);
                // Refreshing makes the row move to its new Enabled group before the buttons are
                // flipped.
                addInsGrid.RefreshDataSource();
                SetDisplayAddIn(m_CurrentAddIn);
                if (!m_PendingEnableAddIns.Contains(m_CurrentAddIn))
                {
                    m_PendingEnableAddIns.Add(m_CurrentAddIn);
                }
                // Enable followed by disable leaves the add-in only in the disable list, and the
                // reverse also holds.
                m_PendingDisableAddIns.Remove(m_CurrentAddIn);
            }
        }

        private void ActionDisableAddIn()
        {
            if (m_CurrentAddIn != null)
            {
                m_AddInManager.SetAddInEnabled(m_CurrentAddIn, false);
                addInsGrid.RefreshDataSource();
                SetDisplayAddIn(m_CurrentAddIn);
                if (!m_PendingDisableAddIns.Contains(m_CurrentAddIn))
                {
                    m_PendingDisableAddIns.Add(m_CurrentAddIn);
                }
                m_PendingEnableAddIns.Remove(m_CurrentAddIn);
            }
        }

        private void ActionConfigureAddIn()
        {
            if (m_CurrentAddIn != null)
            {
                try
                {
                    m_CurrentAddIn.Configure(false);
                }
                catch (Exception ex)
                {
                    // Configuration failures are reported to the log rather than thrown into the
                    // button or double-click handler.
                    Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
                }
            }
        }

        private void SetDisplayAddIn(GlobalAddIn addIn)
        {
            m_CurrentAddIn = addIn;
            if (m_CurrentAddIn == null)
            {
                btnConfigureAddIn.Enabled = false;
                btnEnableAddIn.Enabled = false;
                btnDisableAddIn.Enabled = false;
                return;
            }

            btnDisableAddIn.Enabled = m_CurrentAddIn.Enabled;
            // Enable and Disable are always opposite, so exactly one of them is usable for a
            // non-null add-in.
            btnEnableAddIn.Enabled = !btnDisableAddIn.Enabled;

            if (m_CurrentAddIn.AddInAttribute.ConfigurationEditor != null)
            {
                // Configure is offered only for an enabled add-in that has an editor, and it is
                // hidden otherwise.
                btnConfigureAddIn.Enabled = m_CurrentAddIn.Enabled;
                btnConfigureAddIn.Visible = true;
            }
            else
            {
                btnConfigureAddIn.Visible = false;
            }

            txtAddInDescription.Text = m_CurrentAddIn.AddInAttribute.Description;
        }

        private void SetDisplayAddIns(AddInManager addInManager)
        {
            if (addInManager == null)
            {
                return;
            }

            m_AddInManager = addInManager;
            m_AddIns = addInManager.GetAddIns();
            addInsGrid.DataSource = m_AddIns;
            // The view groups by the Enabled column, so expanding shows every add-in under its
            // Enabled or Available heading.
            addInsGridView.ExpandAllGroups();
        }

        #region Events

        private void addInsGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // int.MinValue is the grid's invalid row handle, used when no row is focused; the
            // current add-in is then left as it was.
            if (e.FocusedRowHandle != int.MinValue)
            {
                var addIn = (GlobalAddIn)addInsGridView.GetRow(e.FocusedRowHandle);
                SetDisplayAddIn(addIn);
            }
        }

        private void addInsGrid_DoubleClick(object sender, EventArgs e)
        {
            var point = addInsGrid.PointToClient(MousePosition);
            GridHitInfo hitInfo = addInsGridView.CalcHitInfo(point);
            // Only double-clicks on a row act; clicks on headers or empty space are ignored.
            if (hitInfo.InRow || hitInfo.InRowCell)
            {
                var addIn = (GlobalAddIn)addInsGridView.GetRow(hitInfo.RowHandle);
                SetDisplayAddIn(addIn);
                // A row with no add-in, such as a group row, clears the buttons and stops here.
                if (addIn == null)
                {
                    return;
                }
                // An enabled add-in opens its configuration, while a disabled one takes the enable
                // path, which may configure it first.
                if (addIn.Enabled)
                {
                    ActionConfigureAddIn();
                }
                else
                {
                    ActionEnableAddIn();
                }
            }
        }

        private void addInsGridView_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            var info = e.Info as GridGroupRowInfo;
            if (info.Column.FieldName == "Enabled")
            {
                // The cast assumes the group value is a bool, which holds for the Enabled field;
                // for example, true becomes "Enabled Add Ins".
                var isEnabled = (bool)addInsGridView.GetGroupRowValue(e.RowHandle);
                info.GroupText = isEnabled ? "Enabled Add Ins" : "Available Add Ins";
            }
        }

        private void btnEnableAddin_Click(object sender, EventArgs e)
        {
            ActionEnableAddIn();
        }

        private void btnDisableAddin_Click(object sender, EventArgs e)
        {
            ActionDisableAddIn();
        }

        private void btnConfigureAddIn_Click(object sender, EventArgs e)
        {
            ActionConfigureAddIn();
        }

        #endregion
    }
}
