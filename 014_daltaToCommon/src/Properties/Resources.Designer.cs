namespace daltaTo.Common.Properties
{
    using System.Resources;

    /// <summary>
    /// The library's message texts, read from Resources.resx for the current UI culture.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        /// <summary>
        /// Gets the manager of the embedded resources, created on first use.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("daltaTo.Common.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceManager;
            }
        }

        /// <summary>Only a value of type {0} can be converted.</summary>
        internal static string ExceptionCanNotConvertType
        {
            get { return ResourceManager.GetString("ExceptionCanNotConvertType"); }
        }

        /// <summary>The type '{0}' cannot be loaded.</summary>
        internal static string ExceptionInvalidType
        {
            get { return ResourceManager.GetString("ExceptionInvalidType"); }
        }

        /// <summary>The type {0} does not name its configuration element through a ConfigurationElementTypeAttribute.</summary>
        internal static string ExceptionNoConfigurationElementAttribute
        {
            get { return ResourceManager.GetString("ExceptionNoConfigurationElementAttribute"); }
        }

        /// <summary>The configuration element {0} has no type attribute.</summary>
        internal static string ExceptionNoTypeAttribute
        {
            get { return ResourceManager.GetString("ExceptionNoTypeAttribute"); }
        }

        /// <summary>The value must not be null or empty.</summary>
        internal static string ExceptionStringNullOrEmpty
        {
            get { return ResourceManager.GetString("ExceptionStringNullOrEmpty"); }
        }
    }
}
