namespace Garvatec.Monitor.Windows.UI.Internal {
	/// <summary>
	/// A summary type for a Value Summarization Expression
	/// </summary>
	public enum ValueSummary {
		/// <summary>
		/// Computes the count of the specified values
		/// </summary>
		Count = 4,

		/// <summary>
		/// Computes the average of the specified values
		/// </summary>
		Average = 0,

		/// <summary>
		/// Computes the sum of the specified values
		/// </summary>
		Sum = 1,

		/// <summary>
		/// Computes the minimum of the specified values
		/// </summary>
		Min = 100,

		/// <summary>
		/// Computes the maximum of the specified values
		/// </summary>
		Max = 101,

		/// <summary>
		/// Computes the percentile of the specified values
		/// </summary>
		Percentile = 102,
	}

	/// <summary>
	/// A summary type for a Chart Summarization Expression
	/// </summary>
	public enum ChartSummary {
		/// <summary>
		/// Computes the count of the specified values
		/// </summary>
		Count = (int)ValueSummary.Count,

		/// <summary>
		/// Computes the average of the specified values
		/// </summary>
		Average = (int)ValueSummary.Average,

		/// <summary>
		/// Computes the sum of the specified values
		/// </summary>
		Sum = (int)ValueSummary.Sum,

		/// <summary>
		/// Computes the minimum of the specified values
		/// </summary>
		Min = (int)ValueSummary.Min,

		/// <summary>
		/// Computes the maximum of the specified values
		/// </summary>
		Max = (int)ValueSummary.Max,

		/// <summary>
		/// Computes the percentile of the specified values
		/// </summary>
		Percentile = (int)ValueSummary.Percentile,
	}

	/// <summary>
	/// A mode for defining an Argument Group
	/// </summary>
	internal enum ArgumentGroupMode {
		/// <summary>
		/// Computes no groups for the specified values
		/// </summary>
		None = 0,

		/// <summary>
		/// Computes a fixed count of groups for the specified values
		/// </summary>
		FixedCount = 1,

		/// <summary>
		/// Computes groups of a fixed interval for the specified values
		/// </summary>
		FixedInterval = 2,

		/// <summary>
		/// Same as <see cref="None"/>: no range groups are computed, so each distinct value is a group of its own
		/// </summary>
		Distinct = None,
	}

	/// <summary>
	/// A mode for defining a constant line in a chart
	/// </summary>
	public enum ConstantLineMode {
		/// <summary>
		/// Computes a constant level for the specified values
		/// </summary>
		Constant = 0,

		/// <summary>
		/// Computes a percentile line for the specified values
		/// </summary>
		Percentile = 1,

		/// <summary>
		/// Same as <see cref="Constant"/>: the line is drawn at the value given
		/// </summary>
		ActualValue = Constant,
	}
}
