namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// The license summary as the licensing dialog's own pages name it.
    /// </summary>
    internal class LicenseSummary : Windows.LicenseSummary
    {
    }
}
