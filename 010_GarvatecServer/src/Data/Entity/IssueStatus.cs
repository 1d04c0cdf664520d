using System;
using System.Linq.Expressions;

using Garvatec.Monitor;
using Garvatec.Server.Data;
namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents the different types of issue status, whether the issue is new, active, resolved, or suppressed.
    /// </summary>
    public class IssueStatus
    {
        private Data.IssueStatus m_Value;
        /// <summary>
        /// Default Constructor
        /// </summary>
        public IssueStatus()
        {
        }

        /// <summary>
        /// Provides a strongly-typed version of the name, as an enumeration
        /// </summary>
        public Data.IssueStatus Value
        {
            get
            {
                lock (this)
                {
                    // Zero marks an unparsed value, so the enum's 0 member (if it has one) is
                    // never cached. The lock keeps concurrent first reads from parsing at the same
                    // time.
                    if (m_Value == 0)
                    {
                        // The parse ignores case, but the query expressions below compare names
                        // exactly. So a stored name must match both the enum member and the
                        // lower-case literals.
                        m_Value = (Data.IssueStatus)Enum.Parse(typeof(Data.IssueStatus), Name, true);
                    }
                }

                return m_Value;
            }
        }

        /// <summary>
        /// The unique identifier for this issue status
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The descriptive name for this status, see <see cref="Data.IssueStatus"/>, for canonical values.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The sequence in which this status should be used (least to most)
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// The user-visible name to display for this status
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// The explanation of what it means for an issue to have this status.
        /// </summary>
        public string Description { get; set; }

        #region Enumerations

        /// <summary>
        /// An expression identifying New issues for the SQL provider
        /// </summary>
        public static Expression<Func<IssueStatus, bool>> IsNew()
        {
            return (s => (s.Name == "new"));
        }

        /// <summary>
        /// An expression identifying Active issues for the SQL provider
        /// </summary>
        public static Expression<Func<IssueStatus, bool>> IsActive()
        {
            return (s => (s.Name == "active"));
        }

        /// <summary>
        /// An expression identifying Resolved issues for the SQL provider
        /// </summary>
        public static Expression<Func<IssueStatus, bool>> IsResolved()
        {
            return (s => (s.Name == "resolved"));
        }

        /// <summary>
        /// An expression identifying Suppressed issues for the SQL provider
        /// </summary>
        public static Expression<Func<IssueStatus, bool>> IsSuppressed()
        {
            return (s => (s.Name == "suppressed"));
        }

        /// <summary>
        /// Enpression for Open Issue 
        /// Defines Open as New or Active (or "Not Resolved or Supressed"
        /// </summary>
        /// <returns></returns>
        public static Expression<Func<IssueStatus, bool>> IsOpen()
        {
            // Open means new or active. Any other stored status name counts as not open.
            return (s => s.Name == "active" || s.Name == "new");
        }
        #endregion
    }
}
