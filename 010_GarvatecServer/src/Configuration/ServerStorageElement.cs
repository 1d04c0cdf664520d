/*
 * Exposes one optional string setting, dataPath, from a configuration section; when the attribute
 * is absent the getter returns its declared default.
 */
using System.Configuration;

namespace Garvatec.Server.Configuration
{
    public class ServerStorageElement : ConfigurationSection
    {
        [ConfigurationProperty("dataPath", DefaultValue = "", IsRequired = false)]
        public string DataPath
        {
            get
            {
                return (string)this["dataPath"];
            }
            set
            {
                this["dataPath"] = value;
            }
        }

    }//ServerStorageElement
}
