namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Issue filter by status. But now includes all statuses.
    /// </summary>
    public enum IssueStatus
    {
        /// <summary>
        /// Active (open) issues which are Pending, Acknowledged, or Assigned.
        /// </summary>
        Active = 1,
        /// <summary>
        /// Resolved issues which are Deferred, Duplicate, Inactive, or Resolved.
        /// </summary>
        Resolved = 2,
        /// <summary>
        /// Closed issues.
        /// </summary>
        Closed = 4,
        /// <summary>
        /// All statuses (active, resolved, and closed).
        /// </summary>
        All = Active | Resolved | Closed
    }

    /// <summary>
    /// Issue filter by last updated date.
    /// </summary>
    public enum LastUpdatedFilter
    {
        /// <summary>
        /// No last updated date filter.
        /// </summary>
        None = 0,
        /// <summary>
        /// Last updated in the past one year.
        /// </summary>
        OneYear = 1,
        /// <summary>
        /// Last updated in the past three months.
        /// </summary>
        ThreeMonths = 2,
        /// <summary>
        /// Last updated in the past month.
        /// </summary>
        OneMonth = 3,
        /// <summary>
        /// Last updated in the past week.
        /// </summary>
        OneWeek = 4,
        /// <summary>
        /// Last updated in the past day.
        /// </summary>
        OneDay = 5,
    }

    /// <summary>
    /// Types of credentials.
    /// </summary>
    public enum CredentialsType
    {
        /// <summary>
        /// Basic authentication (user name and password).
        /// </summary>
        Password = 0,
        /// <summary>
        /// Authenticate using an API key.
        /// </summary>
        ApiKey = 1,
        /// <summary>
        /// Use built-in Windows Authentication without a password prompt.
        /// </summary>
        WindowsAuthentication = 2
    }

    /// <summary>
    /// An enumerator corresponding to the columns used in an issue list.
    /// </summary>
    public enum IssueListColumn
    {
        /// <summary>
        /// The person an issue was Assigned To.
        /// </summary>
        AssignedTo,
        /// <summary>
        /// The Component for an issue.
        /// </summary>
        Component,
        /// <summary>
        /// The Project for an issue.
        /// </summary>
        Project,
        /// <summary>
        /// When the issue was last updated.
        /// </summary>
        LastUpdated,
        /// <summary>
        /// The Priority for an issue.
        /// </summary>
        Priority,
        /// <summary>
        /// The Severity for an issue.
        /// </summary>
        Severity,
        /// <summary>
        /// The Status of an issue.
        /// </summary>
        Status,
        /// <summary>
        /// The Due Date of an issue
        /// </summary>
        DueDate,
        /// <summary>
        /// The Issue ID.
        /// </summary>
        IssueId,
        /// <summary>
        /// The Issue Title.
        /// </summary>
        Title,
        /// <summary>
        /// The top/latest Version an issue was reported against.
        /// </summary>
        TopVersion,
        /// <summary>
        /// Count of sessions associated with an issue.
        /// </summary>
        SessionCount,
        /// <summary>
        /// Count of errors associated with an issue.
        /// </summary>
        ErrorCount,
        /// <summary>
        /// Whether it is possible to have local sessions downloaded for an issue.
        /// </summary>
        HaveLocalSessions
    }

    /// <summary>
    /// The different ways to organize issues into logical categories.
    /// </summary>
    public enum IssueListView
    {
        /// <summary>
        /// None / do not display Group By headers.
        /// </summary>
        None,
        /// <summary>
        /// Group By Project.
        /// </summary>
        ByProject,
        /// <summary>
        /// Group By Severity.
        /// </summary>
        BySeverity,
        /// <summary>
        /// Group By Priority.
        /// </summary>
        ByPriority,
        /// <summary>
        /// Group By Assigned To.
        /// </summary>
        ByAssignedTo,
        /// <summary>
        /// Group By Update Date.
        /// </summary>
        ByUpdateDate,
        /// <summary>
        /// Group By Due Date.
        /// </summary>
        ByDueDate,
    }
}
