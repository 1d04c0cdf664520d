namespace Garvatec.Monitor
{
    /// <summary>
    /// Event handler for session analysis events
    /// </summary>
    public delegate void SessionAnalysisEventHandler(object sender, SessionAnalysisEventArgs e);
}
