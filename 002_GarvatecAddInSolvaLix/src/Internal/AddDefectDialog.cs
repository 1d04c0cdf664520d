/*
 * Shows a modal form that turns a selected log message, together with the messages around it, into
 * a new issue or an update to an existing issue in the issue tracker. AddDefect treats the last
 * message as the primary one and computes its fingerprint. It binds the messages to the grid and
 * queues AsyncInitializeData, which loads the config cache, looks for an issue with the same
 * fingerprint and marshals to ThreadSafeDisplayIssue. Picking a project queues
 * AsyncDisplayProject, which fills the per-project lists and marshals to ThreadSafeDisplayProject.
 * Closing with OK makes OnClosing run AsyncSubmit, which creates or updates the issue, while
 * m_Lock guards the state shared between the UI thread and the workers.
 */
namespace Garvatec.AddIn.SolvaLix.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    using Garvatec.Analyst.AddIn;
    using Garvatec.Analyst.Data;
    using Garvatec.Windows.UI;

    using Solvalix.Gemini.Commons.Dto;
    using Solvalix.Gemini.Commons.Entity;

    using DevExpress.XtraEditors;

    using Janus.Windows.GridEX;

    /// <summary>
    /// Dialog used to create new defects
    /// </summary>
    internal class AddDefectDialog : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Category string passed with every log entry this dialog writes, so all of its messages
        /// can be filtered together.
        /// </summary>
        private const string LogCategory = "AddIn.Gemini.Add Defect Dialog";

        /// <summary>
        /// Fingerprint of the primary message, set in AddDefect before any worker starts. It is
        /// used to search for an existing issue and is stored as a custom field on new issues.
        /// </summary>
        private string m_Fingerprint;
        private AddInController m_Controller;
        private IList<ILogMessage> m_LogMessages;
        private ILogMessage m_PrimaryMessage;
        private ISessionAddInContext m_Context;
        /// <summary>
        /// Config cache created and loaded by AsyncInitializeData. Every Display method and the
        /// project change handler read their lists through it, so it must exist before a project is
        /// selected.
        /// </summary>
        private GeminiConfigCache m_GeminiConfigData;
        /// <summary>
        /// Issue found by fingerprint. Null means submission creates a new issue; otherwise
        /// submission updates this issue in place.
        /// </summary>
        private IssueDto m_ExistingIssue;

        /// <summary>
        /// Guards m_CurrentProject, m_ExistingIssue and the creation of m_GeminiConfigData, which
        /// the UI thread and the thread-pool workers both touch.
        /// </summary>
        private readonly object m_Lock = new object();

        /// <summary>
        /// Project currently chosen in cboProject. AsyncDisplayProject compares its own argument
        /// with this field to drop results for a project the user has already left.
        /// </summary>
        private Project m_CurrentProject;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel buttonLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.MemoEdit txtTitle;
        private System.Windows.Forms.Label TitleLabel;
        private DevExpress.XtraEditors.LookUpEdit cboProject;
        private System.Windows.Forms.Label ProjectLabel;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblComponent;
        private DevExpress.XtraEditors.LookUpEdit cboComponent;
        private System.Windows.Forms.Panel newCaseBackground;
        private DevExpress.XtraEditors.LookUpEdit cboSeverity;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraEditors.LookUpEdit cboPriority;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.LookUpEdit cboGeminiVersion;
        private System.Windows.Forms.Label lblGeminiVersion;
        private DevExpress.XtraEditors.MemoEdit txtAdditionalDescription;
        private System.Windows.Forms.Panel panel1;
        private Garvatec.Windows.UI.UIGridEX logMessagesGrid;
        private System.Windows.Forms.ImageList smallIconImages;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private DevExpress.XtraEditors.LabelControl labelControl1;
            
        /// <summary>
        /// Default parameterless constructor.
        /// </summary>
        public AddDefectDialog()
        {
            // Creates the controls and wires their EditValueChanged handlers, so it must run
            // before anything else touches a control.
            InitializeComponent();

            // Called after InitializeComponent because it works on the controls that call creates.
            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);
            
            this.Icon = Garvatec.AddIn.SolvaLix.Properties.Resources.favicon;
        }

        /// <summary>
        /// Display the dialog allowing the user to select to add a defect in Gemini for a particular log message.
        /// </summary>
        /// <param name="context">The context that the log messages come from, determines what system to 
        /// report the defect against</param>
        /// <param name="messages">A list of log messages, the last item in the list is the message that was selected
        /// to submit to Gemini.</param>
        /// <param name="controller">The AddInController to use for the submission</param>
        public DialogResult AddDefect(ISessionAddInContext context, IList<ILogMessage> messages, AddInController controller)
        {
            // An empty list has no primary message to index, so the form is never shown and Cancel
            // is returned at once.
            if (messages.Count <= 0) { return DialogResult.Cancel; }
            
            // The wait cursor stays on until ThreadSafeDisplayIssue or ThreadSafeDisplayProject
            // clears it after the background loading.
            UseWaitCursor = true;

            m_Context = context;
            m_Controller = controller;
            m_LogMessages = messages;

            // The caller puts the selected message last. For a list of three messages the primary
            // is messages[2], and the other two are context that is shown in the grid and built
            // into the description.
            var primarySelectionIndex = messages.Count - 1;
            m_PrimaryMessage = messages[primarySelectionIndex];

            // The fingerprint is derived only from the primary message, and it is what links this
            // report to an issue already filed for it.
            var errorInfo = new ErrorInfo(m_PrimaryMessage);
            m_Fingerprint = errorInfo.Fingerprint;

            //Now find the mapping information.
            Mapping mapping = controller.CommonConfiguration.FindTarget(context.Session);

            // Empties and disables the text inputs and runs ValidateData, which leaves OK disabled
            // until the background load fills the form.
            ClearDisplay();

            // A new list is bound, so the grid holds its own list object rather than the caller's.
            logMessagesGrid.SetDataBinding(new List<ILogMessage>(messages), string.Empty);

            // Loading runs on the thread pool so the form can open at once. The controller and
            // mapping travel as an object array that AsyncInitializeData unpacks by position.
            ThreadPool.QueueUserWorkItem(AsyncInitializeData, new object[] { controller, mapping });

            // Blocks until the form closes. OnClosing performs the submission before this returns
            // and can keep the form open after a failure.
            var result = ShowDialog();

            if (result != DialogResult.OK) { m_Context.Log.Verbose(LogCategory, "User canceled dialog, no changes will be submitted", null); }

            // OnClosing may have changed OK into Cancel when the user gave up on a failed
            // submission, and that is the value the caller receives.
            return DialogResult;
        }

        /// <summary>
        /// Overriden OnClosing to perform Async submission of Issue before closing
        /// </summary>
        /// <remarks>
        /// Closes the dialog after the async submission completes, asks for permission to close 
        /// if async failed.
        /// </remarks>
        /// <param name="e"></param>        
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Any result other than OK, including closing with the window button, skips submission
            // entirely.
            if (DialogResult != DialogResult.OK)
            {
                m_Context.Log.Verbose(LogCategory, "User canceled dialog, no changes will be submitted", null);
            }
            else
            {
                // The control values are read here on the UI thread and packed into an array, so
                // AsyncSubmit works only from that array and never reads the controls.
                using (var progressDialog = new UIProgressDialog())
                {
                    string title = txtTitle.Text;
                    string additionalDescription = txtAdditionalDescription.Text;
                    
                    // ValidateData enables OK only when the project, component, priority and
                    // severity editors all hold values, which is what lets these unboxing casts
                    // succeed.
                    int projectId = (int)cboProject.EditValue;
                    int componentId = (int)cboComponent.EditValue;
                    // A disabled version editor, as when the project has no versions, gives null
                    // so that no version is mapped on the issue.
                    int? versionId = cboGeminiVersion.Enabled ? (int?)cboGeminiVersion.EditValue : null;
                    int priorityId = (int)cboPriority.EditValue;
                    int severityId = (int)cboSeverity.EditValue;
                    

                    // The order here must match the indexes AsyncSubmit reads: title 0,
                    // description 1, project 2, component 3, version 4, priority 5 and severity 6.
                    var parameters = new object[] { title, additionalDescription, projectId, componentId, versionId, priorityId, severityId };
                    var args = new AsyncTaskArguments("Submitting Defect to Gemini", parameters);

                    // AsyncSubmit reports its outcome only through args.TaskResult, which is still
                    // null here if nothing set it.
                    progressDialog.Execute(AsyncSubmit, args, false); //no cancellation, no sense doing that now.

                    // A null TaskResult is treated the same way as an Error result and leads to
                    // the retry prompt.
                    if (args.TaskResult != null && args.TaskResult.Result != AsyncTaskResult.Error)
                    {
                        //all good.
                        XtraMessageBox.Show(args.TaskResult.Message, "Issue Submitted to Gemini", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        //there was a problem - cancel this form and let 'em fix it.
                        string question;
                        // The message stored by SubmitNew or SubmitUpdate is shown when there is
                        // one; otherwise a generic text is used.
                        if (args.TaskResult != null && !String.IsNullOrEmpty(args.TaskResult.Message))
                        {
                            //show the user message describing submission failure
                            question = String.Format("{0}\r\n\r\nClick Cancel to edit the issue and try again.\r\nClick OK to continue without saving the issue.", args.TaskResult.Message);
                        }
                        else
                        {
                            question = "There was an error while submitting the issue to Gemini.\r\nClick Cancel to edit the issue and try again.\r\nClick OK to continue without saving the issue.";
                        }

                        // Cancel is the default button, so pressing Enter keeps the form open for
                        // another attempt.
                        DialogResult result = XtraMessageBox.Show(question, "Unable to Submit Issue to Gemini", MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
                        if (result == DialogResult.Cancel)
                        {
                            // Cancelling the close keeps the form open with the user's edits, so
                            // OK can be pressed again and OnClosing runs once more.
                            e.Cancel = true;
                        }
                        else
                        {
                            // Choosing OK lets the form close but reports Cancel, so the caller
                            // does not treat the issue as submitted.
                            DialogResult = DialogResult.Cancel;
                        }
                    }
                }
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Async function used to retrieve schema information for a Project
        /// </summary>
        /// <param name="state"></param>
        private void AsyncDisplayProject(object state)
        {
            try
            {
                // The state is the project that was current when
                // ProjectSelection_SelectedValueChanged queued this work.
                Project thisProject = (Project)state;
                bool objectIsCurrent;

                // The first check skips the slow loads entirely if another selection has already
                // replaced this one.
                lock (m_Lock)
                {
                    objectIsCurrent = m_CurrentProject == thisProject;
                }

                if (!objectIsCurrent) { return; }

                //asynchronously Load any additional config data necessary for the Projects
                m_GeminiConfigData.GetVersions(m_CurrentProject.Id);
                // Together with the versions call above, these calls fill the cache for the
                // project. Their results are not used here; the Display methods read the lists
                // from the cache afterwards.
                m_GeminiConfigData.GetComponents(m_CurrentProject.Id);
                m_GeminiConfigData.GetPriorities(m_CurrentProject.Id);
                m_GeminiConfigData.GetSeverities(m_CurrentProject.Id);

                // Checked again because the loads can take long enough for the user to pick
                // another project in the meantime.
                lock (m_Lock)
                {
                    objectIsCurrent = m_CurrentProject == thisProject;
                }

                if (!objectIsCurrent) { return; } //too late, the User changed the project again.

                // This marshals to the UI thread with Invoke after m_Lock is released, so the UI
                // thread may take m_Lock while this is pending.
                ThreadSafeDisplayProject();
            }
            catch (Exception ex)
            {
                // An unhandled exception on a thread-pool thread ends the process, so it is
                // recorded here instead of being allowed to escape.
                m_Context.Log.RecordException(ex, LogCategory, true);
            }
        }

        /// <summary>
        /// Async function used to retrieve issue and project
        /// information for display.
        /// </summary>
        /// <param name="state"></param>
        private void AsyncInitializeData(object state)
        {
            try
            {
                // Unpacks the array queued by AddDefect: the controller at index 0 and the
                // mapping, which may be null, at index 1.
                object[] parameters = (object[])state;

                AddInController controller = (AddInController)parameters[0];
                Mapping mapping = (Mapping)parameters[1];

                // The cache is created and loaded under the lock. A project change on the UI
                // thread also takes m_Lock, so it waits until the cache has finished loading.
                lock (m_Lock)
                {
                    m_GeminiConfigData = new GeminiConfigCache(controller.ServiceManager);
                    m_GeminiConfigData.Load();

                    // Cleared first so that a search that finds nothing leaves the form in create
                    // mode.
                    m_ExistingIssue = null;
                }

                //Load up info if applicable
                if (mapping != null)
                {
                    // Search issues by fingerprint
                    IList<IssueDto> returnedIssues = controller.FindIssuesByFingerprint(mapping.ProjectId, m_Fingerprint);

                    // When several issues share the fingerprint, the first one returned is the one
                    // that gets updated.
                    if (returnedIssues != null && returnedIssues.Count > 0)
                    {
                        lock (m_Lock)
                        {
                            m_ExistingIssue = returnedIssues[0];
                        }
                    }

                    //asynchronously Load any additional config data necessary for the Issue's target project
                    m_GeminiConfigData.GetComponents(mapping.ProjectId);
                    // Fills the cache for the mapped project, so the Display methods can show its
                    // lists once the project is selected.
                    m_GeminiConfigData.GetPriorities(mapping.ProjectId);
                    m_GeminiConfigData.GetSeverities(mapping.ProjectId);
                    m_GeminiConfigData.GetVersions(mapping.ProjectId);
                }

                // Runs whether or not a mapping exists. A null issue opens the form in create
                // mode, and any other issue opens it in edit mode.
                ThreadSafeDisplayIssue(m_ExistingIssue);
            }
            catch (Exception ex)
            {
                // If loading fails, ThreadSafeDisplayIssue is never reached, so the inputs that
                // ClearDisplay disabled stay disabled.
                m_Context.Log.ReportException(ex, LogCategory, true, false);
            }
        }

        /// <summary>
        /// Asynchronous task used to submit the new or updated issue to Gemini
        /// </summary>
        /// <param name="state"></param>
        private void AsyncSubmit(object state)
        {
            // The state is the AsyncTaskArguments built in OnClosing. Its State holds the seven
            // values in the fixed order that OnClosing packed them.
            AsyncTaskArguments args = (AsyncTaskArguments)state;

            object[] parameters = (object[])args.State;

            string title = (string)parameters[0];
            string additionalDescription = (string)parameters[1];

            int projectId = (int)parameters[2];
            int componentId = (int)parameters[3];
            // The version was boxed as a nullable int, so a null slot unboxes to an empty int?
            // instead of throwing.
            int? versionId = (int?)parameters[4];
            int priorityId = (int)parameters[5];
            int severityId = (int)parameters[6];

            // The user's text is logged before the service call, so it is on record even if the
            // submission fails.
            m_Context.Log.Information(LogCategory, "User is submitting new / updated issue to Gemini", "Title: {0}\r\nAdditional Description: {1}", title, additionalDescription);

            // The existing issue decides the path: null creates a new issue, and anything else
            // updates the found issue.
            if (m_ExistingIssue == null)
            {
                SubmitNew(args, title, additionalDescription, projectId, componentId, versionId, priorityId, severityId);
            }
            else
            {
                SubmitUpdate(args, m_ExistingIssue, title, additionalDescription, projectId, componentId, versionId, priorityId, severityId);
            }
        }

        /// <summary>
        /// Executes the asynchronous task to submit a new issue to Gemini
        /// </summary>
        /// <param name="args"></param>
        /// <param name="title"></param>
        /// <param name="additionalDescription"></param>
        /// <param name="projectId"></param>
        /// <param name="componentId"></param>
        /// <param name="versionId"></param>
        /// <param name="priorityId"></param>
        /// <param name="severityId"></param>
        private void SubmitNew(AsyncTaskArguments args, string title, string additionalDescription, int projectId, int componentId, int? versionId, int priorityId, int severityId)
        {
            IssueDto dto = new IssueDto();
            IssueController ic = new IssueController(m_Controller, dto);

            // The stored description is generated from all the log messages and the primary one.
            // The user's typed text goes in only as the additional part.
            string logMessage = LogMessageFormatter.GetManualAddMessage(m_LogMessages, m_PrimaryMessage, additionalDescription);

            dto.Entity.Title = title;
            dto.Entity.Description = logMessage;
            dto.Entity.ProjectId = projectId;
            // A component id of 0 means no component was chosen, so none is attached.
            if (componentId != 0)
            {
                dto.Entity.AddComponent(componentId);
            }
            dto.Entity.PriorityId = priorityId;
            dto.Entity.SeverityId = severityId;
            // Type, resolution and status are not on the form. They come from the controller's
            // defaults, and the reporter is the controller's current user.
            dto.Entity.TypeId = m_Controller.DefaultIssueType;
            dto.Entity.ResolutionId = m_Controller.DefaultIssueResolution;
            dto.Entity.StatusId = m_Controller.DefaultIssueStatus;
            dto.Entity.ReportedBy = m_Controller.User.Entity.Id;

            // These custom fields start the counters for a fresh issue at one error from one
            // session, with this session's id and application version. SubmitUpdate later raises
            // the same counts.
            ic.AddCustomField("Garvatec Tag", "true");
            ic.AddCustomField("Garvatec Fingerprint", m_Fingerprint);
            ic.AddCustomField("Garvatec Session Ids", m_Context.Session.Id.ToString());
            ic.AddCustomField("Garvatec Error Count", "1");
            ic.AddCustomField("Garvatec Session Count", "1");
            ic.AddCustomField("Garvatec Top Version", m_Context.Session.Summary.ApplicationVersion.ToString());

            // A version is mapped only when the editor was enabled and held a value.
            if (versionId.HasValue) { ic.MapIssueVersion(versionId.Value); }

            
            try
            {
                // The local DTO is replaced with the one the service returns, so IssueKey in the
                // message below is the key the tracker assigned.
                dto = m_Controller.ServiceManager.Item.Create(dto.Entity);
                
                args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Success, String.Format("New issue created in Gemini: {0}", dto.IssueKey));
            }
            catch (Exception ex)
            {
                // On failure dto is still the local one, so the project id logged is the one
                // chosen in the form.
                m_Context.Log.Error(ex, LogCategory, "Unable to submit issue to Gemini", "Fingerprint: {0}\r\nProjectId: {1}\r\nComponentId: {2}", m_Fingerprint, dto.Entity.ProjectId, componentId);

                // The Error result makes OnClosing offer a retry, and the exception is carried
                // along with it.
                args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Error, "Unable to submit issue to Gemini", ex);
            }

            // The schema refresh and the issue list reset run only after a successful create.
            if (args.TaskResult.Result == AsyncTaskResult.Success)
            {
                //must make sure the Project schema is up to date or all future issue submissions to the project will fail.
                m_Controller.UpdateProjectSchema(dto.Entity.ProjectId);

                // Reset issue list so it reloads
                m_Controller.ResetIssueList();

                m_Context.Log.Information(LogCategory, "Completed new issue submission to Gemini", "Fingerprint: {0}\r\nProjectId: {1}\r\nComponentId: {2}", m_Fingerprint, dto.Entity.ProjectId, componentId);
            }
        }


        /// <summary>
        /// Executes the asynchronous task to submit an update to an existing issue in Gemini
        /// </summary>
        /// <param name="args"></param>
        /// <param name="issue"></param>
        /// <param name="title"></param>
        /// <param name="additionalDescription"></param>
        /// <param name="projectId"></param>
        /// <param name="componentId"></param>
        /// <param name="versionId"></param>
        /// <param name="priorityId"></param>
        /// <param name="severityId"></param>
        private void SubmitUpdate(AsyncTaskArguments args, IssueDto issue, string title, string additionalDescription, int projectId, int componentId, int? versionId, int priorityId, int severityId)
        {
            IssueController ic = new IssueController(m_Controller, issue);

            string logMessage = LogMessageFormatter.GetManualAddMessage(m_LogMessages, m_PrimaryMessage, additionalDescription);

            // Title, description, priority and severity replace the issue's current values. The
            // description is regenerated from the current messages.
            issue.Entity.Title = title;
            issue.Entity.Description = logMessage;
            issue.Entity.PriorityId = priorityId;
            issue.Entity.SeverityId = severityId;
            // A component is added only if it is non-zero and not already on the issue, so
            // repeated reports do not add it twice.
            if ((componentId != 0) && !issue.Entity.GetComponents().Contains(componentId)) { issue.Entity.AddComponent(componentId); }

            // The session count goes up only when AddSessionId returns true, while the error count
            // below goes up on every update. For example, an issue at 3 errors and 2 sessions
            // moves to 4 errors, and to 3 sessions only in that case.
            if (ic.AddSessionId(m_Context.Session.Id))
            {
                ic.AddToCount("Garvatec Session Count", 1);
            }

            ic.AddToCount("Garvatec Error Count", 1);
            ic.SetTopVersion(m_Context.Session.Summary.ApplicationVersion);

            if (versionId.HasValue) { ic.MapIssueVersion(versionId.Value); }

            try
            {
                // The service result replaces the local reference and supplies the key used in the
                // success message.
                issue = m_Controller.ServiceManager.Item.Update(issue.Entity);

                args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Success, String.Format("Issue {0} updated in Gemini", issue.IssueKey));
            }
            catch (Exception ex)
            {
                // The format placeholders are numbered out of order, so the issue id is printed
                // first, followed by the fingerprint and the project id.
                m_Context.Log.Error(ex, LogCategory, "Unable to update issue to Gemini", "IssueId: {2}\r\nFingerprint: {0}\r\nProjectId: {1}\r\n", m_Fingerprint, issue.Entity.ProjectId, issue.Id);

                args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Error, "Unable to submit issue to Gemini", ex);
            }

            if (args.TaskResult.Result == AsyncTaskResult.Success)
            {
                // Unlike SubmitNew, this path does not reset the controller's issue list after a
                // successful update.
                m_Controller.UpdateProjectSchema(issue.Entity.ProjectId);

                m_Context.Log.Information(LogCategory, "Completed updated issue submission", "IssueId: {2}\r\nFingerprint: {0}\r\nProjectId: {1}\r\n", m_Fingerprint, issue.Entity.ProjectId, issue.Id);
            }
        }

        /// <summary>
        /// Handles setting some of the initial state of the form
        /// </summary>
        private void ClearDisplay()
        {
            txtTitle.Text = String.Empty;
            // These inputs stay disabled until ThreadSafeDisplayIssue enables them once loading
            // has finished.
            txtTitle.Enabled = false;
            cboProject.Enabled = false;
            cboComponent.Enabled = false;
            txtAdditionalDescription.Text = String.Empty;
            txtAdditionalDescription.Enabled = false;

            // With nothing selected yet, this leaves OK disabled.
            ValidateData();
        }

        /// <summary>
        /// Delegate with the same signature as ThreadSafeDisplayIssue, so the method can be invoked
        /// again on the UI thread.
        /// </summary>
        private delegate void ThreadSafeDisplayIssueInvoker(IssueDto issue);

        /// <summary>
        /// Thread Safe function used to display an issue in the UI
        /// </summary>
        private void ThreadSafeDisplayIssue(IssueDto currentIssue)
        {
            // When called from a worker thread, the method runs itself again through Invoke and
            // waits for that call before returning.
            if (InvokeRequired)
            {
                var invoker = new ThreadSafeDisplayIssueInvoker(ThreadSafeDisplayIssue);
                Invoke(invoker, currentIssue);
                return;
            }

            try
            {
                // Load all projects
                cboProject.Properties.DataSource = new List<Project>(m_GeminiConfigData.Projects.Values);

                // Formatter for the primary message, used further down to build the default title.
                LogMessageFormatter formatter = new LogMessageFormatter(m_PrimaryMessage);

                if (currentIssue == null)
                {
                    // The user may pick a project only in create mode.
                    cboProject.Enabled = true;            

                    //Load from the last time it was submitted if possible
                    Mapping mapping = m_Controller.FindTarget(m_PrimaryMessage.Session);
                    m_Context.Log.Verbose(LogCategory, "No existing issue found, user will be able to select project", "The current mapping information for the message is:\r\n{0}", mapping == null ? "(No mapping found)" : mapping.ProjectId.ToString());

                    // Setting cboProject.EditValue raises ProjectSelection_SelectedValueChanged,
                    // which queues the per-project load. The other editors get the mapped ids now,
                    // and the Display methods try to keep those choices once the lists arrive.
                    if (mapping != null)
                    {
                        cboProject.EditValue = mapping.ProjectId;
                        
                        // A version id of 0 or less means the mapping has no version, so the
                        // version editor is left empty.
                        if (mapping.VersionId > 0) { cboGeminiVersion.EditValue = mapping.VersionId; }

                        cboComponent.EditValue = mapping.ComponentId;
                        cboPriority.EditValue = mapping.PriorityId;
                        cboSeverity.EditValue = mapping.SeverityId;
                    }

                    Text = "Create New Issue";
                }
                else
                {
                    // In edit mode the project is fixed to the issue's project. Setting it still
                    // triggers the per-project load through the change handler.
                    cboProject.EditValue = currentIssue.Entity.ProjectId;
                    cboProject.Enabled = false;
                    
                    // The issue's first component is shown and locked. If the issue has no
                    // component, the user may choose one.
                    if (currentIssue.Entity.GetComponents().Count > 0)
                    {
                        cboComponent.EditValue = currentIssue.Entity.GetComponents()[0];
                        cboComponent.Enabled = false;
                    }
                    else
                    {
                        cboComponent.Enabled = true;
                    }

                    // When the issue has no affected version, the version row is hidden rather
                    // than only disabled.
                    if (currentIssue.Entity.GetAffectedVersions().Count > 0)
                    {
                        cboGeminiVersion.EditValue = currentIssue.Entity.GetAffectedVersions()[0];
                        cboGeminiVersion.Enabled = false;
                    }
                    else
                    {
                        lblGeminiVersion.Visible = false;
                        cboGeminiVersion.Visible = false;
                    }

                    cboPriority.EditValue = currentIssue.Entity.PriorityId;
                    cboPriority.Enabled = true;
                    cboSeverity.EditValue = currentIssue.Entity.SeverityId;
                    cboSeverity.Enabled = true;
                    
                    m_Context.Log.Verbose(LogCategory, "Existing issue found, user will not be able to change project / component", "The current issue is in:\r\n {0} {1}", currentIssue.Entity.ProjectId, currentIssue.Components);
                    Text = "Edit Issue " + currentIssue.IssueKey;
                }

                // The title is always generated from the primary message, capped at
                // MaxTitleLength characters, even when updating an issue.
                txtTitle.Text = formatter.GetTitle(LogMessageFormatter.MaxTitleLength);
                txtTitle.SelectionStart = 0;
                txtTitle.SelectionLength = 0;
                txtTitle.Enabled = true;
                
                txtAdditionalDescription.SelectionStart = 0;
                txtAdditionalDescription.SelectionLength = 0;
                txtAdditionalDescription.Enabled = true;
                txtAdditionalDescription.Select();
                txtAdditionalDescription.Focus();
                
                // OK is checked again now that the editors may hold values.
                ValidateData();
            }
            finally
            {
                // The finally block clears the wait cursor even if filling the form throws.
                UseWaitCursor = false;
            }
        }


        /// <summary>
        /// Thread Safe function used to display available schema information
        /// </summary>
        private void ThreadSafeDisplayProject()
        {
            if (InvokeRequired)
            {
                var invoker = new MethodInvoker(ThreadSafeDisplayProject);
                Invoke(invoker);
                return;
            }

            // Each Display method rebuilds its list from the cache for m_CurrentProject and tries
            // to keep the choice that was made before the change.
            DisplayVersions();
            DisplayComponents();
            DisplayPriorities();
            DisplaySeverities();

            ValidateData();

            UseWaitCursor = false;
        }

        /// <summary>
        /// Loads and displays available Components from the known Gemini system
        /// </summary>
        private void DisplayComponents()
        {
            // The previous id and name are captured before the data source is cleared, because
            // clearing changes what the editor shows. A null value is treated as id 0.
            int componentId = cboComponent.EditValue == null ? 0 : (int)cboComponent.EditValue;
            string componentName = cboComponent.Text;

            cboComponent.Properties.BeginUpdate();

            try
            {
                //set the DataSource specifically to null first so that the unexpanded value gets cleared out and nothing will appear selected in the list.
                cboComponent.Properties.DataSource = null;

                if(m_CurrentProject != null)
                {
                    // The cache's values are copied into a List<Component>, which is the type the
                    // name fallback below casts the data source back to.
                    cboComponent.Properties.DataSource = new List<Component>(m_GeminiConfigData.GetComponents(m_CurrentProject.Id).Values);
                }

                // Restoring the previous component is tried only when there is a list and the id
                // is positive, because 0 stands for no selection.
                if (cboComponent.Properties.DataSource != null && componentId > 0)
                {
                    try
                    {
                        cboComponent.EditValue = componentId; //this will throw an exception if there is no valid Component with that Id.
                    }
                    catch (Exception)
                    {
                        //didn't find an exact match, try the original name we started with

                        if (!String.IsNullOrEmpty(componentName))
                        {
                            // Fallback by name: if the old project had a component named Core with
                            // id 12 and the new list has core with id 30, the case-insensitive
                            // match selects 30.
                            List<Component> components = (List<Component>)cboComponent.Properties.DataSource;

                            foreach (Component component in components)
                            {
                                if (componentName.Equals(component.Name, StringComparison.OrdinalIgnoreCase))
                                {
                                    cboComponent.EditValue = component.Id;
                                    break;
                                }
                            }
                        }        
                    }                    
                }
            }
            finally
            {
                cboComponent.Properties.EndUpdate();
            }

            // This runs after every refresh, even when the project is null. In edit mode it also
            // enables the editor that ThreadSafeDisplayIssue had locked.
            cboComponent.Enabled = true;
        }


        /// <summary>
        /// Loads and displays available Priorities from the known Gemini system
        /// </summary>
        private void DisplayPriorities()
        {
            // Priorities are restored by the label the editor was showing, not by id.
            string priorityName = cboPriority.Text;

            cboPriority.Properties.BeginUpdate();

            try
            {
                //set the DataSource specifically to null first so that the unexpanded value gets cleared out and nothing will appear selected in the list.
                cboPriority.Properties.DataSource = null;

                if (m_CurrentProject != null)
                {
                    // The editor is bound to the entity objects, whose Label is displayed and
                    // whose Id becomes the EditValue.
                    cboPriority.Properties.DataSource = (from item in m_GeminiConfigData.GetPriorities(m_CurrentProject.Id).Values select item.Entity).ToList();
                }

                if (cboPriority.Properties.DataSource != null && !String.IsNullOrEmpty(priorityName))
                {
                    List<Solvalix.Gemini.Commons.Meta.IssuePriority> priorities = (List<Solvalix.Gemini.Commons.Meta.IssuePriority>)cboPriority.Properties.DataSource;
                    
                    foreach (var priority in priorities)
                    {
                        if (priorityName.Equals(priority.Label, StringComparison.OrdinalIgnoreCase))
                        {
                            cboPriority.EditValue = priority.Id;
                            break;
                        }
                    }

                    // When no label matches, the second-to-last priority is chosen: with four
                    // priorities the index is 2, and with one it is 0.
                    if (cboPriority.EditValue == null)
                    {
                        int index = priorities.Count > 1 ? priorities.Count - 2 : priorities.Count - 1;
                        cboPriority.EditValue = priorities[index].Id;
                    }
                }

                // The editor is enabled only when a project produced a list.
                if (cboPriority.Properties.DataSource != null)
                {
                    cboPriority.Enabled = true;
                }
            }
            finally
            {
                cboPriority.Properties.EndUpdate();
            }
        }

        /// <summary>
        /// Loads and displays available Severities from the known Gemini system
        /// </summary>
        /// <remarks>
        /// Loads list from cache based on what the saved preference is if any
        /// </remarks>
        private void DisplaySeverities()
        {
            // Follows the same steps as DisplayPriorities: match by label first, otherwise fall
            // back to a position in the list.
            string severityName = cboSeverity.Text;

            cboSeverity.Properties.BeginUpdate();

            try
            {
                //set the DataSource specifically to null first so that the unexpanded value gets cleared out and nothing will appear selected in the list.
                cboSeverity.Properties.DataSource = null;

                if (m_CurrentProject != null)
                {
                    cboSeverity.Properties.DataSource = (from item in m_GeminiConfigData.GetSeverities(m_CurrentProject.Id).Values select item.Entity).ToList();
                }

                if (cboSeverity.Properties.DataSource != null && !String.IsNullOrEmpty(severityName))
                {
                    List<Solvalix.Gemini.Commons.Meta.IssueSeverity> severities = (List<Solvalix.Gemini.Commons.Meta.IssueSeverity>)cboSeverity.Properties.DataSource;

                    foreach (var severity in severities)
                    {
                        if (severityName.Equals(severity.Label, StringComparison.OrdinalIgnoreCase))
                        {
                            cboSeverity.EditValue = severity.Id;
                            break;
                        }
                    }

                    if (cboSeverity.EditValue == null)
                    {
                        // With three severities the fallback index is 1, and with a single
                        // severity it is 0.
                        int index = severities.Count > 1 ? severities.Count - 2 : severities.Count - 1;
                        cboSeverity.EditValue = severities[index].Id;
                    }
                }

                if (cboSeverity.Properties.DataSource != null)
                {
                    cboSeverity.Enabled = true;
                }
            }
            finally
            {
                cboSeverity.Properties.EndUpdate();
            }
        }

        /// <summary>
        /// Loads and displays versions from the known Gemini system
        /// </summary>
        /// <remarks>
        /// Loads list from cache based on what the saved preference is if any
        /// </remarks>
        private void DisplayVersions()
        {
            // Versions are matched by name. Unlike priority and severity, no fallback entry is
            // picked when the name does not match.
            string versionName = cboGeminiVersion.Text;

            cboGeminiVersion.Properties.BeginUpdate();

            try
            {
                //set the DataSource specifically to null first so that the unexpanded value gets cleared out and nothing will appear selected in the list.
                cboGeminiVersion.Properties.DataSource = null;

                bool versionsAvailable = false;

                if (m_CurrentProject != null)
                {
                    List<Solvalix.Gemini.Commons.Entity.Version> versions =  new List<Solvalix.Gemini.Commons.Entity.Version>(m_GeminiConfigData.GetVersions(m_CurrentProject.Id).Values);
                    // An empty version list keeps the editor disabled, which makes OnClosing send
                    // a null version.
                    versionsAvailable = versions.Count > 0;
                    cboGeminiVersion.Properties.DataSource = versions;
                }

                if (cboGeminiVersion.Properties.DataSource != null && !String.IsNullOrEmpty(versionName))
                {
                    List<Solvalix.Gemini.Commons.Entity.Version> versions = (List<Solvalix.Gemini.Commons.Entity.Version>)cboGeminiVersion.Properties.DataSource;

                    foreach (var version in versions)
                    {
                        if (versionName.Equals(version.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            cboGeminiVersion.EditValue = version.Id;
                            break;
                        }
                    }
                }

                cboGeminiVersion.Enabled = versionsAvailable;
            }
            finally
            {
                cboGeminiVersion.Properties.EndUpdate();
            }
        }
        
        
        /// <summary>
        /// Validate that all UI data has been entered correctly.
        /// </summary>
        /// <remarks>
        /// Ok button is only enabled when all controls are populated with valid data.
        /// </remarks>
        private void ValidateData()
        {
            // The version is not checked, because OnClosing accepts it being empty and sends null.
            bool isValid = true;

            if (cboProject.EditValue == null)
            {
                isValid = false;
            }

            if (cboComponent.EditValue == null)
            {
                isValid = false;
            }

            if (cboPriority.EditValue == null)
            {
                isValid = false;
            }

            if (cboSeverity.EditValue == null)
            {
                isValid = false;
            }

            btnOk.Enabled = isValid;
        }

        /// <summary>
        /// Displays the schema for the Project selected on the dialog
        /// </summary>
        private void ProjectSelection_SelectedValueChanged(object sender, EventArgs e)
        {
            // Runs for the user's own picks and for the EditValue assignments made in
            // ThreadSafeDisplayIssue.
            int projectId = (int)cboProject.EditValue;

            // m_CurrentProject is replaced under the lock, so a running AsyncDisplayProject sees
            // the change at its next check and drops its stale result.
            lock (m_Lock)
            {
                UseWaitCursor = true;
            
                m_CurrentProject = m_GeminiConfigData.Projects[projectId];

                // Reset visibility
                cboGeminiVersion.Enabled = false;
                // These editors stay disabled until ThreadSafeDisplayProject refills them for the
                // new project.
                cboComponent.Enabled = false;
                cboPriority.Enabled = false;
                cboSeverity.Enabled = false;
               
                // Each change queues its own worker, and only the worker whose project is still
                // current displays anything.
                ThreadPool.QueueUserWorkItem(AsyncDisplayProject, m_CurrentProject);
            }

            
            // OK is checked with whatever values the editors hold right now.
            // ThreadSafeDisplayProject checks again after the refresh.
            ValidateData();
        }

        /// <summary>
        /// Change handler for the component editor. Like the handlers below it, it only
        /// re-evaluates whether OK is enabled.
        /// </summary>
        private void AreaSelection_SelectedValueChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void cboPriority_SelectedValueChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void cboSeverity_SelectedValueChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void cboGeminiVersion_SelectedValueChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Runs as the grid formats each row. For record rows it sets the severity icon and
        /// shortens long captions.
        /// </summary>
        private void logMessagesGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                GridEXRow row = e.Row;
                ILogMessage message = (ILogMessage)row.DataRow;

                //append the column - the ImageList will automtically pull in the correct image.
                switch (message.Severity)
                {
                    // The image keys match names registered on smallIconImages, so the grid finds
                    // each image by key. Severities other than these four get an empty key and no
                    // icon.
                    case LogMessageSeverity.Critical:
                        row.Cells["Icon"].ImageKey = "critical";
                        break;
                    case LogMessageSeverity.Error:
                        row.Cells["Icon"].ImageKey = "error";
                        break;
                    case LogMessageSeverity.Warning:
                        row.Cells["Icon"].ImageKey = "warning";
                        break;
                    case LogMessageSeverity.Information:
                        row.Cells["Icon"].ImageKey = "information";
                        break;
                    default:
                        row.Cells["Icon"].ImageKey = String.Empty;
                        break;
                }

                // Captions longer than 1024 characters are cut to their first 1024 characters plus
                // an ellipsis, so a 1500-character caption shows 1027 characters.
                if (!string.IsNullOrEmpty(message.Caption) && message.Caption.Length > 1024)
                {
                    row.Cells["Caption"].Text = StringReference.GetReference(message.Caption.Substring(0, 1024) + "...");
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer components container is disposed here. The base form disposes its
            // own child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout logMessagesGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddDefectDialog));
            this.buttonLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.ProjectLabel = new System.Windows.Forms.Label();
            this.cboProject = new DevExpress.XtraEditors.LookUpEdit();
            this.txtTitle = new DevExpress.XtraEditors.MemoEdit();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblComponent = new System.Windows.Forms.Label();
            this.cboComponent = new DevExpress.XtraEditors.LookUpEdit();
            this.newCaseBackground = new System.Windows.Forms.Panel();
            this.logMessagesGrid = new Garvatec.Windows.UI.UIGridEX();
            this.smallIconImages = new System.Windows.Forms.ImageList();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cboGeminiVersion = new DevExpress.XtraEditors.LookUpEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.lblGeminiVersion = new System.Windows.Forms.Label();
            this.cboPriority = new DevExpress.XtraEditors.LookUpEdit();
            this.cboSeverity = new DevExpress.XtraEditors.LookUpEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.txtAdditionalDescription = new DevExpress.XtraEditors.MemoEdit();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.buttonLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboProject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboComponent.Properties)).BeginInit();
            this.newCaseBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logMessagesGrid)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboGeminiVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboPriority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSeverity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAdditionalDescription.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonLayoutPanel
            // 
            this.buttonLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.buttonLayoutPanel.ColumnCount = 4;
            this.buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.buttonLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.buttonLayoutPanel.Controls.Add(this.btnCancel, 2, 0);
            this.buttonLayoutPanel.Controls.Add(this.btnOk, 1, 0);
            this.buttonLayoutPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonLayoutPanel.Location = new System.Drawing.Point(0, 485);
            this.buttonLayoutPanel.Name = "buttonLayoutPanel";
            this.buttonLayoutPanel.RowCount = 1;
            this.buttonLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.buttonLayoutPanel.Size = new System.Drawing.Size(576, 37);
            this.buttonLayoutPanel.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(291, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(211, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(74, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "&OK";
            // 
            // ProjectLabel
            // 
            this.ProjectLabel.AutoSize = true;
            this.ProjectLabel.Location = new System.Drawing.Point(15, 18);
            this.ProjectLabel.Name = "ProjectLabel";
            this.ProjectLabel.Size = new System.Drawing.Size(45, 13);
            this.ProjectLabel.TabIndex = 0;
            this.ProjectLabel.Text = "Project:";
            // 
            // cboProject
            // 
            this.cboProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboProject.Location = new System.Drawing.Point(99, 15);
            this.cboProject.Name = "cboProject";
            this.cboProject.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboProject.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name")});
            this.cboProject.Properties.DisplayMember = "Name";
            this.cboProject.Properties.NullText = "(Select a Project)";
            this.cboProject.Properties.ShowFooter = false;
            this.cboProject.Properties.ShowHeader = false;
            this.cboProject.Properties.ShowLines = false;
            this.cboProject.Properties.ValueMember = "Id";
            this.cboProject.Size = new System.Drawing.Size(247, 20);
            this.cboProject.TabIndex = 1;
            this.cboProject.EditValueChanged += new System.EventHandler(this.ProjectSelection_SelectedValueChanged);
            // 
            // txtTitle
            // 
            this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitle.Location = new System.Drawing.Point(99, 41);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Properties.MaxLength = 255;
            this.txtTitle.Size = new System.Drawing.Size(460, 42);
            this.txtTitle.TabIndex = 3;
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Location = new System.Drawing.Point(15, 44);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(31, 13);
            this.TitleLabel.TabIndex = 2;
            this.TitleLabel.Text = "Title:";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(15, 89);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(78, 65);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "Additional Description:";
            // 
            // lblComponent
            // 
            this.lblComponent.AutoSize = true;
            this.lblComponent.Location = new System.Drawing.Point(0, 4);
            this.lblComponent.Name = "lblComponent";
            this.lblComponent.Size = new System.Drawing.Size(66, 13);
            this.lblComponent.TabIndex = 0;
            this.lblComponent.Text = "Component:";
            // 
            // cboComponent
            // 
            this.cboComponent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboComponent.Location = new System.Drawing.Point(84, 0);
            this.cboComponent.Name = "cboComponent";
            this.cboComponent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboComponent.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name")});
            this.cboComponent.Properties.DisplayMember = "Name";
            this.cboComponent.Properties.NullText = "(Select a Component)";
            this.cboComponent.Properties.ShowFooter = false;
            this.cboComponent.Properties.ShowHeader = false;
            this.cboComponent.Properties.ShowLines = false;
            this.cboComponent.Properties.ValueMember = "Id";
            this.cboComponent.Size = new System.Drawing.Size(247, 20);
            this.cboComponent.TabIndex = 1;
            this.cboComponent.EditValueChanged += new System.EventHandler(this.AreaSelection_SelectedValueChanged);
            // 
            // newCaseBackground
            // 
            this.newCaseBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.newCaseBackground.Controls.Add(this.labelControl1);
            this.newCaseBackground.Controls.Add(this.logMessagesGrid);
            this.newCaseBackground.Controls.Add(this.panel1);
            this.newCaseBackground.Controls.Add(this.txtAdditionalDescription);
            this.newCaseBackground.Controls.Add(this.txtTitle);
            this.newCaseBackground.Controls.Add(this.TitleLabel);
            this.newCaseBackground.Controls.Add(this.lblDescription);
            this.newCaseBackground.Controls.Add(this.cboProject);
            this.newCaseBackground.Controls.Add(this.ProjectLabel);
            this.newCaseBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.newCaseBackground.Location = new System.Drawing.Point(0, 0);
            this.newCaseBackground.Margin = new System.Windows.Forms.Padding(12);
            this.newCaseBackground.Name = "newCaseBackground";
            this.newCaseBackground.Padding = new System.Windows.Forms.Padding(12);
            this.newCaseBackground.Size = new System.Drawing.Size(576, 522);
            this.newCaseBackground.TabIndex = 0;
            // 
            // logMessagesGrid
            // 
            this.logMessagesGrid.AllowColumnDrag = false;
            this.logMessagesGrid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.logMessagesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logMessagesGrid.AutomaticSort = false;
            this.logMessagesGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.logMessagesGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.logMessagesGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.TruncatedText;
            this.logMessagesGrid.ColumnAutoResize = true;
            logMessagesGrid_DesignTimeLayout.LayoutString = resources.GetString("logMessagesGrid_DesignTimeLayout.LayoutString");
            this.logMessagesGrid.DesignTimeLayout = logMessagesGrid_DesignTimeLayout;
            this.logMessagesGrid.GridLines = Janus.Windows.GridEX.GridLines.Horizontal;
            this.logMessagesGrid.GroupByBoxVisible = false;
            this.logMessagesGrid.ImageList = this.smallIconImages;
            this.logMessagesGrid.Location = new System.Drawing.Point(15, 343);
            this.logMessagesGrid.Name = "logMessagesGrid";
            this.logMessagesGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Silver;
            this.logMessagesGrid.Size = new System.Drawing.Size(544, 135);
            this.logMessagesGrid.TabIndex = 18;
            this.logMessagesGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.logMessagesGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.logMessagesGrid_FormattingRow);
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallIconImages.Images.SetKeyName(0, "critical");
            this.smallIconImages.Images.SetKeyName(1, "error");
            this.smallIconImages.Images.SetKeyName(2, "warning");
            this.smallIconImages.Images.SetKeyName(3, "information");
            this.smallIconImages.Images.SetKeyName(4, "flag_blue");
            this.smallIconImages.Images.SetKeyName(5, "flag_green");
            this.smallIconImages.Images.SetKeyName(6, "flag_red");
            this.smallIconImages.Images.SetKeyName(7, "comment");
            this.smallIconImages.Images.SetKeyName(8, "details");
            this.smallIconImages.Images.SetKeyName(9, "source");
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.cboComponent);
            this.panel1.Controls.Add(this.lblComponent);
            this.panel1.Controls.Add(this.cboGeminiVersion);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.lblGeminiVersion);
            this.panel1.Controls.Add(this.cboPriority);
            this.panel1.Controls.Add(this.cboSeverity);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new System.Drawing.Point(15, 205);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(331, 113);
            this.panel1.TabIndex = 7;
            // 
            // cboGeminiVersion
            // 
            this.cboGeminiVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboGeminiVersion.Location = new System.Drawing.Point(84, 78);
            this.cboGeminiVersion.Name = "cboGeminiVersion";
            this.cboGeminiVersion.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboGeminiVersion.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name")});
            this.cboGeminiVersion.Properties.DisplayMember = "Name";
            this.cboGeminiVersion.Properties.NullText = "(Select a Version)";
            this.cboGeminiVersion.Properties.ShowFooter = false;
            this.cboGeminiVersion.Properties.ShowHeader = false;
            this.cboGeminiVersion.Properties.ShowLines = false;
            this.cboGeminiVersion.Properties.ValueMember = "Id";
            this.cboGeminiVersion.Size = new System.Drawing.Size(247, 20);
            this.cboGeminiVersion.TabIndex = 6;
            this.cboGeminiVersion.EditValueChanged += new System.EventHandler(this.cboGeminiVersion_SelectedValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Priority:";
            // 
            // lblGeminiVersion
            // 
            this.lblGeminiVersion.AutoSize = true;
            this.lblGeminiVersion.Location = new System.Drawing.Point(0, 82);
            this.lblGeminiVersion.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            this.lblGeminiVersion.Name = "lblGeminiVersion";
            this.lblGeminiVersion.Size = new System.Drawing.Size(46, 13);
            this.lblGeminiVersion.TabIndex = 5;
            this.lblGeminiVersion.Text = "Version:";
            // 
            // cboPriority
            // 
            this.cboPriority.Location = new System.Drawing.Point(84, 26);
            this.cboPriority.Name = "cboPriority";
            this.cboPriority.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboPriority.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Label", "Label")});
            this.cboPriority.Properties.DisplayMember = "Label";
            this.cboPriority.Properties.NullText = "(Select a Priority)";
            this.cboPriority.Properties.ShowFooter = false;
            this.cboPriority.Properties.ShowHeader = false;
            this.cboPriority.Properties.ShowLines = false;
            this.cboPriority.Properties.ValueMember = "Id";
            this.cboPriority.Size = new System.Drawing.Size(142, 20);
            this.cboPriority.TabIndex = 3;
            this.cboPriority.EditValueChanged += new System.EventHandler(this.cboPriority_SelectedValueChanged);
            // 
            // cboSeverity
            // 
            this.cboSeverity.Location = new System.Drawing.Point(84, 52);
            this.cboSeverity.Name = "cboSeverity";
            this.cboSeverity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboSeverity.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Label", "Label")});
            this.cboSeverity.Properties.DisplayMember = "Label";
            this.cboSeverity.Properties.NullText = "(Select a Severity)";
            this.cboSeverity.Properties.ShowFooter = false;
            this.cboSeverity.Properties.ShowHeader = false;
            this.cboSeverity.Properties.ShowLines = false;
            this.cboSeverity.Properties.ValueMember = "Id";
            this.cboSeverity.Size = new System.Drawing.Size(142, 20);
            this.cboSeverity.TabIndex = 5;
            this.cboSeverity.EditValueChanged += new System.EventHandler(this.cboSeverity_SelectedValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Severity:";
            // 
            // txtAdditionalDescription
            // 
            this.txtAdditionalDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdditionalDescription.Location = new System.Drawing.Point(99, 89);
            this.txtAdditionalDescription.Name = "txtAdditionalDescription";
            this.txtAdditionalDescription.Size = new System.Drawing.Size(460, 110);
            this.txtAdditionalDescription.TabIndex = 5;
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelControl1.Location = new System.Drawing.Point(18, 324);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(288, 13);
            this.labelControl1.TabIndex = 19;
            this.labelControl1.Text = "Details on these log messages will be automatically included:";
            // 
            // AddDefectDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(576, 522);
            this.Controls.Add(this.buttonLayoutPanel);
            this.Controls.Add(this.newCaseBackground);
            this.garvatecHelpProvider.SetHelpKeyword(this, "ThirdParty_Gemini_CreateNewIssue.html");
            this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MinimumSize = new System.Drawing.Size(539, 506);
            this.Name = "AddDefectDialog";
            this.garvatecHelpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create / Update Gemini Case";
            this.buttonLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cboProject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboComponent.Properties)).EndInit();
            this.newCaseBackground.ResumeLayout(false);
            this.newCaseBackground.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logMessagesGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboGeminiVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboPriority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSeverity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAdditionalDescription.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
