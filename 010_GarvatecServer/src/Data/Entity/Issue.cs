using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

using Garvatec.Monitor;
using Garvatec.Server.Data;
using Garvatec.Server.Web;
namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// An issue identified with Loupe, usually encompassing a single code bug that can be fixed
    /// </summary>
    public class Issue
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public Issue()
        {
            // Navigation collections start as empty sets so callers can add events, links and
            // notes to a new issue before it is saved, without a null check.
            Events = new HashSet<SessionEvent>();
            Links = new HashSet<IssueLink>();
            Notes = new HashSet<IssueNote>();
            // Both timestamps start as default DateOffset instances rather than null, so a new
            // issue always has a value to read until the real times are assigned.
            UpdatedOn = new DateOffset();
            AddedOn = new DateOffset();
        }

        /// <summary>
        /// The unique identifier for this issue
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The unique identifier of the application to which this issue pertains
        /// </summary>
        public Guid ApplicationId { get; set; }
        /// <summary>
        /// The Optimistic Concurrency Marker
        /// </summary>
        public long Version { get; set; }
        /// <summary>
        /// The descriptive name for this issue, used when referencing this issue for support purposes and by the
        /// Loupe rules engine
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// A descriptive caption for this issue
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// A detailed description of the nature and frequency of the issue, suitable
        /// for a competent developer to completely understand the nature of the issue
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// A detailed description of any anticipated work-around to this issue, if any,
        /// that will permit application operation until the issue is formally resolved by a
        /// code fix.
        /// </summary>
        public string Workaround { get; set; }
        /// <summary>
        /// Is the entire issue of a non-sensitive nature that could be freely shared with a client
        /// </summary>
        public bool IsPublic { get; set; }
        /// <summary>
        /// A non-sensitive caption for this issue that can safely be communicated with a client
        /// </summary>
        public string PublicCaption { get; set; }
        /// <summary>
        /// A vague description of the nature of this issue that includes no proprietary internal information 
        /// (such as source code excerpts, file names, class names, module names, function names, etc.)
        /// </summary>
        public string PublicDescription { get; set; }
        /// <summary>
        /// A vague description of any anticipated work-around to this issue, if any,
        /// that includes no proprietary internal information (such as source code excerpts, 
        /// file names, class names, module names, function names, etc.)
        /// </summary>
        public string PublicWorkaround { get; set; }
        /// <summary>
        /// The current unique identifier for the status of this issue (see <see cref="IssueStatus"/>)
        /// </summary>
        public Guid StatusId { get; set; }
        /// <summary>
        /// The unique identifier of the specific version in which this issue will be fixed
        /// </summary>
        public Guid? FixedInVersionId { get; set; }
        /// <summary>
        /// The unique identifier of the user to whom this issue is assigned, if any
        /// </summary>
        public Guid? AssignedUserId { get; set; }
        /// <summary>
        /// The unique identifier for the user that added this issue to the database
        /// </summary>
        public Guid AddedUserId { get; set; }
        /// <summary>
        /// The unique identifier for the user that last updated this issue
        /// </summary>
        public Guid UpdatedUserId { get; set; }
        /// <summary>
        /// The number of sessions the issue has occurred in
        /// </summary>
        public int SessionCount { get; set; }
        /// <summary>
        /// The number of unique client hosts (computers) the issue has occurred on
        /// </summary>
        public int ClientHostCount { get; set; }
        /// <summary>
        /// The date and time this issue was last updated
        /// </summary>
        public DateOffset UpdatedOn { get; set; }
        /// <summary>
        /// The date and time this issue was first added to Loupe
        /// </summary>
        public DateOffset AddedOn { get; set; }


        #region Relationships

        /// <summary>
        /// The application to which this issue pertains
        /// </summary>
        public virtual Application Application { get; set; }
        /// <summary>
        /// The specific version in which this issue is planned to be fixed
        /// </summary>
        public virtual ApplicationVersion FixedIn { get; set; }
        /// <summary>
        /// The user that added this issue
        /// </summary>
        public virtual UserProfile AddedBy { get; set; }
        /// <summary>
        /// The user to whom this issue is assigned
        /// </summary>
        public virtual UserProfile AssignedTo { get; set; }
        /// <summary>
        /// The user that last updated this issue (and its notes, links, etc)
        /// </summary>
        public virtual UserProfile UpdatedBy { get; set; }
        /// <summary>
        /// Collection of Events that triggerd this issue
        /// </summary>
        public virtual ICollection<SessionEvent> Events { get; set; }
        /// <summary>
        /// The current status of this issue
        /// </summary>
        public virtual IssueStatus Status { get; set; }

        /// <summary>
        /// Collection of Issue Links related to this Issue
        /// </summary>
        public virtual ICollection<IssueLink> Links { get; set; }

        /// <summary>
        /// Collection of Issue Notes related to this Issue
        /// </summary>
        public virtual ICollection<IssueNote> Notes { get; set; }

        #endregion

        #region Enumerations

        /// <summary>
        /// An expression identifying New issues for the SQL provider
        /// </summary>
        public static Expression<Func<Issue, bool>> IsNew()
        {
            // Status names are compared as lower-case literals. Inside a query the provider
            // decides how this comparison is done, so it must match the names as they are stored.
            return (i => (i.Status.Name == "new"));
        }
        
        /// <summary>
        /// An expression identifying Active issues for the SQL provider
        /// </summary>
        public static Expression<Func<Issue, bool>> IsActive()
        {
            // This is the same literal as IssueStatus.IsActive and IsOpen. If a status name
            // changes, all of them must be changed together.
            return (i => (i.Status.Name == "active"));
        }
        #endregion

        /// <summary>
        /// Marks the specified issue as open
        /// </summary>
        /// <param name="repository">The central repository</param>
        /// <param name="issueId">The identifier for the issue</param>
        /// <param name="systemNote">The note to include with the activity stream when opening the issue.</param>
        /// <param name="userNote">The optional note to include with the note stream.</param>
        /// <param name="auditUserId">The user making this change</param>
        public static void ReOpen(CentralRepository repository, Guid issueId, string systemNote, string userNote, Guid auditUserId)
        {
            // The repository is checked before logging, because the log call below would otherwise
            // format a null repository instead of failing fast.
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }
            Log.Write(Analyst.Data.LogMessageSeverity.Verbose, "Loupe.Server.Repository", "Reopening issue", "Repository: {0}\r\nIssue Id: {1}\r\nSystem Note: {2}", repository, issueId, systemNote);
            // All state changes and notes are made by the repository. This method only checks the
            // argument and logs.
            repository.ReopenIssue(issueId, systemNote, userNote, auditUserId);
        }

        /// <summary>
        /// Adds a new issue with the specified information
        /// </summary>
        /// <param name="repository">The central repository</param>
        /// <param name="sessionEventIds">At least one application event identifier must be specified.  These will be associated with the issue</param>
        /// <param name="openByRule">If true the issue will be created "Active", otherwise "New"</param>
        /// <param name="caption">The caption to associate with the new issue.</param>
        /// <param name="description">The description to associate with the new issue.</param>
        /// <param name="workaround">The workaround to associate with the new issue.</param>
        /// <param name="isPublic">True if the new issue is public, false otherwise.</param>
        /// <param name="publicCaption">The public caption to associate with the new issue.</param>
        /// <param name="publicDescription">The public description to associate with the new issue.</param>
        /// <param name="publicWorkaround">The public workaround to associate with the new issue.</param>
        /// <param name="systemNote">The note to associate with the activity stream for the new issue.</param>
        /// <param name="assignedUserId">The optional user ID to which the issue should be assigned.</param>
        /// <param name="auditUserId">The user making this change</param>
        /// <returns></returns>
        public static Guid Add(CentralRepository repository, IList<Guid> sessionEventIds, bool openByRule, string caption, string description, string workaround,
            bool isPublic, string publicCaption, string publicDescription, string publicWorkaround,
             string systemNote, Guid? assignedUserId, Guid auditUserId)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            // An empty list fails with the same ArgumentNullException as a null list, because the
            // first event is required to create the issue.
            if ((sessionEventIds == null) || (sessionEventIds.Count == 0))
            {
                throw new ArgumentNullException("sessionEventIds");
            }

            Log.Write(Analyst.Data.LogMessageSeverity.Verbose, "Loupe.Server.Repository", "Adding new issue",
                      "Repository: {0}\r\nCaption: {1}\r\nFirst Application Event Id: {2}",
                      repository, caption, sessionEventIds[0]);

            // Only the first event goes to AddIssue, which also records the system note. For
            // example, with three ids, index 0 creates the issue and indexes 1 and 2 are attached
            // by the loop below.
            Guid issueId = repository.AddIssue(sessionEventIds[0], openByRule ? Data.IssueStatus.Active : Data.IssueStatus.New, caption,
                                               description, workaround, isPublic, publicCaption, publicDescription,
                                               publicWorkaround, systemNote, assignedUserId, auditUserId);

            //now go through and add any other session events
            for (int index = 1; index < sessionEventIds.Count; index++)
            {
                // A null note is passed so that attaching the remaining events adds no further
                // activity entries beyond the one written at creation.
                repository.AddIssueSessionEvent(issueId, sessionEventIds[index], null, auditUserId);
            }

            Log.Write(Analyst.Data.LogMessageSeverity.Verbose, "Loupe.Server.Repository", "Successfully completed adding new issue",
                      "Repository: {0}\r\nIssue Id: {1}\r\nCaption: {2}\r\nFirst Application Event Id: {3}",
                      repository, issueId, caption, sessionEventIds[0]);

            return issueId;
        }

        /// <summary>
        /// Adds session events to an existing issue
        /// </summary>
        /// <param name="repository">The central repository</param>
        /// <param name="issueId">The issue to which the events should be added</param>
        /// <param name="sessionEventIds">The collection of events to add</param>
        /// <param name="auditUserId">The user making this change</param>
        public static void AddEvent(CentralRepository repository, Guid issueId, IList<Guid> sessionEventIds, Guid auditUserId)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            if ((sessionEventIds == null) || (sessionEventIds.Count == 0))
            {
                throw new ArgumentNullException("sessionEventIds");
            }

            Log.Write(Analyst.Data.LogMessageSeverity.Verbose, "Loupe.Server.Repository", "Adding application event to issue",
                      "Repository: {0}\r\nIssue: {1}\r\nFirst Application Event Id: {2}",
                      repository, issueId, sessionEventIds[0]);

            // The note is built once for the whole batch and pluralized from the count. For
            // example, a count of 1 gives "1 application event" and a count of 1200 gives "1,200
            // application events".
            string systemNote = string.Format("{0} added {1:N0} application event{2} to this issue",
                                              repository.GetUserName(auditUserId), sessionEventIds.Count,
                                              sessionEventIds.Count > 1 ? "s" : "");
            for (int index = 0; index < sessionEventIds.Count; index++)
            {
                repository.AddIssueSessionEvent(issueId, sessionEventIds[index], systemNote, auditUserId);
                // Clearing the note after the first call means only the first attached event
                // carries the batch note. The others are added with a null note.
                systemNote = null;
            }

            Log.Write(Analyst.Data.LogMessageSeverity.Verbose, "Loupe.Server.Repository", "Successfully completed adding new issue",
                      "Repository: {0}\r\nIssue Id: {1}\r\nFirst Application Event Id: {2}",
                      repository, issueId, sessionEventIds[0]);

        }

        /// <summary>
        /// The web link to the log event or issue
        /// </summary>
        /// <param name="baseUrl">the base URL</param>
        /// <returns></returns>
        public Uri Link(string baseUrl)
        {
            // The product and application names are URL-encoded, but Name is inserted as is.
            // baseUrl must end with a separator, because nothing is inserted between it and
            // "Issues". Application and its Product must be loaded, or this throws.
            return new Uri(string.Format("{0}Issues/View/{1}/{2}/{3}", baseUrl, UrlPartEncoder.Encode(Application.Product.Name), UrlPartEncoder.Encode(Application.Name), Name));
        }

        /// <summary>
        /// Queues an issue update notification event
        /// </summary>
        /// <param name="repository">The repository</param>
        /// <param name="auditUserId">The user making this change</param>
        public void QueueChangedEvent(CentralRepository repository, Guid auditUserId)
        {
            // All three Queue methods pass the entity type "issue" and the issue Id. They differ
            // only in the event name string, which the queue consumer must recognize.
            repository.AddQueuedEvent("issue", "issueUpdate", Id, auditUserId, false);
        }

        /// <summary>
        /// Queues an issue closed notification event
        /// </summary>
        /// <param name="repository">The repository</param>
        /// <param name="auditUserId">The user making this change</param>
        public void QueueClosedEvent(CentralRepository repository, Guid auditUserId)
        {
            repository.AddQueuedEvent("issue", "issueClosed", Id, auditUserId, false);
        }

        /// <summary>
        /// Queues an issue opened notification event
        /// </summary>
        /// <param name="repository">The repository</param>
        /// <param name="auditUserId">The user making this change</param>
        public void QueueOpenedEvent(CentralRepository repository, Guid auditUserId)
        {
            repository.AddQueuedEvent("issue", "issueOpened", Id, auditUserId, false);
        }
    }
}
