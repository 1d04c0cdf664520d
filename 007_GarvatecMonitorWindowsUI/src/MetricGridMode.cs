namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// Metric Grid Modes available
	/// </summary>
	public enum MetricGridMode : int {
		/// <summary>
		/// Metric Grid displays additional details about each metric with a summary bar
		/// </summary>
		Details = 0,

		/// <summary>
		/// Metric Grid displays only a sparkline graph showing all samples in the visible time frame
		/// </summary>
		Trends = 1
	}
}
