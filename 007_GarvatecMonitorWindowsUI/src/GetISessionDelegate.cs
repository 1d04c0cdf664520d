using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// A delegate used to retrieve a session
	/// </summary>
	public delegate ISession GetISessionDelegate();
}
