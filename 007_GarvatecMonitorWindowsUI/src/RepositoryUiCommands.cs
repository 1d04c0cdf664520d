namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Which repository and package commands are available for the selected item of the repository tree.
    /// </summary>
    /// <remarks>Every command starts out unavailable; the tree and its nodes enable what applies.</remarks>
    public class RepositoryUiCommands
    {
        /// <summary>
        /// True when a new package can be made.
        /// </summary>
        public bool NewPackageEnabled { get; set; }

        /// <summary>
        /// True when a package can be opened.
        /// </summary>
        public bool OpenPackageEnabled { get; set; }

        /// <summary>
        /// True when the selected package can be saved.
        /// </summary>
        public bool SavePackageEnabled { get; set; }

        /// <summary>
        /// True when the selected package can be saved under another name.
        /// </summary>
        public bool SavePackageAsEnabled { get; set; }

        /// <summary>
        /// True when the selected package can be closed.
        /// </summary>
        public bool ClosePackageEnabled { get; set; }

        /// <summary>
        /// True when every open package can be saved.
        /// </summary>
        public bool SaveAllPackagesEnabled { get; set; }

        /// <summary>
        /// True when every open package can be closed.
        /// </summary>
        public bool CloseAllPackagesEnabled { get; set; }

        /// <summary>
        /// True when session files can be imported into the selected repository.
        /// </summary>
        public bool ImportFilesEnabled { get; set; }

        /// <summary>
        /// True when a folder of session files can be imported into the selected repository.
        /// </summary>
        public bool ImportFolderEnabled { get; set; }
    }
}
