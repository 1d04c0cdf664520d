// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    /// <summary>
    /// A wizard: shows one page at a time above Back, Next, Finish and Cancel buttons. Next validates and commits
    /// the page; Finish and Cancel close the form the wizard is on.
    /// </summary>
    public class WizardControl : Control, ISupportInitialize
    {
        private readonly WizardPageCollection m_Pages;
        private readonly FlowLayoutPanel m_Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
        private readonly Button m_Cancel = new Button { Text = "Cancel" };
        private readonly Button m_Finish = new Button { Text = "Finish" };
        private readonly Button m_Next = new Button { Text = "Next >" };
        private readonly Button m_Back = new Button { Text = "< Back" };
        private BaseWizardPage m_SelectedPage;

        /// <summary>Creates a wizard with no pages.</summary>
        public WizardControl()
        {
            m_Pages = new WizardPageCollection(this);
            m_Buttons.Controls.AddRange(new Control[] { m_Cancel, m_Finish, m_Next, m_Back });
            Controls.Add(m_Buttons);
            m_Back.Click += (sender, e) => SetPreviousPage();
            m_Next.Click += (sender, e) => SetNextPage();
            m_Finish.Click += (sender, e) => Finish();
            m_Cancel.Click += (sender, e) => Cancel();
        }

        /// <summary>Raised before another page is shown; a handler may cancel or redirect the move.</summary>
        public event WizardPageChangingEventHandler SelectedPageChanging;

        /// <summary>Raised after another page was shown.</summary>
        public event WizardPageChangedEventHandler SelectedPageChanged;

        /// <summary>The pages in order.</summary>
        public WizardPageCollection Pages { get { return m_Pages; } }

        /// <summary>The look of the wizard.</summary>
        public WizardStyle WizardStyle { get; set; }

        /// <summary>The page shown.</summary>
        internal BaseWizardPage SelectedPage
        {
            get { return m_SelectedPage; }
            set { MoveTo(value); }
        }

        /// <summary>Validates and commits the page shown, then shows the next one.</summary>
        public void SetNextPage()
        {
            var index = m_Pages.IndexOf(m_SelectedPage);
            if ((index < 0) || (index + 1 >= m_Pages.Count) || !m_SelectedPage.Validate(Direction.Forward))
            {
                return;
            }

            m_SelectedPage.Commit();
            MoveTo(m_Pages[index + 1]);
        }

        /// <summary>Shows the previous page.</summary>
        internal void SetPreviousPage()
        {
            var index = m_Pages.IndexOf(m_SelectedPage);
            if ((index <= 0) || !m_SelectedPage.Validate(Direction.Backward))
            {
                return;
            }

            MoveTo(m_Pages[index - 1]);
        }

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialization by the designer.</summary>
        public void EndInit()
        {
        }

        /// <summary>Enables the buttons the page shown allows.</summary>
        internal void UpdateButtons()
        {
            var index = m_Pages.IndexOf(m_SelectedPage);
            var last = index == m_Pages.Count - 1;
            m_Back.Enabled = (index > 0) && (m_SelectedPage != null) && m_SelectedPage.AllowBack;
            m_Next.Visible = !last;
            m_Next.Enabled = (m_SelectedPage != null) && m_SelectedPage.AllowNext;
            m_Finish.Visible = last;
            m_Cancel.Enabled = (m_SelectedPage == null) || m_SelectedPage.AllowCancel;
        }

        /// <summary>Puts a page on the wizard, showing the first one.</summary>
        internal void OnPageAdded(BaseWizardPage page)
        {
            if (page.Parent != this)
            {
                Controls.Add(page);
            }

            page.Dock = DockStyle.Fill;
            page.Visible = false;
            // The button bar docks first so that the pages fill the space above it.
            m_Buttons.SendToBack();
            if (m_SelectedPage == null)
            {
                m_SelectedPage = page;
                page.Visible = true;
                page.BringToFront();
            }

            UpdateButtons();
        }

        private void MoveTo(BaseWizardPage page)
        {
            if ((page == null) || (page == m_SelectedPage))
            {
                return;
            }

            var previous = m_SelectedPage;
            var changing = new WizardPageChangingEventArgs(page);
            SelectedPageChanging?.Invoke(this, changing);
            if (changing.Cancel || (changing.Page == null))
            {
                return;
            }

            if (previous != null)
            {
                previous.Visible = false;
            }

            m_SelectedPage = changing.Page;
            m_SelectedPage.Visible = true;
            m_SelectedPage.BringToFront();
            UpdateButtons();
            SelectedPageChanged?.Invoke(this, new WizardPageChangedEventArgs(m_SelectedPage));
        }

        private void Finish()
        {
            CloseForm(DialogResult.OK);
        }

        private void Cancel()
        {
            CloseForm(DialogResult.Cancel);
        }

        private void CloseForm(DialogResult result)
        {
            var form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }
    }
}
