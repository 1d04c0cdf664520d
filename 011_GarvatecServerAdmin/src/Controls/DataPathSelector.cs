/*
 * Lets an administrator pick the folder where the server keeps its data, by typing it or through a
 * folder browser, and shows the free space on that folder's drive. Both the text box's change
 * event and the browse button lead into SetDisplayPath, which stores the path, counts any
 * non-empty path as valid, updates the labels and raises DataPathChanged. The stricter checks live
 * in ValidatePath, which is reached only when a host calls ValidateDataPath. There each check runs
 * only while the earlier ones have passed, and most failing checks show a warning box with their
 * reason, so the user sees at most one message per call.
 */
namespace Garvatec.Server.Admin.Controls
{
    using System;
    using System.Text;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    using Garvatec.Data;
    using Garvatec.Monitor;
    using Garvatec.Analyst.Data;
    using Garvatec.Windows.UI;

    public class DataPathSelector : XtraUserControl
    {
        /// <summary>
        /// Raised only when the stored path really changes, after the text box and free-space label
        /// have been updated.
        /// </summary>
        public event EventHandler DataPathChanged;
        
        /// <summary>
        /// Stays null until a path is set; cleared text makes it null or empty again.
        /// </summary>
        private string m_DataPath;
        /// <summary>
        /// Reflects only whether the stored path is non-empty; the results of ValidateDataPath are
        /// never written here.
        /// </summary>
        private bool m_DataPathIsValid = false;

        /// <summary>
        /// Create a new DataPathSelector object for interactive selection of the server data path.
        /// </summary>
        public DataPathSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get the Data Path value that this Data Path Selector currently holds.  
        /// </summary>
        /// <remarks>This will return null if one hasn't been set yet.</remarks>
        public string DataPath
        {
            get { return m_DataPath; }
            // Routing through SetDisplayPath keeps the text box, the free-space label, the
            // validity flag and the change event in step with the stored value.
            set { SetDisplayPath(value); }
        }

        /// <summary>
        /// Get whether or not the data path value currently held is valid or not.
        /// </summary>
        public bool DataPathIsValid
        {
            get { return m_DataPathIsValid; }
        }

        /// <summary>
        /// Runs the full set of checks on the stored path and may show a message box.
        /// DataPathIsValid is left as it was, so callers must use this return value.
        /// </summary>
        public bool ValidateDataPath()
        {
            return ValidatePath(m_DataPath);
        }

        #region Event Handlers and related overrides

        protected virtual void OnDataPathChanged()
        {
            // Copying the delegate first means a handler that unsubscribes between the null test
            // and the call cannot turn the call into a null invocation.
            EventHandler temp = DataPathChanged;
            if (temp != null)
                temp(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Bring up the standard directory browse dialog to select a new data path, update our state to match the results.
        /// </summary>
        private void ActionDirectoryBrowse()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Select a path to store server data.";
                dialog.RootFolder = Environment.SpecialFolder.MyComputer;
                if (!string.IsNullOrEmpty(m_DataPath))
                {
                    // Opens the browser on the current path when there is one, so the user starts
                    // from the existing choice.
                    dialog.SelectedPath = m_DataPath;
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // A cancelled dialog leaves the stored path, labels and event untouched.
                    SetDisplayPath(dialog.SelectedPath);
                }
            }
        }

        /// <summary>
        /// Updates the controls to reflect the new or current data path.
        /// </summary>
        private void SetDisplayPath(string dataPath)
        {
            //if they're the same we can just ignore it - it happens when validation fails and we roll back.
            if (m_DataPath != dataPath)
            {
                // The field is set before the text box is written, so the change event that the
                // text box raises with the same value finds it equal and does nothing.
                m_DataPath = dataPath;
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server Admin.Data Path Select", 
                          "Displaying current user selected data path", "New path: '{0}'", m_DataPath);

                if (string.IsNullOrEmpty(m_DataPath))
                {
                    // An empty or null path blanks both the path box and the space label and is
                    // marked invalid.
                    txtDataPath.Text = null;
                    lblAvailableSpace.Text = null;
                    m_DataPathIsValid = false;
                }
                else
                {
                    txtDataPath.Text = m_DataPath;

                    //display the available space
                    try
                    {
                        // The root of the path is the drive whose space is shown; for example
                        // "D:\ServerData" gives "D:\".
                        var rootName = System.IO.Path.GetPathRoot(m_DataPath);
                        var drive = new System.IO.DriveInfo(rootName);
                        // Integer division by 1,073,741,824 truncates. For example, 53,687,091,200
                        // bytes free shows as 50 GB, and less than 1 GB shows as 0 GB.
                        var diskFreeSpace = drive.TotalFreeSpace / (1024*1024*1024);
                        lblAvailableSpace.Text = string.Format("{0:N0} GB Free", diskFreeSpace);
                    }
                    catch (Exception ex)
                    {
                        // If the drive can't be read, only the space label is blanked. The path
                        // still counts as valid, because this is display only.
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server Admin.Data Path Select", 
                                  "Unable to calculate disk space for path", "Exception: {0}", ex.Message);
                        lblAvailableSpace.Text = string.Empty;
                    }

                    m_DataPathIsValid = true;
                }

