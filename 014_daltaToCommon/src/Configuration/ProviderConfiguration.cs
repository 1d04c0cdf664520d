using System;
using System.Configuration;

namespace daltaTo.Common.Configuration
{
    /// <summary>
    /// Base class for the configuration of providers which can use custom named attributes in their corresponding <see cref="ConfigurationElement"/>s.
    /// </summary>
    /// <typeparam name="TProvider">The provider type.</typeparam>
    public abstract class ProviderConfiguration<TProvider> : ConfigurationElement
    {
        /// <summary>
        /// Gets the type of the provider in this element. By design time, the provider is not instanciated, so its settings are collected according to <see cref="Type"/>.
        /// </summary>
        /// <value>
        /// The <see cref="Type"/> of this provider.
        /// </value>
        public abstract Type Type { get; }

        /// <summary>
        /// Creates the provider described by this configuration.
        /// </summary>
        /// <returns>The provider.</returns>
        public abstract TProvider CreateProvider();
    }
}
