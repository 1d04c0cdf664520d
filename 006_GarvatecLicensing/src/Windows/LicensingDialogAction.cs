namespace Garvatec.Licensing.Windows
{
    /// <summary>
    /// The action the user wants as indicated in the licensing dialog
    /// </summary>
    internal enum LicensingDialogAction
    {
        /// <summary>
        /// Let the control figure it out
        /// </summary>
        AutoSelect,

        /// <summary>
        /// The user chose "Enter Key"
        /// </summary>
        EnterKey,

        /// <summary>
        /// The user chose "Activate Now"
        /// </summary>
        ActivateKey
    }
}
