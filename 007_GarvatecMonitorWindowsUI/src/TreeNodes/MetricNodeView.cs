using Garvatec.Analyst;
using Garvatec.Monitor.Windows.UI.Properties;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes {
	/// <summary>
	/// Defines the different relational properties of the instance in the UIMetricTreeNode.
	/// </summary>
	/// <remarks>IMPORTANT: Don't change the order of these values without also changing where they are used!</remarks>
	public enum MetricNodeView : int {
		/// <summary>
		/// Instance name by itself
		/// </summary>
		InstanceName = 0,

		/// <summary>
		/// Instance name by counter when in a default instance, otherwise a combination of instance and counter
		/// </summary>
		CounterInstanceName = 1,

		/// <summary>
		/// If a counter, name by itself but if not in a default instance, as a combination of counter and instance
		/// </summary>
		CounterName = 2,
	}
}
