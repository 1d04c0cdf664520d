using System.Globalization;
using System.Windows.Forms;

using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;

#pragma warning disable 1634, 1691

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Allows for provider-agnostic operations against the repository file list.
    /// </summary>
    public class RepositoryFileOperations : IRepositoryFileOperations
    {
        private const string LogCategory = "Loupe.User Interface.Repository Viewer";

        private readonly IPersistentRepository m_Repository;
        private readonly UIPackagesTreeNode m_PackagesNode;
        private readonly RepositoryFolder m_Folder;

        /// <summary>
        /// Creates an instance of this object
        /// </summary>
        public RepositoryFileOperations(IPersistentRepository repository, UIPackagesTreeNode packagesNode, RepositoryFolder folder)
        {
            m_Repository = repository;
            m_PackagesNode = packagesNode;
            m_Folder = folder;
        }

        #region IRepositoryFileOperations members

        /// <summary>
        /// Displays the UI for importing files.
        /// </summary>
        public void ImportFiles()
        {
            //imports new files into the repository
            //the choices are a file or a folder containing files. The file can be a regular file
            //or it can be an archive (which may contain more than one message file)
            var dialog = new OpenFileDialog();
            // The filter lists package files first, so package files are the default selection and
            // DefaultExt matches it.
            dialog.Filter = "Package File(*.glp)|*.glp|Log File (*.glf)|*.glf|All Files (*.*)|*.*";
            dialog.DefaultExt = "glp";
            dialog.Multiselect = true;

            DialogResult result = dialog.ShowDialog();

            // Any result other than OK, such as Cancel, is logged at information level and no
            // import is started.
            if (result == DialogResult.OK)
            {
                //Async goodness
                ActionFilesImport(dialog.FileNames);
            }
            else
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Import operation not performed",
                    "Cancelled because user clicked {0}", result.ToString());
            }
        }

        /// <summary>
        /// Displays the UI for importing a folder of files.
        /// </summary>
        public void ImportFolder()
        {
            //imports new files into the repository
            //the choices are a file or a folder containing files. The file can be a regular file
            //or it can be an archive (which may contain more than one message file)
            var dialog = new FolderBrowserDialog();
            dialog.ShowNewFolderButton = false;
            dialog.Description = "Select the folder to import, along with all of its subfolders.";

            DialogResult result = dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                //Async goodness
                ActionFolderImport(dialog.SelectedPath);
            }
            else
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Import operation not performed",
                    "Cancelled because user clicked {0}", result.ToString());
            }
        }

        /// <summary>
        /// Implements file import without any UI dependency.
        /// </summary>
        public void ImportFiles(string[] fileNames)
        {
            //Async goodness
            ActionFilesImport(fileNames);
        }

        /// <summary>
        /// Implements folder import without any UI dependency.
        /// </summary>
        /// <param name="folderName"></param>
        public void ImportFolder(string folderName)
        {
            //Async goodness
            ActionFolderImport(folderName);
        }

        #endregion

        #region private utility methods

        private void ActionFilesImport(string[] fileNames)
        {
            // The command metric wraps the whole dialog so its timing covers the import and ends
            // when the progress dialog is disposed.
            using (var metric = new CommandMetric("ActionFileImport", "Importing a file into the current node.", "Completed importing file"))
            {
                using (var dialog = new UIProgressDialog())
                {
                    //Async goodness
                    dialog.Execute(AsyncFilesImport, new AsyncTaskArguments("Importing sessions into repository", fileNames));
                }
            }
        }

        private void ActionFolderImport(string folderName)
        {
            using (var metric = new CommandMetric("ActionFolderImport", "Importing a folder into the current node.", "Completed importing folder"))
            {
                using (var dialog = new UIProgressDialog())
                {
                    //Async goodness
                    dialog.Execute(AsyncFolderImport, new AsyncTaskArguments("Importing sessions into repository", folderName));
                }
            }
        }

        #endregion

        #region private async methods

        private void AsyncFilesImport(object state)
        {
            // The cast requires the state to be the AsyncTaskArguments built in ActionFilesImport,
            // with a string array as its State.
            var taskArguments = (AsyncTaskArguments)state;

            var fileNames = (string[])taskArguments.State;

            // The previous setting is saved and put back in the finally, so an exception or nested
            // import does not leave auto display switched off.
            bool oldSuppressAutoDisplay = m_PackagesNode.SuppressAutoDisplay;
            try
            {
                m_PackagesNode.SuppressAutoDisplay = true; //turn off UI handling while we're doing bulk changes, hopefully we'll get back events that matter later

                //IMPORT THE SELECTED FILES

                int total = fileNames.Length;

                using (ProgressMonitor monitor = taskArguments.ProgressMonitors.NewMonitor(this, "Importing Files", total))
                {
                    int i = 1;

                    foreach (var fileName in fileNames)
                    {
                        // A cancel in the progress dialog ends the import after the file in hand.
                        if (taskArguments.ProgressMonitors.IsCanceled)
                            break;

                        // The counter is 1-based so the message reads "Importing file 1 of 3" for
                        // the first of three files, and it doubles as the progress value up to the
                        // total.
                        monitor.Update(string.Format(CultureInfo.CurrentCulture, "Importing file {0} of {1}", i, fileNames.Length), i);

                        try
                        {
                            // Without a target folder the file is merged into the repository
                            // itself; otherwise it lands in the chosen folder.
                            if (m_Folder == null)
                            {
                                m_Repository.MergeFile(taskArguments.ProgressMonitors, fileName);
                            }
                            else
                            {
                                m_Repository.MergeFile(taskArguments.ProgressMonitors, fileName, m_Folder);
                            }
                        }
                        catch (System.Exception e) //any exception on import is handled and kept as a non-fatal error.
                        {
                            // Each file has its own try, so one failed file is logged and the loop
                            // continues with the rest.
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.WaitForCommit, e, LogCategory, "Exception importing file",
                                      "File name: {0}", fileName);
                        }

                        // The counter advances whether or not the import succeeded, so progress
                        // still reaches the total when files fail.
                        i++;
                    }
                }
            }
            finally
            {
                m_PackagesNode.SuppressAutoDisplay = oldSuppressAutoDisplay; //back to normal UI handling
            }
        }

        private void AsyncFolderImport(object state)
        {
            var taskArguments = (AsyncTaskArguments) state;

            // The state must be the single folder path passed by ActionFolderImport.
            var folderName = (string)taskArguments.State;

            bool oldSuppressAutoDisplay = m_PackagesNode.SuppressAutoDisplay;
            try
            {
                m_PackagesNode.SuppressAutoDisplay = true; //turn off UI handling while we're doing bulk changes, hopefully we'll get back events that matter later

                //IMPORT THE SELECTED FOLDER AND ALL SUB-FOLDERS


                using (ProgressMonitor monitor = taskArguments.ProgressMonitors.NewMonitor(this, "Importing Folder", 1))
                {
                    // The whole folder is one merge call, so any exception ends the folder import;
                    // it is logged rather than rethrown.
                    try
                    {
                        if (m_Folder == null)
                        {
                            m_Repository.MergeFolder(taskArguments.ProgressMonitors, folderName);
                        }
                        else
                        {
                            m_Repository.MergeFolder(taskArguments.ProgressMonitors, folderName, m_Folder);
                        }
                    }
                    catch (System.Exception e) //any exception on import is handled and kept as a non-fatal error.
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.WaitForCommit, e, LogCategory, "Exception importing folder",
                                  "Folder name: {0}", folderName);
                    }
                }
            }
            finally
            {
                m_PackagesNode.SuppressAutoDisplay = oldSuppressAutoDisplay; //back to normal UI handling
            }
        }

        #endregion
    }
}
