using System.Collections.Generic;
using Solvalix.Gemini.Commons.Entity;
using Solvalix.Gemini.Commons.Dto;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.SolvaLix.Internal
{
    /// <summary>
    /// Handler for publishing Issue objects from one or more Log Messages.
    /// </summary>
    internal class IssueWriter
    {
        /// <summary>
        /// The category of messages written to the QA log for this publisher.
        /// </summary>
        private const string LogCategory = "AddIn.SolvaLix.Case Writer";

        /// <summary>
        /// Create a new Issue publishing handler for the given log messages.
        /// </summary>
        /// <param name="log">The log the publisher should write messages to, if any.</param>
        /// <param name="error">The error object to publish.</param>
        public IssueWriter(ILog log, ErrorInfo error)
        {
            Log = log;
            Error = error;
        }

        /// <summary>
        /// An error instance that is serving as the source for the issue.  
        /// </summary>
        public ErrorInfo Error { get; private set; }

        /// <summary>
        /// The first message from the error instance that triggered this publish.
        /// </summary>
        public ILogMessage FirstMessage
        {
            // Requires at least one message on the error. The title, description and session all
            // come from this first message.
            get { return Error.Messages[0]; }
        }

        /// <summary>
        /// The session that the provided log messages are from
        /// </summary>
        /// <remarks>
        /// All log messages in an issue must be from the same session.
        /// </remarks>
        public ISession Session
        {
            get { return FirstMessage.Session; }
        }

        //Internal members
        private ILog Log { get; set; }

        public void Submit(AddInController controller, Mapping target)
        {
            Log.Verbose(LogCategory, "Submitting new or updated error information to server", "Fingerprint: {0}\r\n", Error.Fingerprint);

            // A null or empty result sends the error down the create path. Any match sends it to
            // update.
            var issues = controller.FindIssuesByFingerprint(target.ProjectId, Error.Fingerprint);
            
            // If there is no issue with this fingerprint, create one.
            if ((issues == null)||(issues.Count == 0))
            {
                Log.Information(LogCategory, "Submitting as new issue because no existing issue could be found with the fingerprint", "Fingerprint: {0}\r\n", Error.Fingerprint);
                SubmitNew(controller, target);
            }
            else
            {
                Log.Information(LogCategory, "Submitting as an update because an existing issue matched the fingerprint", "Fingerprint: {0}\r\n", Error.Fingerprint);
                SubmitUpdate(controller, issues, target);
            }
        }

        /// <summary>
        /// Create a new issue containing information about this session with all the appropriate links.
        /// </summary>
        private void SubmitNew(AddInController controller, Mapping target)
        {
            // The formatter is built on the first message, so the new description details that
            // message alone and only counts the rest.
            var messageFormatter = new LogMessageFormatter(FirstMessage);

            var issueDto = new IssueDto();

            var issueController = new IssueController(controller, issueDto);

            issueDto.Entity.Title = messageFormatter.GetTitle(LogMessageFormatter.MaxTitleLength);
            issueDto.Entity.Description = messageFormatter.GetNewEvent(Error);

            issueDto.Entity.ProjectId = target.ProjectId;

            // A component id of zero means none, so no component is added.
            if (target.ComponentId != 0)
            {
                issueDto.Entity.AddComponent(target.ComponentId);
            }

            // A zero id in the mapping means unset and falls back to id 1. Type, priority and
            // severity all follow this rule.
            issueDto.Entity.TypeId = target.IssueTypeId == 0 ? 1 : target.IssueTypeId;
            issueDto.Entity.PriorityId = target.PriorityId == 0 ? 1 : target.PriorityId;

            issueDto.Entity.SeverityId = target.SeverityId == 0 ? 1 : target.SeverityId;

            issueDto.Entity.ResolutionId = controller.DefaultIssueResolution;
            issueDto.Entity.StatusId = controller.DefaultIssueStatus;
            issueDto.Entity.ReportedBy = controller.User.Entity.Id;

            //Add the default Garvatec fields - we need a tag
            issueController.AddCustomField("Garvatec Tag", "true");

            //Add the fingerprint info so we can match up future errors to this issue
            issueController.AddCustomField("Garvatec Fingerprint", Error.Fingerprint);

            //Add the session id as a custom field
            issueController.AddCustomField("Garvatec Session Ids", Session.Id.ToString());

            //Add the error count
            issueController.AddCustomField("Garvatec Error Count", Error.Messages.Count.ToString());

            //And the session count is always 1 to start.
            issueController.AddCustomField("Garvatec Session Count", "1");

            //Top version is the current version since its the only one we know about.
            issueController.AddCustomField("Garvatec Top Version", Session.Summary.ApplicationVersion.ToString());

            //add the version field - note that we're just setting the ID numbers, this add doesn't require
            //us to look up the texts that go with these for the API to work
            issueController.MapIssueVersion(target.VersionId);

            // Create returns a new DTO. The schema update below reads the project id from that
            // returned DTO, not from the one built above.
            issueDto = controller.ServiceManager.Item.Create(issueDto.Entity);

            //Update the status whenever we create a new Issue so that we update statuses that might be missing.
            controller.UpdateProjectSchema(issueDto.Entity.ProjectId);

            //clear the cache because we just created an issue.
            controller.ResetIssueList();

            Log.Information(LogCategory, "Completed new issue submission", "Fingerprint: {0}\r\nProjectId: {1}\r\nComponentId: {2}", Error.Fingerprint, target.ProjectId, target.ComponentId);
        }

        /// <summary>
        /// Update an issue to include new information about this session.
        /// </summary>
        private void SubmitUpdate(AddInController controller, IList<IssueDto> issues, Mapping target)
        {
            // Only the first match is updated. Any further issues with the same fingerprint are
            // left untouched.
            var issueDto = issues[0];
            var issueController = new IssueController(controller, issueDto);

            //---- First look to see if this session is already on the issue.
            //we prevent adding the same session twice automatically.
            CustomFieldDataDto sessionsCustomHistory = issueController.GetCustomField("Garvatec Session Ids");

            // A session already recorded returns before any count or field changes, so the same
            // session is not counted twice.
            if ((sessionsCustomHistory != null) && (string.IsNullOrEmpty(sessionsCustomHistory.Entity.Data) == false))
            {
                if (sessionsCustomHistory.Entity.Data.Contains(Session.Id.ToString()))
                {
                    return; //no new information, we quit.
                }
            }

            // Checked after the session test and before any change, so a refused issue gets no
            // counts, versions or description.
            if (controller.IssueUpdatable(issueDto) == false)
            {
                return;
            }

            // Session id, session count and error count advance together. Each later session adds
            // its own message count to the error count.
            issueController.AddSessionId(Session.Id);
            issueController.AddToCount("Garvatec Session Count", 1);
            issueController.AddToCount("Garvatec Error Count", Error.Messages.Count);

            //OK, now we'll update additional information on the issue.
            var messageFormatter = new LogMessageFormatter(FirstMessage);

            //Version is new
            CustomFieldDataDto versionHistory = issueController.GetCustomField("Garvatec Top Version");
            
            System.Version newestKnown;

            if ((versionHistory != null) && (string.IsNullOrEmpty(versionHistory.Entity.Data) == false))
            {
                // The stored text must parse as a System.Version. An empty or missing field counts
                // as 0.0, so any real version is newer.
                newestKnown = new System.Version(versionHistory.Entity.Data);
            }
            else
            {
                newestKnown = new System.Version();
            }

            string newVersionHtml = null;

            //The top version we keep tracking in a custom field is independent of the versions set as association to the issue in the API.
            if (Session.Summary.ApplicationVersion > newestKnown)
            {
                // A missing field is added. An existing one is written to the server at once
                // through CustomFieldDataUpdate, separately from the Item.Update below.
                if (versionHistory == null)
                {
                    versionHistory = issueController.AddCustomField("Garvatec Top Version", Session.Summary.ApplicationVersion.ToString());
                }
                else
                {
                    versionHistory.Entity.Data = Session.Summary.ApplicationVersion.ToString();
                    controller.ServiceManager.Item.CustomFieldDataUpdate(new CustomFieldData(versionHistory.Entity));
                }
                
                newVersionHtml = messageFormatter.GetRecurrenceLaterVersionEvent(Error);

                Log.Verbose(LogCategory, "Updating latest version information on existing issue", "This new instance has a higher version number than any previous occurence so we'll update the high water mark on the server.\r\nPrevious Version: {0}\r\nThis Version: {1}", newestKnown, Session.Summary.ApplicationVersion);

                //If the issue was closed, we would want to change that to open in this case because its happening in a newer version.

                if (controller.IssueIsResoved(issueDto))
                {
                    Log.Information(LogCategory, "Reopening issue because it has shown up in a new version", "Previous Resolution: {0}\r\nPrevious Version: {1}\r\nThis Version: {2}", issueDto.Entity.ResolutionId, newestKnown, Session.Summary.ApplicationVersion);

                    // Only the resolution is reset to the default. The status is left as it was.
                    issueDto.Entity.ResolutionId = controller.DefaultIssueResolution;
                }
            }
            else if (Session.Summary.ApplicationVersion != newestKnown)
            {
                Log.Verbose(LogCategory, "No additional description of issue because its from an old version", "This new instance has a lower version number than one or more previous occurrences, so we won't add to the description.\r\nPrevious Version: {0}\r\nThis Version: {1}", newestKnown, Session.Summary.ApplicationVersion);
            }

            // newVersionHtml is set only for a newer version, so equal and older versions leave
            // the description untouched.
            if (string.IsNullOrEmpty(newVersionHtml) == false)
            {
                // Appends after a CRLF so each newer-version block follows the earlier text. An
                // empty description is replaced outright.
                issueDto.Entity.Description = string.IsNullOrEmpty(issueDto.Entity.Description) ? newVersionHtml : issueDto.Description + "\r\n" + newVersionHtml;
            }

            //add the version field - note that we're just setting the ID numbers, this add doesn't require
            //us to look up the texts that go with these for the API to work
            issueController.MapIssueVersion(target.VersionId);

            // Sends the entity with any reset resolution and appended description.
            controller.ServiceManager.Item.Update(issueDto.Entity);

            //Update the status whenever we create or update an issue so that we update statuses that might be missing.
            controller.UpdateProjectSchema(issueDto.Entity.ProjectId);

            Log.Information(LogCategory, "Completed issue update submission", "Fingerprint: {0}", Error.Fingerprint);
        }
    }
}
