using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Monitor.AddIn;
using Garvatec.Monitor.Windows.UI.Properties;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Displays a dialog that allows the user to select the view to add to a session window.
    /// </summary>
    public partial class NewSessionViewDialog : XtraForm
    {
        /// <summary>
        /// The type of session view to create.
        /// </summary>
        public enum ViewType
        {
            /// <summary>
            /// Session timeline metric graph view
            /// </summary>
            Graph,
            /// <summary>
            /// Metric chart view, aggregate metric for the session
            /// </summary>
            Chart,
            /// <summary>
            /// Metric grid view
            /// </summary>
            Grid,
            /// <summary>
            /// A custom add-in session view.
            /// </summary>
            AddIn
        }

        private ViewType m_ViewType;
        private SessionViewExtension m_SelectedAddIn;


        /// <summary>
        /// Displays the dialog.
        /// </summary>
        public NewSessionViewDialog()
        {
            InitializeComponent();

            //Force OS font into the dialog. On the whole. This is a lot quicker than changing all the fonts in the designer.
            FormTools.ApplyOSFont(this);
        }


        /// <summary>
        /// Shows the dialog and returns the DialogResult.
        /// </summary>
        /// <returns></returns>
        public DialogResult NewView(Session session, SessionAddInManager sessionAddInManager, out ViewType viewType,
            out SessionViewExtension addIn)
        {
            //Set our default return value so if the user hits cancel we won't bother caring and not crash.
            m_ViewType = ViewType.Graph;
            m_SelectedAddIn = null;
            DisplayViews(session, sessionAddInManager);

            // The fields must be reset before the dialog is shown. Every button handler writes to
            // them while the dialog is open.
            DialogResult result = ShowDialog();

            //now set out our results
            if (result == DialogResult.OK)
            {
                viewType = m_ViewType;

                // The add-in is only passed back with the AddIn view type. A stale selection is
                // never returned with a built-in view.
                if (m_ViewType != ViewType.AddIn)
                {
                    addIn = null;
                }
                else
                {
                    addIn = m_SelectedAddIn;
                }

            }
            else
            {
                //canceled - clear the results
                viewType = ViewType.Graph;
                addIn = null;
            }

            return result;
        }


        #region Private Methods - Internal UI


        private void DisplayViews(Session session, SessionAddInManager sessionAddInManager)
        {
            //Invoke the add in manager to add any custom views to the output, providing the data source is valid
            IList<SessionViewExtension> customViews = sessionAddInManager.GetSessionViews();

            int windowHeight;
            if (customViews.Count == 0)
            {
                contentPanel.Visible = false;
                buttonLayoutPanel.Visible = false;
                // With no add-ins, the height stops just below the fixed buttons. For example, 12
                // + 141 + 18 gives a client height of 171.
                windowHeight = fixedItemPanel.Top + fixedItemPanel.Height + fixedItemPanel.Margin.Bottom;
            }
            else
            {
                //Bind the custom views.
                sessionViewsGrid.SetDataBinding(customViews, string.Empty);

                // With add-ins, the extensions panel with its bottom margin and the OK and Cancel
                // row are added below the fixed buttons.
                windowHeight = fixedItemPanel.Top + fixedItemPanel.Height + fixedItemPanel.Margin.Bottom
                               + extensionsPanel.Height + extensionsPanel.Margin.Bottom
                               + buttonLayoutPanel.Height;
                contentPanel.Visible = true;
                buttonLayoutPanel.Visible = true;
            }

            // Resizes the form so the computed height is the client area height. The window border
            // is added on top, and the designer width is kept.
            Size = SizeFromClientSize(new Size(ClientSize.Width, windowHeight));
        }


        private SessionViewExtension GetSelectedAddIn()
        {
            SessionViewExtension selectedAddIn = null;

            // Takes the first selected record row that holds a SessionViewExtension. Group or
            // header rows are skipped, and null means no add-in is chosen.
            if (sessionViewsGrid.SelectedItems.Count > 0)
            {
                foreach (GridEXSelectedItem selectedItem in sessionViewsGrid.SelectedItems)
                {
                    if (selectedItem.RowType == RowType.Record)
                    {
                        selectedAddIn = selectedItem.GetRow().DataRow as SessionViewExtension;
                        if (selectedAddIn != null)
                        {
                            break;
                        }
                    }
                }
            }

            return selectedAddIn;
        }
        #endregion

        #region Private Methods - Command Event Handlers
        private void btnGraph_Click(object sender, EventArgs e)
        {
            //the type of view to create
            m_ViewType = ViewType.Graph;
        }

        private void btnChart_Click(object sender, EventArgs e)
        {
            //the type of view to create
            m_ViewType = ViewType.Chart;
        }

        private void btnGrid_Click(object sender, EventArgs e)
        {
            //the type of view to create
            m_ViewType = ViewType.Grid;
        }

        /// <summary>
        /// The Graph, Chart and Grid buttons close the dialog with OK through their own
        /// DialogResult, so this handler only runs for the OK button. A selected add-in row then
        /// takes the place of whatever fixed view type is set.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //see if we have an Add-In view selected and use it instead.
            SessionViewExtension addIn = GetSelectedAddIn();
            if (addIn != null)
            {
                //the type of view to create
                m_SelectedAddIn = addIn;
                m_ViewType = ViewType.AddIn;
            }

            //The dialog result is set in the designer properties as the buttons dialog result - process is DialogResult OK
        }


        private void NewSessionViewDialog_KeyUp(object sender, KeyEventArgs e)
        {
            // Only a bare Escape cancels. With KeyPreview on, the form sees the key before the
            // focused control does.
            if ((e.Modifiers == Keys.None) && e.KeyData == Keys.Escape)
            {
                //escape
                e.Handled = true;
                DialogResult = DialogResult.Cancel;
            }
        }

        private void sessionViewsGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            // A double-click on a record row accepts at once. Double-clicks on other row types are
            // ignored.
            if (e.Row.RowType == RowType.Record)
            {
                // The direct cast throws if the bound row is not a SessionViewExtension. The grid
                // is only bound to such a list.
                m_SelectedAddIn = (SessionViewExtension)e.Row.DataRow;
                m_ViewType = ViewType.AddIn;
                DialogResult = DialogResult.OK;
            }
        }

        private void sessionViewsGrid_SelectionChanged(object sender, EventArgs e)
        {
            SessionViewExtension addIn = GetSelectedAddIn();
            // Clears the description when nothing, or no record row, is selected.
            txtDescription.Text = (addIn == null) ? string.Empty : addIn.Description;
        }
        #endregion
    }
}
