/*
 * Declares the handler signature that UpgradeEnd uses to report how a database upgrade ended,
 * whether it succeeded or failed.
 */
#pragma warning disable 1634
#pragma warning disable 1591 //documentation warnings are going to be ignored for now. The API is unstable and undocumented.

namespace Garvatec.Data
{
    public delegate void DatabaseUpgradeEventHandler(object sender, DatabaseUpgradeEventArgs e);
}
