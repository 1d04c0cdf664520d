// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraWizard
{
    /// <summary>The pages of a wizard in order.</summary>
    public class WizardPageCollection : Collection<BaseWizardPage>
    {
        private readonly WizardControl m_Owner;

        /// <summary>Creates the page list of a wizard.</summary>
        internal WizardPageCollection(WizardControl owner)
        {
            m_Owner = owner;
        }

        /// <summary>Adds several pages.</summary>
        public void AddRange(BaseWizardPage[] pages)
        {
            foreach (var page in pages)
            {
                Add(page);
            }
        }

        /// <summary>Puts the added page on the wizard.</summary>
        protected override void InsertItem(int index, BaseWizardPage item)
        {
            base.InsertItem(index, item);
            m_Owner.OnPageAdded(item);
        }
    }
}
