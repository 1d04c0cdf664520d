namespace Garvatec.Monitor.Windows.UI {
	/// <summary>
	/// File and folder imports, each either taking an explicit path or prompting the user for one.
	/// </summary>
	internal interface IRepositoryFileOperations {

		/// <summary>
		/// Invokes file extension-based session import operations on the specified files
		/// </summary>
		/// <param name="fileNames">An array of file names</param>
		void ImportFiles( string[] fileNames );

		/// <summary>
		/// Prompts the user to select a file name as a source for file extension-based session 
		/// import operations
		/// </summary>
		void ImportFiles();

		/// <summary>
		/// Invokes session directory import operations on the specified folder
		/// </summary>
		/// <param name="folderName">Folder name</param>
		void ImportFolder( string folderName );

		/// <summary>
		/// Prompts the user to select a folder as a source for directory-based 
		/// session import operations
		/// </summary>
		void ImportFolder();
	}
}
