#pragma warning disable 1591

namespace Garvatec.Data
{
    /// <summary>
    /// Act on results from an async session query.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void GetSessionsCompletedEventHandler(object sender, GetSessionsCompletedEventArgs e);
}
