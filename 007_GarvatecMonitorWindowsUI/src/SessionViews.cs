namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// The detail views available for a session
	/// </summary>
	public enum SessionDetailsView : int {
		/// <summary>
		/// None is 0, the default value of an unset field of this type.
		/// </summary>
		None = 0,
		Details = 1,
		AnalysisByClass = 2,
		AnalysisByCategory = 3,
		LiveView = 4,
	}

	/// <summary>
	/// The groupings available for the sessions grid
	/// </summary>
	public enum SessionsGridView : int {
		/// <summary>
		/// None, value 0, applies no grouping and is the default for an unset field.
		/// </summary>
		None = 0,
		ByApplication = 1,
		ByComputer = 2,
		ByAddedDate = 3,
		ByEndDate = 4,
		ByStartDate = 5,
		ByUser = 6,
		ByEnvironment = 7,
		ByPromotionLevel = 8,
	}
}
