/*
 * Lets a repository tree node update the set of available commands.
 */
namespace Garvatec.Monitor.Windows.UI.TreeNodes {
	internal interface IUIRepositoryTreeNode {
		void UpdateAvailableCommands( RepositoryUiCommands availableCommands );
	}
}
