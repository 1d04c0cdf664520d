namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// The summary views available
	/// </summary>
	public enum SummaryViewMode : int {
		/// <summary>
		/// Message severities grouped by application
		/// </summary>
		SeverityByApplication = 0,

		/// <summary>
		/// Sessions grouped by application
		/// </summary>
		SessionsByApplication = 1,

		/// <summary>
		/// Sessions grouped by duration
		/// </summary>
		SessionsByDuration = 2,

		/// <summary>
		/// Sessions grouped by timeframe
		/// </summary>
		SessionsByTimeframe = 3,

		/// <summary>
		/// Sessions grouped by operating system
		/// </summary>
		SessionsByOS = 4,

		/// <summary>
		/// Top errors grouped by class
		/// </summary>
		TopErrorsByClass = 5,

		/// <summary>
		/// Top errors grouped by category
		/// </summary>
		TopErrorsByCategory = 6,

		/// <summary>
		/// A view provided by an add in
		/// </summary>
		AddInView = 7,
	}
}
