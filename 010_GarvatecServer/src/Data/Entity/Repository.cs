using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Holds the settings of the repository.
    /// </summary>
    public class Repository
    {
        /// <summary>
        /// The unique ID for this repository
        /// </summary>
        public Guid Id { get; set; }

        #region Repository Settings

        /// <summary>
        /// Controls the default setting for Auto Prune.
        /// </summary>
        public Boolean AutoPruneData { get; set; }

        /// <summary>
        /// The default setting for Maximum Size (in Bytes) for the Auto Prune.
        /// </summary>
        public long MaximumSizeBytes { get; set; }

        /// <summary>
        /// The default setting for Minimum Age (in days) for Auto Prune.
        /// </summary>
        public int MinimumAgeDays { get; set; }

        /// <summary>
        /// The default setting for  Maximum Age (in days) for Auto Prune.
        /// </summary>
        public int MaximumAgeDays { get; set; }

        /// <summary>
        /// The number of client repositories that are allowed to be stored by a Garvatec Server.
        /// This applies to client initiated repository uploads.
        /// </summary>
        public int ClientRepositoryLimit { get; set; }

        /// <summary>
        /// Hashed password used to validate client initiated uploads.
        /// Set to empty string to disable client-initiated uploads.
        /// </summary>
        public String ClientRepositoryPassword { get; set; }

        #endregion

        #region Session Classification

        /// <summary>
        /// The current default time zone as a TimeZoneInfo CODE.
        /// </summary>
        public String DefaultTimeZoneCode { get; set; }

        /// <summary>
        /// If known, the actual environment for the associated repository. The title of the repository will be
        /// inferred from the environment - the Caption attribute of the instance.
        /// </summary>
        public Guid? DefaultEnvironmentId { get; set; }
        /// <summary>
        /// Defines the default collection promotion level that will be used for categorizing application sessions.
        /// Sessions from this level receive none the default environment or promotion level settings.
        /// </summary>
        public Guid? DefaultPromotionLevelId { get; set; }

        /// <summary>
        /// The associated environment object, if the DefaultEnvironmentId has been set.
        /// </summary>
        public virtual Environment Environment { get; set; }

        /// <summary>
        /// The associated promotion level object, if the DefaultPromotionLevelId has been set.
        /// </summary>
        public virtual PromotionLevel PromotionLevel { get; set; }
        #endregion
    }
}
