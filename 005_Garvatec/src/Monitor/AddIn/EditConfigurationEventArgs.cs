#pragma warning disable 1591 //documentation warnings are going to be ignored for now. The API is unstable and undocumented.

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Handler for any user-initiated action to interactively edit a configuration setting or list of the same
    /// </summary>
    public delegate void EditConfigurationEventHandler(object sender, EditConfigurationEventArgs e);
}
