namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// The two view modes supported by the metrics tree view
	/// </summary>
	public enum MetricsTreeView {
		/// <summary>
		/// Shows metrics with the counter name as the root node
		/// </summary>
		ViewByCounter = 0,

		/// <summary>
		/// Shows metrics with the first dimension as the root node
		/// </summary>
		ViewByInstance = 1,
	}
}
