// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
