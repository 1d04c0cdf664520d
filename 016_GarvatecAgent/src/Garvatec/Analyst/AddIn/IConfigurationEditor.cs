using System;
using System.Windows.Forms;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// The dialog an add-in offers for editing its configuration (named by <see cref="GarvatecAddInAttribute.ConfigurationEditor"/>).
    /// </summary>
    public interface IConfigurationEditor : IDisposable
    {
        /// <summary>
        /// Lets the user edit the configuration.
        /// </summary>
        /// <param name="context">The add-in's context.</param>
        /// <param name="configuration">The configuration to edit; the host saves it when OK is returned.</param>
        /// <param name="initialConfiguration">True when the add-in is being configured for the first time.</param>
        DialogResult EditConfiguration(IAddInContext context, IAddInConfiguration configuration, bool initialConfiguration);
    }
}
