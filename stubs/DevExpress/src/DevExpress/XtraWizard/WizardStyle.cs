// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraWizard
{
    /// <summary>The look of a wizard.</summary>
    public enum WizardStyle
    {
        /// <summary>Wizard 97.</summary>
        Wizard97,
        /// <summary>Aero.</summary>
        WizardAero
    }
}
