using System;
using System.Xml;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Garvatec.Server.Configuration;

namespace Garvatec.Server.Data
{
	/// <summary>
	/// The multitenant configuration of the Garvatec Service
	/// </summary>
	public class MultitenantConfiguration
	{
		/// <summary>
		/// Create an instance of the multitenant configuration from the strongly typed configuration element.
		/// </summary>
		public MultitenantConfiguration(MultitenantElement configuration)
		{
			if (configuration == null)
				throw new ArgumentNullException("configuration");

			Initialize(configuration);
		}

		/// <summary>
		/// Create an instance of the multitenant configuration by loading the currently saved configuration from a node in the Garvatec configuration file.
		/// </summary>
		public MultitenantConfiguration(XmlNode garvatecNode)
		{
			// Starting from defaults means a missing multitenant node, or any missing attribute,
			// leaves the default value in place.
			MultitenantElement defaults = new MultitenantElement();
			Initialize(defaults);

			XmlNode multitenantNode = garvatecNode.SelectSingleNode("multitenant");

			if (multitenantNode != null)
			{
				// Each attribute falls back to its own default independently, so a node may set
				// just one of them.
				Enabled = ServerConfiguration.ReadValue<bool>(multitenantNode, "enabled", defaults.Enabled);
				ManagementConnectionString = ServerConfiguration.ReadValue<string>(multitenantNode, "managementConnectionString", defaults.ManagementConnectionString);
			}
		}

		/// <summary>
		/// Determines whether the system is set up to run in multitenant mode or standard mode. True if multitenant mode is desired, and false if standard mode is desired.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// The connection string or configuration name (e.g. "name=foo") to use to connect to the management repository. The data access settings for multitenant mode are typically read from your
		/// application configuration file (Web.config or App.config).
		/// </summary>
		public String ManagementConnectionString { get; set; }

		/// <summary>
		/// Save the multitenant configuration into a node in the Garvatec configuration file.
		/// </summary>
		public void Save(XmlNode garvatecNode)
		{
			MultitenantElement defaults = new MultitenantElement();
			// The element is built detached and is appended only under the condition below, so
			// Save adds at most one multitenant child per call.
			XmlNode multitenantNode = garvatecNode.OwnerDocument.CreateElement("multitenant");

			ServerConfiguration.WriteValue<bool>(multitenantNode, "enabled", Enabled, defaults.Enabled);
			ServerConfiguration.WriteValue<string>(multitenantNode, "managementConnectionString", ManagementConnectionString, defaults.ManagementConnectionString);

			//only save the new element if we have any non-default values to save
			if (multitenantNode.Attributes.Count > 0)
				garvatecNode.AppendChild(multitenantNode);
		}

		/// <summary>
		/// Load from the strongly typed configuration element.
		/// </summary>
		public void Load(MultitenantElement configuration)
		{
			if (configuration == null)
				throw new ArgumentNullException("configuration");

			Initialize(configuration);
		}

		/// <summary>
		/// A string describing the current state of the object instance
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// 1024 is only an initial capacity, and the builder grows if the connection string is
			// longer.
			StringBuilder description = new StringBuilder(1024);

			description.AppendLine("Multitenant Configuration:");
			description.AppendFormat("  Enabled: {0}\r\n", Enabled);
			description.AppendFormat("  Management Connection String: {0}\r\n", ManagementConnectionString);

			return description.ToString();
		}

		internal void Sanitize()
		{
		}

		/// <summary>
		/// Shared by the element constructor and Load, so both replace every setting instead of
		/// merging with earlier values.
		/// </summary>
		private void Initialize(MultitenantElement configuration)
		{
			Enabled = configuration.Enabled;
			ManagementConnectionString = configuration.ManagementConnectionString;
		}
	}
}
