#pragma warning disable 1591 //documentation warnings are going to be ignored for now. The API is unstable and undocumented.

/// <summary>
/// Act on results from an async session details query.
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
public delegate void GetSessionsDetailsCompletedEventHandler(object sender, Garvatec.Data.GetSessionsDetailsCompletedEventArgs e);
