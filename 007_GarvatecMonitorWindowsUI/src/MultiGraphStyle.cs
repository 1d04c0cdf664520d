namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// The layout styles available for displaying multiple graphs
	/// </summary>
	public enum MultiGraphStyle : int {
		/// <summary>
		/// Graphs are shown as vertical tiles
		/// </summary>
		VerticalTiles = 0,

		/// <summary>
		/// Graphs are shown as horizontal tiles
		/// </summary>
		HorizontalTiles = 1,

		/// <summary>
		/// Graphs are shown in a single chart with multiple axes
		/// </summary>
		MultipleAxis = 2,
	}
}
