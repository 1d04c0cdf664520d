namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// A filter on a true/false value which may also be left off
	/// </summary>
	public enum OptionalFilter : int {
		/// <summary>
		/// Do not filter on the value
		/// </summary>
		DoNotFilter = 0,

		/// <summary>
		/// Only include items where the value is true
		/// </summary>
		True = 1,

		/// <summary>
		/// Only include items where the value is false
		/// </summary>
		False = -1,

		/// <summary>
		/// Same as <see cref="DoNotFilter"/>.
		/// </summary>
		Any = DoNotFilter,
	}
}