                OnDataPathChanged();
            }
        }

        private void DisplayFolderNotValidMessage(string reason)
        {
            // The reason completes the sentence after "because", so callers pass a lowercase
            // clause with no closing period.
            string message = string.Format("The selected path can't be used for a repository because {0}.\r\n" +
                                           "\r\n" +
                                           "Please select a folder on a local drive that can be accessed by multiple users.", 
                reason);

            //show a message box
            XtraMessageBox.Show(message, "Unable to Use Path", 
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private bool ValidatePath(string candidatePath)
        {
            // Each later check runs only while this flag is still true, so the first failure ends
            // validation with a single message.
            bool isValid = true;

            if (string.IsNullOrEmpty(candidatePath))
            {
                isValid = false; //no data path, no good.
            }

            //check for a local file system - the UNC path of an administrative share would start the same as the local
            //path if given a local path so we have to check that first
            if (isValid)
            {
                bool found = false;
                try
                {
                    var rootName = System.IO.Path.GetPathRoot(m_DataPath);
                    var drive = new System.IO.DriveInfo(rootName);
                    // Only fixed drives pass; network, removable, optical and RAM drives are all
                    // rejected.
                    if (drive.DriveType == System.IO.DriveType.Fixed)
                        found = true;
                }
                catch (Exception ex)
                {
                     // Any exception here leaves found false, so the path is reported invalid with
                     // the local-disk message.
                     Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Server Admin.Data Path Select",
                               "Unable to find local drive for path, will report as invalid", 
                               "Candidate Path: {0}\r\nException: {1}", candidatePath, ex.Message);
                }

                if (!found)
                {
                    isValid = false;
                    DisplayFolderNotValidMessage("it doesn't appear to be on a local permanent disk");
                }
            }

            if (isValid)
            {
                // The folders are tested in a set order: program files, system files, roaming and
                // local application data, documents, then desktop.
                isValid = NotInSpecialFolder(candidatePath, Environment.SpecialFolder.ProgramFiles,
                                             "the Program Files area is protected by User Access Control (UAC)");
            }

            if (isValid)
            {
                isValid = NotInSpecialFolder(candidatePath, Environment.SpecialFolder.System,
                                             "the operating system files area is protected by User Access Control (UAC)");
            }

            if (isValid)
            {
                isValid = NotInSpecialFolder(candidatePath, Environment.SpecialFolder.ApplicationData,
                                             "your personal files area is not accesssible to the server processes");
            }

            if (isValid)
            {
                isValid = NotInSpecialFolder(candidatePath, Environment.SpecialFolder.LocalApplicationData,
                                             "your personal files area is not accesssible to the server processes");
            }

            if (isValid)
            {
                isValid = NotInSpecialFolder(candidatePath, Environment.SpecialFolder.Personal,
                                             "your personal files area is not accesssible to the server processes");
            }

            if (isValid)
            {
                isValid = NotInSpecialFolder(candidatePath, Environment.SpecialFolder.DesktopDirectory,
                                             "your desktop is not accesssible to the server processes");
            }

            //now all of the checks against existing, active repositories
            if (isValid)
            {
                try
                {
                    // If the repository location can't be found, the catch only logs it and leaves
                    // isValid true, so this test is skipped rather than failed.
                    var localRepositoryPath = PathManager.FindBestPath(PathType.Hub);
                    isValid = NotInFolder(candidatePath, localRepositoryPath, 
                                          "the local collection repository is stored in that location");
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Server Admin.Data Path Select",
                              "Unable to find best path for local repository, will skip test",
                              "Candidate Path: {0}\r\nException: {1}", candidatePath, ex.Message);
                }

                if (isValid)
                {
                    try
                    {
                        // Same pattern as the previous test: a lookup failure skips the check
                        // instead of rejecting the path.
                        var localData = PathManager.FindBestPath(PathType.LocalData);
                        isValid = NotInFolder(candidatePath, localData, 
                                              "your local Loupe repository is stored in that location");
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Server Admin.Data Path Select",
                                  "Unable to find best path for local repository, will skip test",
                                  "Candidate Path: {0}\r\nException: {1}", candidatePath, ex.Message);
                    }
                }
            }

            //and finally we ask the PathManager if the selected path would be usable
            if (isValid && !PathManager.PathIsUsable(candidatePath))
            {
                // This last check is left to the path manager, and it runs only after every local
                // rule has passed.
                isValid = false;
                DisplayFolderNotValidMessage("it can't be created and made accessible to the Loupe Server, typically because of UAC or " +
                                             "insufficient permissions");
            }

            return isValid;
        }

        /// <summary>
        /// The special folder is resolved for the current user at call time, and the test is handed
        /// to NotInFolder with the caller's reason.
        /// </summary>
        private bool NotInSpecialFolder(string candidatePath, Environment.SpecialFolder folder, string reason)
        {
            var excludedPath = Environment.GetFolderPath(folder);
            var isValid = NotInFolder(candidatePath, excludedPath, reason);
            return isValid;
        }

        /// <summary>
        /// The match is an ordinal, case-insensitive prefix test on the raw strings. A null or
        /// empty candidate always passes, and so does any candidate when the platform has no such
        /// folder (an empty excluded folder).
        /// </summary>
        private bool NotInFolder(string candidatePath, string excludedFolder, string reason)
        {
            bool isValid = true;

            // Because this is a plain text prefix, "C:\Program Files (x86)\Data" is also rejected
            // under "C:\Program Files". The path is not normalized first, so a path written in
            // another form, such as one with forward slashes, is compared as typed.
            if (!string.IsNullOrEmpty(candidatePath) && !string.IsNullOrEmpty(excludedFolder) &&
                candidatePath.StartsWith(excludedFolder, StringComparison.OrdinalIgnoreCase))
            {
                isValid = false;
                Log.Write(LogMessageSeverity.Information, "Loupe.Server Admin.Data Path Select", 
                          "Notifying user of invalid path selection because " + reason, 
                          "Candidate Path: '{0}'\r\nExcluded Folder: '{1}'", candidatePath, excludedFolder);
                DisplayFolderNotValidMessage(reason);
            }

            return isValid;
        }

        /// <summary>
        /// The browse button only opens the folder dialog; all state changes happen through
        /// SetDisplayPath.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            ActionDirectoryBrowse();
        }

        /// <summary>
        /// Wired to the text box's EditValueChanged, so every keystroke updates the stored path,
        /// the space label and the event.
        /// </summary>
        private void txtDataPath_TextChanged(object sender, EventArgs e)
        {
            SetDisplayPath(txtDataPath.Text);
        }

        #region Component Designer generated code

        /// <summary>
        /// Holds designer components so that Dispose can release them with the control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label lblAvailableSpace;
        private SimpleButton btnBrowse;
        private Label label1;
        private TextEdit txtDataPath;
        private Label lblInstructions;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataPathSelector));
            lblAvailableSpace = new Label();
            btnBrowse = new SimpleButton();
            label1 = new Label();
            txtDataPath = new TextEdit();
            lblInstructions = new Label();
            ((System.ComponentModel.ISupportInitialize)(txtDataPath.Properties)).BeginInit();
            SuspendLayout();
            // 
            // lblAvailableSpace
            // 
            lblAvailableSpace.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblAvailableSpace.AutoSize = true;
            lblAvailableSpace.Location = new System.Drawing.Point(401, 59);
            lblAvailableSpace.Name = "lblAvailableSpace";
            lblAvailableSpace.Size = new System.Drawing.Size(76, 13);
            lblAvailableSpace.TabIndex = 24;
            lblAvailableSpace.Text = "x,xxx GB Free";
            // 
            // btnBrowse
            // 
            btnBrowse.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnBrowse.Location = new System.Drawing.Point(343, 54);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(29, 23);
            btnBrowse.TabIndex = 23;
            btnBrowse.Text = "...";
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(2, 59);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(33, 13);
            label1.TabIndex = 22;
            label1.Text = "Path:";
            // 
            // txtDataPath
            // 
            txtDataPath.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtDataPath.Location = new System.Drawing.Point(40, 56);
            txtDataPath.Name = "txtDataPath";
            txtDataPath.Size = new System.Drawing.Size(297, 20);
            txtDataPath.TabIndex = 21;
            txtDataPath.EditValueChanged += new EventHandler(txtDataPath_TextChanged);
            // 
            // lblInstructions
            // 
            lblInstructions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblInstructions.Location = new System.Drawing.Point(0, 0);
            lblInstructions.Name = "lblInstructions";
            lblInstructions.Size = new System.Drawing.Size(477, 51);
            lblInstructions.TabIndex = 20;
            lblInstructions.Text = resources.GetString("lblInstructions.Text");
            lblInstructions.UseMnemonic = false;
            // 
            // DataPathSelector
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblAvailableSpace);
            Controls.Add(btnBrowse);
            Controls.Add(label1);
            Controls.Add(txtDataPath);
            Controls.Add(lblInstructions);
            Name = "DataPathSelector";
            Size = new System.Drawing.Size(480, 80);
            ((System.ComponentModel.ISupportInitialize)(txtDataPath.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
   }
}
