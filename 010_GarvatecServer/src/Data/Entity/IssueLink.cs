using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents a external link (link) to an potentially related external resource some other system. (e.g. external bug tracking or helpdesk system).
    /// </summary>
    public class IssueLink
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public IssueLink()
        {
        }

        /// <summary>
        /// The unique identifier for the link
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The unique identifier of the issue to which this link pertains
        /// </summary>
        public Guid IssueId { get; set; }
        /// <summary>
        /// The unique identifier of the issue-type for this link, see <see cref="IssueLinkType"/>
        /// </summary>
        public Guid TypeId { get; set; }
        /// <summary>
        /// A descriptive caption for this link.
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// Any formatting of the data requires a UrlFormat on the link type.
        /// </summary>
        public string Value { get; set; }

        #region Relationships

        /// <summary>
        /// The issue to which this link pertains
        /// </summary>
        public virtual Issue Issue { get; set; }
        /// <summary>
        /// The link type of this link
        /// </summary>
        public virtual IssueLinkType Type { get; set; }

        #endregion
    }
}
