using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Lookup row naming an action that a session collection rule can take.
    /// </summary>
    public class SessionCollectionAction
    {
        /// <summary>
        /// The unique ID for this session collection action
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The short name for this session collection action
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// The user defined sequence in which the session collection actions should be displayed
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// The caption for this session collection action
        /// </summary>
        public String Caption { get; set; }

        /// <summary>
        /// The full description for this session collection action
        /// </summary>
        public String Description { get; set; }
    }
}
