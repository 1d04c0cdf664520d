namespace Garvatec.Data
{
    /// <summary>
    /// Event handler for repository analysis progress events
    /// </summary>
    public delegate void RepositoryAnalysisProgressEventHandler(object sender, RepositoryAnalysisProgressEventArgs e);
}
