using System;
using System.ComponentModel;
using System.Windows.Forms;

using Janus.Windows.GridEX;
using Janus.Windows.UI.Dock;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Log Message Detail view which is made up of multiple controls that provide implementation of a log message's contents.
    /// </summary>
    public partial class UILogMessageDetailView : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private Fields

        private Session m_Session;
        private VisualStyle m_VisualStyle;
        private LogMessage m_LogMessage;
        /// <summary>
        /// Starts as Default, so setting View to Default on a new control returns early in
        /// SetDisplayView and selects nothing; the constructor selects detailPanel to match.
        /// </summary>
        private LogMessageDetailView m_View = LogMessageDetailView.Default;

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public UILogMessageDetailView()
        {
            InitializeComponent();

            // Set after InitializeComponent so the child viewers exist. This replaces the Standard
            // style the designer gives detailsViewer and sourceCodeViewer.
            VisualStyle = VisualStyle.Office2007;
            FormTools.ApplyOSFont(this);
            FormTools.FixHelpProviderPath(garvatecHelpProvider);  
  
            // Keeps the selected tab in step with the initial Default view.
            contentDetailPanelGroup.SelectedPanel = detailPanel;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Get/Set the current session being viewed
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Session Session
        {
            get { return m_Session; }
            // Setting a session can close tabs and hide info fields, not just store the value.
            set { SetDisplaySession(value); }
        }

        /// <summary>
        /// The LogMessage being displayed.  May be NULL if no message is selected.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LogMessage LogMessage
        {
            get { return m_LogMessage; }
            set { SetDisplayMessage(value); }
        }

        /// <summary>
        /// The Visual Style Setting For This Component
        /// </summary>
        [DefaultValue(typeof(VisualStyle), "Office2007"), Category("General"), Description("Specifies the visual style to use for the control")]
        public VisualStyle VisualStyle
        {
            get { return m_VisualStyle; }
            set
            {
                m_VisualStyle = value;

                mainPanelManager.VisualStyle = VisualStyleConverter.ToPanel(value);

                commentsList.VisualStyle = value;
                detailsViewer.VisualStyle = value;
                sourceCodeViewer.VisualStyle = value;
            } //set
        } //VisualStyle

        /// <summary>
        /// The specific part of the message detail to display
        /// </summary>
        [DefaultValue(LogMessageDetailView.Default), Category("General"), Description("The specific part of the message detail to display")]
        public LogMessageDetailView View
        {
            get { return m_View; }
            set { SetDisplayView(value); }
        } //View

        /// <summary>
        /// Indicates if the description text area should use a fixed width font and suppress line wrap
        /// </summary>
        [DefaultValue("false"), Description("Indicates if the description text area should use a fixed width font and suppress line wrap")]
        public bool ShowDescriptionPreformatted
        {
            // No field of its own: the value lives in the logMessage child control.
            get { return logMessage.ShowDescriptionPreformatted; }
            set { logMessage.ShowDescriptionPreformatted = value; }
        }

        #endregion

        #region Private Event Handlers

        /// <summary>
        /// Handles the title changed event
        /// </summary>
        private void exceptionMessage_TitleChanged(object sender, EventArgs e)
        {
            exceptionPanel.Text = exceptionMessage.Title;

            // The tab icon shows red when the message carries exception info and green otherwise.
            // Until the first title change it keeps the designer's flag_blue.
            if (exceptionMessage.ExceptionInfo != null)
            {
                exceptionPanel.ImageKey = "flag_red";
            }
            else
            {
                exceptionPanel.ImageKey = "flag_green";
            }
        }

        /// <summary>
        /// Handles the title changed event
        /// </summary>
        private void sourceCodeViewer_TitleChanged(object sender, EventArgs e)
        {
            sourceCodePanel.Text = sourceCodeViewer.Title;
        }

        /// <summary>
        /// Handles the selected panel changed event
        /// </summary>
        private void contentDetailPanelGroup_SelectedPanelChanged(object sender, PanelActionEventArgs e)
        {
            // The source viewer is visible only while its tab is selected. It is hidden as soon as
            // another tab is chosen.
            if (ReferenceEquals(e.Panel, sourceCodePanel))
            {
                sourceCodeViewer.Visible = true;
            }
            else
            {
                if (sourceCodeViewer.Visible)
                {
                    sourceCodeViewer.Visible = false;
                }
            }
        }

        /// <summary>
        /// Handles the title changed event
        /// </summary>
        private void detailsViewer_TitleChanged(object sender, EventArgs e)
        {
            detailXmlPanel.Text = detailsViewer.Title;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the value of the View setting for this component
        /// </summary>
        /// <param name="value"></param>
        private void SetDisplayView(LogMessageDetailView value)
        {
            // Re-setting the current view does nothing, even if the tab has since been deselected
            // by the user.
            if (m_View == value)
            {
                return;
            }

            m_View = value;

            UIPanel activePanel;

            switch (m_View)
            {
                case LogMessageDetailView.Default:
                    activePanel = detailPanel;
                    break;
                case LogMessageDetailView.Exception:
                    activePanel = exceptionPanel;
                    break;
                case LogMessageDetailView.Comments:
                    activePanel = commentPanel;
                    break;
                case LogMessageDetailView.Details:
                    activePanel = detailXmlPanel;
                    break;
                case LogMessageDetailView.SourceCode:
                    activePanel = sourceCodePanel;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // A closed tab cannot be selected. m_View still records the request, but the selection
            // stays where it was.
            if (!activePanel.Closed)
            {
                contentDetailPanelGroup.SelectedPanel = activePanel;
            }
        }

        /// <summary>
        /// Event Handler - Called when the message to display details of changes
        /// </summary>
        private void SetDisplayMessage(LogMessage message)
        {
            m_LogMessage = message;

            // With no message, every child view is cleared so none keeps showing the previous
            // message.
            if (message == null)
            {
                Log.Write(LogMessageSeverity.Information, "Garvatec.User Interface.Session Viewer", "Display message details called with no message.", null);

                logMessage.LogMessage = null;
                exceptionMessage.ExceptionInfo = null;
                commentsList.Comments = null;
                sourceCodeViewer.LogMessage = null;
                detailsViewer.LogMessage = null;

                return;
            }

            logMessage.LogMessage = message;
            exceptionMessage.ExceptionInfo = message.Exception;
            commentsList.Comments = message.Extension.Comments;
            sourceCodeViewer.LogMessage = message;
            detailsViewer.LogMessage = message;
        } //SetDisplayMessage

        /// <summary>
        /// Event Handler - Called based on the messages we got for having changed sessions
        /// </summary>
        private void SetDisplaySession(Session newSession)
        {
            m_Session = newSession;

            // A null session changes nothing. Tabs and info fields are only ever turned off here.
            // Nothing in this class reopens them or shows them again when a later session has that
            // data.
            if (m_Session != null)
            {
                LogMessageCollection messages = m_Session.Messages;

                // With one thread or none, there is no other thread to tell apart, so thread info
                // is hidden.
                if (m_Session.Threads.Count <= 1)
                {
                    logMessage.ShowThreadInfo = false;
                }

                // Source location and line info are hidden together when no message in the session
                // has a source location.
                if (!messages.HasSourceLocation)
                {
                    sourceCodePanel.Closed = true;
                    logMessage.ShowLocationInfo = false;
                }

                if (!messages.HasDetail)
                {
                    detailXmlPanel.Closed = true;
                }

                if (!messages.HasExceptionInfo)
                {
                    exceptionPanel.Closed = true;
                }
            }
        }

        #endregion
    }
}
