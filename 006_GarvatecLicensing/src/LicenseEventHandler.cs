/*
 * Delegate type for events that hand handlers a LicensingEventArgs.
 */
namespace Garvatec.Licensing
{
    public delegate void LicenseEventHandler(object sender, LicensingEventArgs e);
}
