using System;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// Records that represent the various user types
    /// </summary>
    public class CommonUserType
    {
        /// <summary>
        /// The unique ID of the user type
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the user type.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// A sequence number to use to sort the types in display.
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// A caption for the user type
        /// </summary>
        public string Caption { get; set; }
        
        /// <summary>
        /// A description of the user type
        /// </summary>
        public string Description { get; set; }
    }
}
