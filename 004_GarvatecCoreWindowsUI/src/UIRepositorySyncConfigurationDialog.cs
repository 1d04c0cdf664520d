/*
 * Runs a wizard that connects a repository to a server, changes that connection or removes it.
 * ConfigureRepositorySync builds a fresh request and a fresh set of pages, shows the first page
 * and opens the dialog modally. Next stores the current page's input, pushes the page onto a
 * history stack and shows the following page; Back pops that stack. On reaching the finish page
 * the wizard runs it at once. After that it either closes itself or turns Next into Close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Garvatec.Core.Windows.UI.Internal;
using Garvatec.Data;
using Garvatec.Windows.UI;
using Garvatec.Windows.UI.Internal;

namespace Garvatec.Core.Windows.UI
{
    /// <summary>
    /// The wizard that connects a repository to a server, changes that connection or removes it.
    /// </summary>
    public partial class UIRepositorySyncConfigurationDialog : Form
    {
        /// <summary>
        /// This field and the three pages are recreated by each ConfigureRepositorySync call, so a
        /// second run starts with nothing carried over.
        /// </summary>
        private RepositorySubscriptionRequest m_Request;
        private UIRepositorySubscriptionOperationPage m_OperationPage;
        private UIRepositorySubscriptionConfigurationPage m_ConfigurationPage;
        private UIRepositorySubscriptionFinishPage m_FinishPage;

        // The pages the user went through, so Back returns along the same way.
        private readonly Stack<IUIWizardPage> m_History = new Stack<IUIWizardPage>();
        /// <summary>
        /// This is the page whose IsValidChanged event drives the Next button. DisplayPage unhooks
        /// the previous page before replacing it.
        /// </summary>
        private IUIWizardPage m_CurrentPage;
        /// <summary>
        /// Set once the finish page has run; from then on, clicking Next only closes the dialog
        /// with OK.
        /// </summary>
        private bool m_Finished;

        /// <summary>
        /// Create the wizard.
        /// </summary>
        public UIRepositorySyncConfigurationDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// The outcome of the last run of the wizard; null until its finish page ran.
        /// </summary>
        public AsyncTaskResultEventArgs Result { get; private set; }

        /// <summary>
        /// Show the wizard for the subscription of the engine given and apply what the user chooses.
        /// </summary>
        public DialogResult ConfigureRepositorySync(RepositorySubscriptionEngine subscriptionEngine)
        {
            if (subscriptionEngine == null)
                throw new ArgumentNullException("subscriptionEngine");

            m_Request = new RepositorySubscriptionRequest(subscriptionEngine);
            m_OperationPage = new UIRepositorySubscriptionOperationPage();
            m_ConfigurationPage = new UIRepositorySubscriptionConfigurationPage();
            m_FinishPage = new UIRepositorySubscriptionFinishPage();
            m_History.Clear();
            m_Finished = false;
            Result = null;

            // With a connection in place the user first says what to do with it; otherwise the only
            // thing to do is to make one.
            DisplayPage((m_Request.Operation == RepositorySyncConnectionOperation.None) ? (IUIWizardPage)m_OperationPage : m_ConfigurationPage);

            return ShowDialog();
        }

        private void DisplayPage(IUIWizardPage page)
        {
            if (m_CurrentPage != null)
            {
                m_CurrentPage.IsValidChanged -= CurrentPage_IsValidChanged;
            }

            m_CurrentPage = page;
            // Initialize runs on every display, including a return through Back, so the page
            // reloads from the shared request that other pages may have changed.
            page.Initialize(m_Request);

            Control pageControl = (Control)page;
            pageControl.Dock = DockStyle.Fill;
            pagePanel.Controls.Clear();
            pagePanel.Controls.Add(pageControl);

            lblTitle.Text = page.Title;
            lblInstructions.Text = page.Instructions;
            page.IsValidChanged += CurrentPage_IsValidChanged;
            page.OnEnter();

            // Back is enabled only once a page has been pushed, so the first page shows it
            // disabled.
            btnBack.Enabled = (m_History.Count > 0);
            btnNext.Text = "Next >";
            btnNext.Enabled = page.IsValid;
        }

        private IUIWizardPage NextPage(IUIWizardPage page)
        {
            // An operation page answered with Change leads to the configuration page. Other
            // answers, and the configuration page itself, lead straight to the finish page.
            if (page == m_OperationPage && m_Request.Operation == RepositorySyncConnectionOperation.Change)
            {
                return m_ConfigurationPage;
            }

            return m_FinishPage;
        }

        private void CurrentPage_IsValidChanged(object sender, EventArgs e)
        {
            btnNext.Enabled = m_CurrentPage.IsValid;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (m_Finished)
            {
                DialogResult = DialogResult.OK;
                return;
            }

            IUIWizardInputPage inputPage = m_CurrentPage as IUIWizardInputPage;
            if (inputPage != null)
            {
                bool cancel = false;
                // Store writes the page's input into the request. If the page sets cancel, the
                // wizard stays where it is and nothing is pushed.
                inputPage.Store(ref cancel);
                if (cancel)
                    return;
            }

            // The page is pushed before moving on so Back returns to it. The finish page is never
            // pushed, because nothing follows it.
            m_History.Push(m_CurrentPage);
            IUIWizardPage nextPage = NextPage(m_CurrentPage);
            DisplayPage(nextPage);

            if (nextPage == m_FinishPage)
            {
                RunFinishPage();
            }
        }

        private void RunFinishPage()
        {
            btnBack.Enabled = false;
            btnNext.Enabled = false;
            // Every button is disabled while Finish runs. Next is re-enabled below as Close when
            // the dialog does not close itself.
            btnCancel.Enabled = false;

            Result = m_FinishPage.Finish();
            m_Finished = true;

            // Only an Error result counts as a failure.
            bool succeeded = (Result.Result != AsyncTaskResult.Error);
            if (succeeded && m_FinishPage.AutoClose)
            {
                DialogResult = DialogResult.OK;
                return;
            }

            UIWizardResultPage resultPage = new UIWizardResultPage(Result);
            resultPage.Dock = DockStyle.Fill;
            pagePanel.Controls.Clear();
            pagePanel.Controls.Add(resultPage);
            lblTitle.Text = succeeded ? "Finished" : "Unable to Complete";
            lblInstructions.Text = string.Empty;

            // With m_Finished set, clicking Close sets the dialog result to OK whether or not the
            // finish succeeded.
            btnNext.Text = "Close";
            btnNext.Enabled = true;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // The guard leaves a click that arrives with an empty history without effect.
            if (m_History.Count > 0)
            {
                DisplayPage(m_History.Pop());
            }
        }
    }
}
