using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;
using Garvatec.Monitor.Windows.UI.Properties;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A UI Control for displaying a list of recent sessions.
    /// </summary>
    public partial class UIDBRecentSessions : DevExpress.XtraEditors.XtraUserControl
    {
        private const string FormatConditionBoldNewRows = "FormatNewRowsBold";
        private const string MenuKeyOpenSession = "ftnOpenSession";
        private const string MenuKeyOpenSessionFullScreen = "ftnOpenSessionFullScreen";
        private const string MenuKeyOpenSessionDiv = "ftnOpenSessionDiv";

        /// <summary>
        /// This holds the last view passed to Sessions, and it stays null until one is assigned.
        /// </summary>
        private DataView m_Sessions;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public UIDBRecentSessions()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this); //do this after InitializeComponent
        }

        #region Properties

        /// <summary>
        /// Gets or sets the border style of the grid.
        /// </summary>
        [Category("Appearance"), 
        Browsable(true), 
        Description("Configures the grid border."), 
        DefaultValue(BorderStyles.NoBorder)]
        public BorderStyles BorderStyle
        {
            get { return sessionsList.BorderStyle; }
            set { sessionsList.BorderStyle = value; }
        }

        /// <summary>
        /// Gets the currently selected sessions
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
        Browsable(false)]
        public object SelectedItems
        {
            // The selection is exposed as a plain object, so callers must cast it to use it.
            get { return sessionsList.SelectedItems; }
        }

        /// <summary>
        /// Gets the currently displayed sessions
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
        Browsable(false)]
        public DataView Sessions
        {
            get { return m_Sessions;}
            // Every assignment rebinds the list, even if the same view is assigned again.
            set { SetDisplaySessions(value); }
        }

        #endregion

        #region Action override methods

        /// <summary>
        /// Raises the SelectionChanged event (protected OnEventName convention, inheritors should
        /// override this method rather than attempt to subscribe their own event handler.)
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">The data associated with this event</param>
        protected virtual void OnSelectionChanged(object sender, EventArgs e)
        {
            // A local copy keeps a handler that unsubscribes after the null check from causing a
            // null call.
            EventHandler handler = SelectionChanged;
            // The sender is always this control, not the sender passed in.
            if (handler != null) { handler(this, e); }
        }

        /// <summary>
        /// Raises the SessionsOpen or SessionsOpenFullScreen events (protected OnEventName convention, inheritors should
        /// override this method rather than attempt to subscribe their own event handler.)
        /// </summary>
        /// <param name="sessionIds">The session IDs for the sessions to be opened</param>
        /// <param name="fullScreen">True to open full-screen, False for a standard window</param>
        protected virtual void OnOpenSession(IList<Guid> sessionIds, bool fullScreen)
        {
            
            // Only one of the two events is raised. With no subscriber, the request is silently
            // dropped.
            if (fullScreen)
            {
                EventHandler<SelectedItemsEventArgs<Guid>> handler = SessionsOpenFullScreen;
                // The ids are passed on unchanged, and an empty list is raised as it is.
                if (handler != null) { handler(this, new SelectedItemsEventArgs<Guid>(sessionIds)); }
            }
            else
            {
                EventHandler<SelectedItemsEventArgs<Guid>> handler = SessionsOpen;
                if (handler != null) { handler(this, new SelectedItemsEventArgs<Guid>(sessionIds)); }
            }
            
        }

        #endregion

        #region Events

        /// <summary>
        /// The SelectionChanged event is raised any time the user changes the list selection.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// The SessionsOpen event is raised any time the user requests that one or more sessions be opened.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpen;

        /// <summary>
        /// The SessionsOpenFullScreen event is raised any time the user requests that one or more sessions be opened
        /// full-screen.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpenFullScreen;

        #endregion

        #region Private methods (including grid event handlers)

        /// <summary>
        /// Resets the list to the passed data.
        /// </summary>
        private void SetDisplaySessions(DataView dataView)
        {
            m_Sessions = dataView;
           
            //change the list
            sessionsList.BeginUpdate();

            // The bound view must have a Caption column. It is set before DataSource so the first
            // binding already shows captions.
            sessionsList.DisplayMember = "Caption";
            sessionsList.DataSource = dataView;

            sessionsList.EndUpdate();
        }

        /// <summary>
        /// Formats a duration into a text display.
        /// </summary>
        private string FormatDuration(TimeSpan duration)
        {
            string text;
            if (duration.Days > 0)
            {
                // Invariant culture keeps the colon layout independent of the user's locale. For 1
                // day, 2 h, 3 m and 4 s, the result is "01:02:03:04".
                text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}:{3:00}",
                                     duration.Days, duration.Hours, duration.Minutes, duration.Seconds); //dd:hh:mm:ss  
            }
            else
            {
                // The day field is dropped under one day. For 2 h, 3 m and 4 s, the result is
                // "02:03:04". Hours stay within 0 to 23 here.
                text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", duration.Hours, duration.Minutes, duration.Seconds); //hh:mm:ss                
            }

            return text;
        }

        private void sessionsList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        #endregion
    }
}
