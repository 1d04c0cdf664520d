using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Release Types are a user definable system for categorizing applications based on their primary use.  Release Types apply to ApplicationVersions.
    /// </summary>
    public class ReleaseType : ICategory
    {
        /// <summary>
        /// Both collections start empty, so related rows can be added to a new release type without
        /// null checks.
        /// </summary>
        public ReleaseType()
        {
            ApplicationVersions = new HashSet<ApplicationVersion>();
            SessionFilters = new HashSet<SessionFilter>();
        }

        /// <summary>
        /// The unique ID for this release type
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The short name for this release type
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// The user defined sequence in which release types should be displayed
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// The caption for this release type
        /// </summary>
        public String Caption { get; set; }

        /// <summary>
        /// The full description for this release type
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// If a ApplicationVersions is assigned this Release Type it gets set to match the ApplicationVersions Release Type.  Also whenever a new session comes in that matches this ApplicationVersions.
        /// </summary>
        public virtual ICollection<ApplicationVersion> ApplicationVersions { get; set; }

        /// <summary>
        /// Filters restricted to this release type, which CalculateCaption shows as a "releases of"
        /// prefix.
        /// </summary>
        public virtual ICollection<SessionFilter> SessionFilters { get; set; }
    }
}
