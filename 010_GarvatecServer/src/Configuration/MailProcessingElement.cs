/*
 * Maps three integer settings of a configuration section onto typed properties that read and write
 * through the ConfigurationSection indexer. Each setting is optional, and its declared default is
 * used when the attribute is absent: checkInterval 15 and mailboxConfigCheckInterval 60, both
 * limited to 1–86400, and workerThreads 2, limited to 1–16.
 */
using System.Configuration;

namespace Garvatec.Server.Configuration
{
    public class MailProcessingElement : ConfigurationSection
    {
        [IntegerValidator(MinValue = 1, MaxValue = 86400)]
        [ConfigurationProperty("checkInterval", DefaultValue = "15", IsRequired = false)]
        public int CheckInterval
        {
            get
            {
                // The direct int cast works because the property is declared as an int, so the
                // string default "15" arrives already converted.
                return (int)this["checkInterval"];
            }
            set
            {
                this["checkInterval"] = value;
            }
        }

        [ConfigurationProperty("mailboxConfigCheckInterval", DefaultValue = "60", IsRequired = false)]
        [IntegerValidator(MinValue = 1, MaxValue = 86400)]
        public int MailboxConfigCheckInterval
        {
            get
            {
                return (int)this["mailboxConfigCheckInterval"];
            }
            set
            {
                this["mailboxConfigCheckInterval"] = value;
            }
        }

        [ConfigurationProperty("workerThreads", DefaultValue = "2", IsRequired = false)]
        [IntegerValidator(MinValue = 1, MaxValue = 16)]
        public int WorkerThreads
        {
            get
            {
                return (int)this["workerThreads"];
            }
            set
            {
                this["workerThreads"] = value;
            }
        }

    }//MailProcessingElement
}
