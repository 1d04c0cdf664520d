using System.ComponentModel;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// Interface for a client container interested in monitoring session repository events
	/// </summary>
	public interface IRepositoryContainer : IUIContainer, ISynchronizeInvoke {

		/// <summary>
		/// The commands available in the current context
		/// </summary>
		RepositoryUiCommands AvailableCommands { get; set; }
	}
}
