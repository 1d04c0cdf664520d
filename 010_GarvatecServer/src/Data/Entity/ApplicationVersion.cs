using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// One version of an application, kept as its four numeric parts so the store can order versions.
    /// </summary>
    public class ApplicationVersion
    {
        /// <summary>The key of the version.</summary>
        public Guid Id { get; set; }

        /// <summary>The key of the application.</summary>
        public Guid ApplicationId { get; set; }

        /// <summary>The major part of the version.</summary>
        public int Major { get; set; }

        /// <summary>The minor part of the version.</summary>
        public int Minor { get; set; }

        /// <summary>The build part of the version.</summary>
        public int Build { get; set; }

        /// <summary>The revision part of the version.</summary>
        public int Revision { get; set; }

        /// <summary>The version as the agent reported it.</summary>
        public string Version { get; set; }

        /// <summary>The version as it is shown to users.</summary>
        public string DisplayVersion { get; set; }

        /// <summary>A caption given to the version (for example a release name).</summary>
        public string Caption { get; set; }

        /// <summary>The key of the release type of the version.</summary>
        public Guid? ReleaseTypeId { get; set; }

        /// <summary>The key of the promotion level of the version.</summary>
        public Guid? PromotionLevelId { get; set; }

        /// <summary>The version as a <see cref="System.Version"/>, built from its four parts.</summary>
        public Version NativeVersion
        {
            get { return new Version(Math.Max(Major, 0), Math.Max(Minor, 0), Math.Max(Build, 0), Math.Max(Revision, 0)); }
        }

        /// <summary>The application the version belongs to.</summary>
        public virtual Application Application { get; set; }

        /// <summary>The release type of the version.</summary>
        public virtual ReleaseType ReleaseType { get; set; }

        /// <summary>The promotion level of the version.</summary>
        public virtual PromotionLevel PromotionLevel { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.IsNullOrEmpty(DisplayVersion) ? Version : DisplayVersion;
        }
    }
}
