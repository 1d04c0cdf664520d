using System.Xml.Serialization;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// The settings that are saved and restored between application sessions.
    /// </summary>
    [XmlRootAttribute("logMessageSearchUserConfig")]
    public class UserConfig
    {
        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public UserConfig()
        {
            //these are the only defaults that cannot be zero.
            UseIntegratedAuthentication = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use integrated authentication for the database.
        /// </summary>
        [XmlElement("useIntegratedAuthentication")]
        public bool UseIntegratedAuthentication { get; set; }

        #endregion
    }
}
