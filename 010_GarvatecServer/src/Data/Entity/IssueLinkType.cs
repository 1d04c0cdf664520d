using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents the caption to use for descriptive information.
    /// </summary>
    public class IssueLinkType
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public IssueLinkType()
        {
        }

        /// <summary>
        /// The unique identifier for this application issue link type
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The descriptive name for this link type
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The sequence in which this link type should be displayed (least to most)
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// The caption to display in front of the link when rendered.
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// The descriptive text to be used for displaying this link in place of the raw URL and issue identifier.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Internal Use Only
        /// </summary>
        public string UrlFormat { get; set; }
    }
}
