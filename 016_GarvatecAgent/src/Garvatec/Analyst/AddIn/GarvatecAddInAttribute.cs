using System;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// Marks the controller class of an add-in assembly; the host loads only public classes carrying it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class GarvatecAddInAttribute : Attribute
    {
        private readonly string m_Caption;

        /// <summary>
        /// Marks an add-in controller with the caption shown to users.
        /// </summary>
        /// <param name="caption">The display name of the add-in.</param>
        public GarvatecAddInAttribute(string caption)
        {
            m_Caption = caption;
        }

        /// <summary>
        /// The display name of the add-in.
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
        }

        /// <summary>
        /// A longer description of what the add-in does.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The type implementing <see cref="IConfigurationEditor"/> that edits the add-in's configuration, or null for none.
        /// </summary>
        public Type ConfigurationEditor { get; set; }

        /// <summary>
        /// The serializable type of the configuration kept for every user of the computer, or null for none.
        /// </summary>
        public Type MachineConfiguration { get; set; }

        /// <summary>
        /// The serializable type of the configuration shared by everyone using the repository, or null for none.
        /// </summary>
        public Type CommonConfiguration { get; set; }

        /// <summary>
        /// The serializable type of the configuration kept for each user, or null for none.
        /// </summary>
        public Type UserConfiguration { get; set; }

        /// <summary>
        /// The serializable type of the configuration the Hub hands out, or null for none.
        /// </summary>
        public Type HubConfiguration { get; set; }
    }
}
