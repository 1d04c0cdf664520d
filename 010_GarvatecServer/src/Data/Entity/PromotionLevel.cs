using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// PromotionLevels represent the assigned "Promotion Level" of a given session.  For example, if you run a nightly regression test, each noght the code may be promoted to a new level.
    /// Any promotion level you want to track must be specified in the metadata dictionary for the client session in the SessionStart message along with anything else you want to track.
    /// The SessionStart message is, of course, only set once at the very start of the application process (but it will get sent again with assemblies of the session if the connection is lost).
    /// </summary>
    public class PromotionLevel : ICategory
    {
        /// <summary>
        /// All four navigation collections start empty, so related rows can be added to a new level
        /// without null checks.
        /// </summary>
        public PromotionLevel()
        {
            ClientHosts = new HashSet<ClientHost>();
            SessionFilters = new HashSet<SessionFilter>();
            ApplicationVersions = new HashSet<ApplicationVersion>();
            SessionCategorizations = new HashSet<SessionCategorization>();
        }

        /// <summary>
        /// The unique ID for this promotion level name
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The short name for this promotion level
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// The user defined sequence in which promotion levels should be displayed
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// The caption for this promotion level
        /// </summary>
        public String Caption { get; set; }

        /// <summary>
        /// A full description for this promotion level
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// The ClientHosts that default to this promotion level
        /// </summary>
        public virtual ICollection<ClientHost> ClientHosts { get; set; }

        /// <summary>
        /// The SessionFilters that are based on this propotion level
        /// </summary>
        public virtual ICollection<SessionFilter> SessionFilters { get; set; }

        /// <summary>
        /// The ApplicationVersions that default to this promotion level
        /// </summary>
        public virtual ICollection<ApplicationVersion> ApplicationVersions { get; set; }

        /// <summary>
        /// The categorizations that reference this promotion level.
        /// </summary>
        public virtual ICollection<SessionCategorization> SessionCategorizations { get; set; }
    }
}
