namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// This entity exists solely as a way to find out what RulesVersion we are at
    /// </summary>
    public class RulesVersion
    {
        ///<summary>
        ///This is the last version value - originally in the migration document as RulesVersion but that was a reserved word in entity framework
        /// </summary>
        public long LastVersion { get; set; }
    }
}
