using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// This control displays an add-in's embedded view of one or more sessions that have been loaded.
    /// </summary>
    public class UISessionsSummaryAddIn : UISummaryViewBase
    {
        private readonly RepositoryAddInManager m_RepositoryAddInManager;
        private readonly Dictionary<SessionSummaryViewExtension, ISessionSummaryView> m_SummaryViews;
        private readonly ItemListFilter<ISessionSummary> m_AddInFilter;
        private SessionSummaryViewExtension m_CurrentAddIn;
        private ISessionSummaryView m_CurrentView;
        private UserControl m_CurrentControl;

        #region Construction and Destruction

        /// <summary>
        /// Creates an instance of the control.
        /// </summary>
        public UISessionsSummaryAddIn(RepositoryAddInManager repositoryAddInManager)
            : base(SummaryViewMode.AddInView)
        {
            m_SummaryViews = new Dictionary<SessionSummaryViewExtension, ISessionSummaryView>();
            // Membership is tested with SessionSummaryCollection.Contains instead of the list's
            // own equality.
            m_AddInFilter = new ItemListFilter<ISessionSummary>(null, delegate(IList<ISessionSummary> list, ISessionSummary item)
            {
                return SessionSummaryCollection.Contains(list, item);
            });

            //Initialize controls built in designer
            InitializeComponent();

            //Apply the UI font to this control and its children
            FormTools.ApplyOSFont(this);

            m_RepositoryAddInManager = repositoryAddInManager;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the current add-in view.
        /// </summary>
        public SessionSummaryViewExtension AddIn
        {
            get { return m_CurrentAddIn; }
            // Setting the same instance again does nothing; a different one tears down the old
            // view and can throw if the new view can't be loaded.
            set { SetCurrentAddIn(value); }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Overridden to notify the add-in that the view has been activated.
        /// </summary>
        protected override void OnActivateView()
        {
            base.OnActivateView();

            //Notify the add-in that the view has been activated.
            if (m_CurrentView != null)
            {
                //Prevent an exception in the add in from crashing the Loupe.
                try
                {
                    // Failures are logged and swallowed, so activation of the host always
                    // completes.
                    m_CurrentView.ActivateView();
                }
                catch (Exception ex)
                {
                    Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
                }
            }
        }

        /// <summary>
        /// Overridden to notify the add-in that the view has been un-activated.
        /// </summary>
        protected override void OnDeactivateView()
        {
            base.OnDeactivateView();

            //Notify the add-in that the view has been de-activated.
            if (m_CurrentView != null)
            {
                //Prevent an exception in the add in from crashing the Loupe.
                try
                {
                    m_CurrentView.DeactivateView();
                }
                catch (Exception ex)
                {
                    Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
                }
            }
        }

        /// <summary>
        /// Releases all managerd resources.
        /// </summary>
        protected override void OnDispose()
        {
            // Every cached view is disposed, not only the current one, and each is unhooked from
            // its add-in's configuration event first.
            foreach (KeyValuePair<SessionSummaryViewExtension, ISessionSummaryView> summaryView in m_SummaryViews)
            {
                summaryView.Key.ConfigurationChanged -= AddIn_ConfigurationChanged;

                //Clean up the add-in
                try
                {
                    // A failing add-in dispose is swallowed so the remaining views are still
                    // disposed.
                    summaryView.Value.Dispose();
                }
                catch
                {
                    //ignore errors in the add in when disposing it.
                }
            }

            // Cleared after the loop because the dictionary can't change while it is being
            // enumerated.
            m_SummaryViews.Clear();

            base.OnDispose();
        }

        /// <summary>
        /// Overriden to load a filter from the current add in.
        /// </summary>
        protected override Predicate<ISessionSummary> OnSelectedItemsFilterGet()
        {
            // Null means no add-in filter while no view or no sessions are present.
            if (m_CurrentView == null || SessionSummaries == null)
            {
                return null;
            }

            //Reset the filter's items list first so an exception in the add-in leaves no stale items behind.
            m_AddInFilter.Items = null;
           
            //Prevent a bad add in from crashing loupe.
            try
            {
                //Set the items list.
                m_AddInFilter.Items = m_CurrentView.SelectedItems;
            }
            catch (Exception ex)
            {
                Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
            }

            //and let the add in filter again as desired.
            return m_AddInFilter.Predicate;
        }

        /// <summary>
        /// Overridden to get the current add-in's label if provided.
        /// </summary>
        protected override string OnSummarySessionsLabelGet()
        {
            if (m_CurrentView == null)
            {
                return null;
            }

            //Prevent a bad add in from crashing loupe
            string label = null;
            try
            {
                label = m_CurrentView.SelectedItemsLabel;
            }
            catch (Exception ex)
            {
                Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
            }

            // An empty or failed label falls back to the add-in's label, or to a fixed text when
            // no add-in is set.
            if (string.IsNullOrEmpty(label))
            {
                label = m_CurrentAddIn == null ? "Selected Sessions" : m_CurrentAddIn.Label;
            }

            return label;
        }

        protected override void OnSessionSummariesChanged()
        {
            if (m_CurrentView != null)
            {
                //Prevent an exception in the add-in from causing Loupe to crash.
                try
                {
                    // Pushed only to the current view; cached views receive sessions when they are
                    // switched to.
                    m_CurrentView.SessionSummaries = SessionSummaries;
                }
                catch (Exception ex)
                {
                    Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
                }
            }
        }

        /// <summary>
        /// Sets the specified add in as the current active add in.
        /// </summary>
        private void SetCurrentAddIn(SessionSummaryViewExtension addIn)
        {
            //If we're already there, we don't need to do anything.
            if (object.ReferenceEquals(addIn, m_CurrentAddIn))
            {
                return;
            }

            ISessionSummaryView addInView;
            // A null addIn makes TryGetValue throw ArgumentNullException; the old view is still
            // current then.
            if (!m_SummaryViews.TryGetValue(addIn, out addInView))
            {
                //We don't have this view cached, so we need to attempt to create it.
                LoadView(addIn);

                //and see if it was successful
                if (!m_SummaryViews.TryGetValue(addIn, out addInView))
                {
                    // LoadView caches nothing when CreateView throws, returns null, or returns
                    // something that isn't a UserControl, so each of those surfaces here.
                    throw new ArgumentOutOfRangeException("addIn", "Unable to load the session summary view.");
                }
            }

            //We're changing add-ins.  Save this new add-in
            m_CurrentAddIn = addIn;

            if (m_CurrentView != null)
            {
                //Disable old events
                m_CurrentControl.SizeChanged -= CurrentView_SizeChanged;
                m_CurrentView.SelectionChanged -= CurrentView_SelectionChanged;
                m_CurrentView.SelectView -= CurrentView_SelectView;
                m_CurrentView.TitleChanged -= CurrentView_TitleChanged;

                //Notify the add-in that the view has been de-activated.
                //Prevent an exception in the add in from crashing the Loupe.
                try
                {
                    m_CurrentView.DeactivateView();
                }
                catch (Exception ex)
                {
                    Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
                }

                //and hide the previous view
                m_CurrentControl.Visible = false;
            }

            m_CurrentView = addInView;
            // Non-null because only UserControl views are cached by LoadView.
            m_CurrentControl = addInView as UserControl;

            //Set up our new events.
            m_CurrentControl.SizeChanged += CurrentView_SizeChanged;
            m_CurrentView.SelectionChanged += CurrentView_SelectionChanged;
            m_CurrentView.SelectView += CurrentView_SelectView;
            m_CurrentView.TitleChanged += CurrentView_TitleChanged;

            //Set the size constraints for the new selected control
            SetContentSize();

            //Notify the add-in that the view has been activated.
            //Prevent an exception in the add in from crashing the Loupe.
            try
            {
                m_CurrentView.ActivateView();
            }
            catch (Exception ex)
            {
                Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
            }

            //Assign the current sessions 
            //Prevent an exception in the add in from crashing the Loupe.
            try
            {
                // Assigned only when the reference differs, so a cached view that already holds
                // this collection isn't asked to reload it.
                if (!object.ReferenceEquals(m_CurrentView.SessionSummaries, SessionSummaries))
                {
                    m_CurrentView.SessionSummaries = SessionSummaries;
                }
            }
            catch (Exception ex)
            {
                Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
            }

            //Make the new view visible
            m_CurrentControl.Visible = true;

            //Update our caption
            Caption = m_CurrentView.Title;
        }

        private void LoadView(SessionSummaryViewExtension addIn)
        {
            ISessionSummaryView addInView = null;

            //Ask it to make us a control
            try
            {
                // BarManager is handed to the factory here, and again by reflection below if the
                // control exposes the property.
                addInView = addIn.CreateView(BarManager);
            }
            catch (Exception ex)
            {
                // Logged as a warning and swallowed; the caller detects failure by the missing
                // cache entry.
                Monitor.Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to create requested session summary view",
                                           "While attempting to switch to a new session summary view from an addin an exception was thrown and the view couldn't be created.\r\nException: {0}", ex.Message);
            }

            // Only UserControl results are kept, because every later step hosts, sizes and shows
            // the view as a control.
            UserControl addInControl = addInView as UserControl;
            if (addInControl != null)
            {
                //Remember this view as one we've loaded
                m_SummaryViews.Add(addIn, addInView);

                //Listen for configuration changes so we can notify the add in
                addIn.ConfigurationChanged += AddIn_ConfigurationChanged;

                //If the add-in control has a BarManager property, we'll feed it ours so they can participate in the main menus.
                PropertyInfo barManagerProperty = addInControl.GetType().GetProperty("BarManager", BindingFlags.Public | BindingFlags.Instance);
                if (null != barManagerProperty && barManagerProperty.CanWrite)
                {
                    barManagerProperty.SetValue(addInControl, BarManager, null);
                }

                //Put it in our content panel
                contentPanel.Controls.Add(addInControl);
                addInControl.Location = new Point(0, 0);
                addInControl.Dock = DockStyle.Fill;
                // Kept hidden until SetCurrentAddIn makes it current, so only the active view is
                // ever visible.
                addInControl.Visible = false;
            }
        }

        /// <summary>
        /// Determines the correct sizing for the content panel based on the current control.
        /// </summary>
        private void SetContentSize()
        {
            //Set our minimum size
            int minWidth = Padding.Left + m_CurrentControl.MinimumSize.Width + Padding.Right;
            // Height adds Top while width has no matching term. For example, Top 10, padding 4
            // each side and a child minimum height of 100 gives 118.
            int minHeight = Top + Padding.Top + m_CurrentControl.MinimumSize.Height + Padding.Bottom;
            MinimumSize = new Size(minWidth, minHeight);

            //Set our maximum size
            int maxWidth = Padding.Left + m_CurrentControl.MaximumSize.Width + Padding.Right;
            // Uses the child's maximum height, matching the width calculation.
            int maxHeight = Top + Padding.Top + m_CurrentControl.MaximumSize.Height + Padding.Bottom;
            // A zero sum, meaning no padding and no child maximum, is replaced by fixed fallbacks
            // of 800 by 264.
            maxWidth = (maxWidth == 0 ? 800 : maxWidth);
            maxHeight = (maxHeight == 0 ? 264 : maxHeight);

            MaximumSize = new Size(maxWidth, maxHeight);
        }

        private void AddIn_ConfigurationChanged(object sender, EventArgs e)
        {
            // Every subscribed sender is a cached add-in, so the cast holds; the lookup still
            // guards against one no longer cached.
            SessionSummaryViewExtension addIn = (SessionSummaryViewExtension)sender;

            ISessionSummaryView addInView;
            if (m_SummaryViews.TryGetValue(addIn, out addInView))
            {
                //Prevent an exception in the add in from crashing the Loupe.
                try
                {
                    addInView.ConfigurationChanged();
                }
                catch (Exception ex)
                {
                    // Name here is this host control's name, not the add-in's label.
                    Monitor.Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin of configuration update",
                                               "While notifying the {0} for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}", "Session Summary View", Name, ex.Message);
                }
            }
        }

        private void CurrentView_TitleChanged(object sender, EventArgs e)
        {
            // Add-ins may raise events on other threads; this re-dispatches to the UI thread
            // before touching controls.
            if (InvokeRequired)
            {
                EventHandler handler = CurrentView_TitleChanged;
                Invoke(handler, sender, e);
                return;
            }

            //Update our caption
            if (object.ReferenceEquals(sender, m_CurrentView))
            {
                Caption = m_CurrentView.Title;
            }
        }

        private void CurrentView_SelectView(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                EventHandler handler = CurrentView_SelectView;
                Invoke(handler, sender, e);
                return;
            }

            //Notify the summary control that someone is interacting with us so we can select it if its not.
            OnSelectView();
        }

        private void CurrentView_SelectionChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                EventHandler handler = CurrentView_SelectionChanged;
                Invoke(handler, sender, e);
                return;
            }

            //Our session selection has changed, so pass it on.
            OnSelectionChanged(e);
        }

        private void CurrentView_SizeChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                EventHandler handler = CurrentView_SizeChanged;
                Invoke(handler, sender, e);
                return;
            }

            //The sizing constraints of the embedded control changed, so we've got to update to match.
            if (object.ReferenceEquals(sender, m_CurrentView))
            {
                SetContentSize();
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UIDBSessionsSummaryAddIn";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
