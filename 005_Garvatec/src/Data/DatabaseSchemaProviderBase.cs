namespace Garvatec.Data
{
    /// <summary>
    /// A base class for providing access to database schedemas in an storage-technology independent manner.  Partial implementation
    /// to be completed by inheriting classes and module-specific partial instances, as needed.
    /// </summary>
    public class DatabaseSchemaProviderBase
    {
        #region Constructors

        /// <summary />
        public DatabaseSchemaProviderBase()
        { }

        #endregion
    }
}
