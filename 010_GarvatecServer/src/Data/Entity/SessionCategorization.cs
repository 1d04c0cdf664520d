using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Holds the environment and promotion level chosen for sessions of one application version.
    /// Either can be null when it is not known.
    /// </summary>
    public class SessionCategorization
    {
        /// <summary>
        /// The unique ID for this session categorization entity
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The application version that this categorization applies to. It is required, unlike the
        /// environment and promotion level.
        /// </summary>
        public Guid ApplicationVersionId { get; set; }
        /// <summary>
        /// A runtime generated values that identifies the promotion level of the session.
        /// </summary>
        public Guid? PromotionLevelId { get; set; }

        /// <summary>
        /// A runtime generated value that identifies the environment of the session.
        /// </summary>
        public Guid? EnvironmentId { get; set; }

        /// <summary>
        /// Navigation properties for the three ids above. Environment and PromotionLevel are null
        /// when their ids are null.
        /// </summary>
        public virtual ApplicationVersion ApplicationVersion { get; set; }

        public virtual Environment Environment { get; set; }

        public virtual PromotionLevel PromotionLevel { get; set; }
    }
}
