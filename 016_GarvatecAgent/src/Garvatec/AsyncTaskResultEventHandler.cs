namespace Garvatec
{
    /// <summary>
    /// Handles the end of an asynchronous task.
    /// </summary>
    public delegate void AsyncTaskResultEventHandler(object sender, AsyncTaskResultEventArgs e);
}
