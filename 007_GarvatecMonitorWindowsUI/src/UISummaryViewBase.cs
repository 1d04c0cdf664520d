using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Serialization;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Base type for our User Interface Session Summary Views
    /// </summary>
    public class UISummaryViewBase : XtraUserControl, IUISummaryView
    {
        private const int BaseSmallViewHeight = 120;
        private const int BaseRegularViewHeight = 216;

        /// <summary>
        /// These start at the base sizes and can be changed later through SmallViewHeight and
        /// RegularViewHeight without changing the constants.
        /// </summary>
        private int m_SmallViewHeight = BaseSmallViewHeight;
        private int m_RegularViewHeight = BaseRegularViewHeight;
        private SummaryViewSize m_ViewSize;
        private ISessionSummaryCollection m_SessionSummaries;
        private VisualStyle m_VisualStyle;
        private SummaryViewMode m_Mode;
        private string m_Caption;
        private IPersistentRepository m_Repository;
        private BarManager m_BarManager;

        #region Construction and Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        protected UISummaryViewBase()
        {
            InitializeComponent();

            // This is applied after InitializeComponent, so the font also reaches contentPanel,
            // which already exists by then.
            FormTools.ApplyOSFont(this);

            // This goes through the property, so CaptionChanged is raised here. Nothing can be
            // subscribed yet at this point. The size and style fields are assigned directly, so
            // their hooks do not run during construction.
            Caption = "Sessions Summary";
            m_ViewSize = SummaryViewSize.Regular;
            m_VisualStyle = VisualStyle.Standard;
        }

        /// <summary>
        /// Constructor allowing for an initial mode to be assigned
        /// </summary>
        protected UISummaryViewBase(SummaryViewMode initialMode)
            : this()
        {
            // this() runs first, and then the mode is stored directly. As a result,
            // OnSummaryViewModeChange is not called for the initial mode, and derived constructors
            // must set up their content for it themselves.
            m_Mode = initialMode;
        }

        #endregion

        #region Nested Event Handling

        /// <summary>
        /// Event raised when the user interface wishes to change views
        /// </summary>
        public event EventHandler SelectView;

        /// <summary>
        /// Event is raised when the caption has changed
        /// </summary>
        public event EventHandler CaptionChanged;

        /// <summary>
        /// Event is raised when the selection has changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion

        #region Initialization Methods

        /// <summary>
        /// Initialize the view with the required properties - you cannot use this view
        /// without doing this first.
        /// </summary>
        /// <param name="repository">The repository to use for this view</param>
        /// <param name="barManager">The bar manager to be used to host menu and toolbar
        /// modifications.</param>
        public void Initialize(IPersistentRepository repository, BarManager barManager)
        {
            // Neither argument is checked for null. Calling this again replaces both references,
            // and Repository and BarManager return null until this has been called.
            m_Repository = repository;
            m_BarManager = barManager;
        }

        /// <summary>
        /// The repository being used by this View
        /// </summary>
        public IPersistentRepository Repository
        {
            get { return m_Repository; }
        }
        
        /// <summary>
        /// The bar manager managing the toolbar manager and main form menu for this view
        /// </summary>
        public BarManager BarManager
        {
            get { return m_BarManager; }
        }
        #endregion

        /// <summary>
        /// The text to display as a caption for the summary view
        /// </summary>
        [Description("The text to display as a caption for the summary view")]
        [Category("General")]
        [DefaultValue("Sessions Summary")]
        [Browsable(true)]
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                // An unchanged value raises no event, which keeps OnTextChanged from firing
                // CaptionChanged repeatedly.
                if (m_Caption != value)
                {
                    m_Caption = value;
                    OnCaptionChanged();
                }
            }
        }

        /// <summary>
        /// Property determines which height to show for this mode
        /// </summary>
        [DefaultValue(SummaryViewSize.Regular)]
        [Category("General")]
        [Description("Specifies the size of the summary view from our two standard sizes")]
        [Browsable(true)]
        public SummaryViewSize ViewSize
        {
            get { return m_ViewSize; }
            set
            {
                if (m_ViewSize != value)
                {
                    m_ViewSize = value;
                    // The size field is updated before the metric is built, so the metric text
                    // reports the new size alongside the current mode. The metric is disposed only
                    // after ResumeLayout, so the completion message covers the relayout as well.
                    using (CommandMetric viewSizeMetric = new CommandMetric("Summary View Size Set", "Starting size change to {1} for {0} summary view", "Completed size change to {1} for {0} summary view", Mode.ToString(), m_ViewSize.ToString()))
                    {
                        try
                        {
                            // Layout is suspended for the hook, so that resizing several child
                            // controls produces a single layout pass at ResumeLayout.
                            SuspendLayout();
                            OnViewSizeChanged();
                        }
                        finally
                        {
                            ResumeLayout();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The collection of SessionSummary items to use to populate the view
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISessionSummaryCollection SessionSummaries
        {
            get { return m_SessionSummaries; }
            set
            {
                // The check is by reference, so assigning the same collection again does not
                // refresh the view, even if its contents changed. Null to null is also no change.
                // To force a refresh, assign a different instance.
                if (!ReferenceEquals(value, m_SessionSummaries))
                {
                    m_SessionSummaries = value;
                    using (CommandMetric summariesSetMetric = new CommandMetric("Summary View Session Summaries Set", "Starting session summaries change for {0} summary view", "Completed session summaries change for {0} summary view", Mode.ToString()))
                    {
                        try
                        {
                            SuspendLayout();
                            OnSessionSummariesChanged();
                        }
                        finally
                        {
                            ResumeLayout();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Property provides a predicate which can be used to filter session summaries to determine which of them
        /// are considered "selected" in this view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Predicate<ISessionSummary> SelectedItemsFilter
        {
            // The base hook throws, so reading this property on a type that does not override
            // OnSelectedItemsFilterGet fails. Because the property is hidden from the designer,
            // the designer does not read it.
            get { return OnSelectedItemsFilterGet(); }
        }

        /// <summary>
        /// Property provides the summary sessions label configured for this control
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SummarySessionsLabel
        {
            // Like SelectedItemsFilter, this throws unless OnSummarySessionsLabelGet is
            // overridden.
            get { return OnSummarySessionsLabelGet(); }
        }

        /// <summary>
        /// Property determines which specific summary view we use out of a set of supported types
        /// </summary>
        [DefaultValue(SummaryViewMode.SessionsByDuration)]
        [Browsable(true)]
        [Category("General")]
        [Description("Specifies the specific summary view for the contaioner to display")]
        public SummaryViewMode Mode
        {
            get { return m_Mode; }
            set
            {
                if (m_Mode != value)
                {
                    // The metric is built while m_Mode still holds the old value, so {0} is the
                    // previous mode and {1} the new one. Assigning the field before this would
                    // make both arguments the same.
                    using (CommandMetric summaryModeSetMetric = new CommandMetric("Summary View Mode Set", "Starting view mode change\r\nChanging from {0} to {1}.", "Completing view mode change\r\nChanging from {0} to {1}.", m_Mode.ToString(), value.ToString()))
                    {
                        try
                        {
                            SuspendLayout();
                            // The field is set before the hook runs, so OnSummaryViewModeChange
                            // sees the new mode. If the hook throws, the new mode stays assigned
                            // and the finally block still resumes layout.
                            m_Mode = value;
                            OnSummaryViewModeChange();
                        }
                        finally
                        {
                            ResumeLayout();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the visual style to use for the grid
        /// </summary>
        [Description("Specifies the visual style to use for the grid")]
        [Category("General")]
        [DefaultValue(VisualStyle.Standard)]
        [Browsable(true)]
        public VisualStyle VisualStyle
        {
            get { return m_VisualStyle; }
            set
            {
                // There is no equality check here, so setting the same style still calls
                // OnVisualStyleChanged every time.
                m_VisualStyle = value;
                OnVisualStyleChanged();
            }
        }

        /// <summary>
        /// Exposes the Small View Height as a settable property to allow for guide lines to be first-class citizens.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SmallViewHeight
        {
            get { return m_SmallViewHeight; }
            set
            {
                if (m_SmallViewHeight != value)
                {
                    m_SmallViewHeight = value;
                    // The hook runs only when the height in use actually changed. Unlike ViewSize,
                    // this path has no metric and no SuspendLayout.
                    if (m_ViewSize == SummaryViewSize.Small)
                    {
                        OnViewSizeChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the Regular View Height as a settable property to allow for guide lines to be first-class citizens.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RegularViewHeight
        {
            get { return m_RegularViewHeight; }
            set
            {
                if (m_RegularViewHeight != value)
                {
                    m_RegularViewHeight = value;
                    // This matches SmallViewHeight: changing the height of the size not currently
                    // shown only stores the value.
                    if (m_ViewSize == SummaryViewSize.Regular)
                    {
                        OnViewSizeChanged();
                    }
                }
            }
        }

        #region Method Invoked by View Container for actions to be performed when the view is activate or deactivated

        /// <summary>
        /// Method is invoked when the View is activated from the container
        /// </summary>
        public void ActivateView()
        {
            OnActivateView();
        }

        /// <summary>
        /// Method is invoked when the summary view is no longer to be used.
        /// </summary>
        public void DeactivateView()
        {
            OnDeactivateView();
        }
       

        #endregion

        #region Protected Overloadable Methods and Properties

        /// <summary>
        /// Overloadable method which is invoked when the view is activated
        /// </summary>
        protected virtual void OnActivateView()
        {
        }

        /// <summary>
        /// Overloadable method which is invoked when the view is deactivated
        /// </summary>
        protected virtual void OnDeactivateView()
        {
        }

        /// <summary>
        /// Overloadable method which is invoked when the summary view mode has been changed
        /// </summary>
        protected virtual void OnSummaryViewModeChange()
        {
            // The base hook throws, so any type that lets Mode change after construction must
            // override this without calling the base.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Overloadable method which is invokved when the view size is changed
        /// </summary>
        protected virtual void OnViewSizeChanged()
        {
        }

        /// <summary>
        /// Overloadable method which is invoked when the session summary collection is changed
        /// </summary>
        protected virtual void OnSessionSummariesChanged()
        {
        }

        /// <summary>
        /// Overloadable method which is invoked when the selection has changed.
        /// </summary>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Overloadable method to return a predicate used to determine summaries that are selected in the view based
        /// on the content of the view.  Invoked when the <see cref="SelectedItemsFilter"/> property is got.
        /// </summary>
        protected virtual Predicate<ISessionSummary> OnSelectedItemsFilterGet()
        {
            // Derived views must override this without calling the base.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Overloadable method to return the summary sessions label through a property such as <see cref="SummarySessionsLabel"/>
        /// </summary>
        protected virtual string OnSummarySessionsLabelGet()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Overloadable method which is invoked when the visual style is changed. 
        /// </summary>
        /// <remarks>Derived type implements this if styleable</remarks>
        protected virtual void OnVisualStyleChanged()
        {
        }

        /// <summary>
        /// Overloadable method which is invoked when the text is chaned
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Text flows into Caption, but Caption never writes Text back, so this cannot loop.
            // The equality check in Caption suppresses a duplicate CaptionChanged when the text
            // matches.
            Caption = this.Text;
        }

        /// <summary>
        /// Overloadable method which is invoked when the view is to be activated in the user interface.
        /// </summary>
        protected virtual void OnSelectView()
        {
            // This is raised only when a derived view calls it. The base class never calls it
            // itself.
            var handler = SelectView;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Overloadable method which is invoked when the caption is changed
        /// </summary>
        protected virtual void OnCaptionChanged()
        {
            var handler = CaptionChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Overloadable method which is invoked when the control is disposed.
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// Overloadable method which is invoked when the control is scaled
        /// </summary>
        protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
        }

        /// <summary>
        /// When we are disposed we run this release any managed resources we may have created
        /// </summary>
        private void ReleaseManagedResources()
        {
            try
            {
                // Exceptions from a derived OnDispose are logged and swallowed, so Dispose still
                // goes on to release components and call the base.
                OnDispose();
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Garvatec.User Interface.Repository View", true);
            }
        }

        /// <summary>
        /// Override of dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Derived cleanup runs before the designer components are disposed, so OnDispose
                // can still reach contentPanel and other child controls.
                ReleaseManagedResources();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base is called whether or not disposing is true, and only once, at the end.
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification="Forms and controls in Windows Forms are disposed when the components collection is disposed")]
        protected System.Windows.Forms.Panel contentPanel;
        private void InitializeComponent()
        {
            contentPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(406, 221);
            this.contentPanel.TabIndex = 0;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.contentPanel);
            this.Name = "UISummaryViewBase";
            this.Size = new System.Drawing.Size(406, 221);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
