namespace Garvatec.Server.Client
{
    /// <summary>
    /// Handles the retrieval of new sessions from a Hub.
    /// </summary>
    public delegate void NewSessionsEventHandler(object sender, NewSessionsEventArgs e);
}
