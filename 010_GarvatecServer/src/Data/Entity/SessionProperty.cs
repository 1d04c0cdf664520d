using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// A name/value pair that is attached to the session via our log message properties feature.
    /// </summary>
    public class SessionProperty
    {
        /// <summary>
        /// The property key and session key use the column names directly. Session_Detail is the
        /// session the pair belongs to.
        /// </summary>
        public System.Guid PK_Session_Property_Id { get; set; }
        public System.Guid FK_Session_Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    
        public virtual SessionDetail Session_Detail { get; set; }
    }
}
