using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using Garvatec.Agent;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Messaging;
using Garvatec.Monitor;
using Garvatec.Server.Configuration;
using Garvatec.Server.Data;
using Garvatec.Server.Mail;
using Garvatec.Server.Messaging;

namespace Garvatec.Server
{
	/// <summary>
	/// Configuration settings for the Loupe Server
	/// </summary>
	/// <remarks>
	/// On the server we load all configuration from our custom server configuration file rather than inheriting whatever
	/// was loaded into the application startup.
	/// </remarks>
	public class ServerConfiguration
	{
		#region Construction
		/// <summary>
		/// Create a configuration that'll save to the specified file.
		/// </summary>
		/// <param name="fileNamePath"></param>
		/// <remarks>If the configuration file doesn't exist it'll be created when we save.</remarks>
		public ServerConfiguration(string fileNamePath)
		{
			// An empty path is rejected the same way as null, since there would be no file to load
			// from or save to.
			if (string.IsNullOrEmpty(fileNamePath))
				throw new ArgumentNullException("fileNamePath");

			m_ConfigurationFileNamePath = fileNamePath; //save this off.

			//load the file or create it
			m_ConfigDocument = new XmlDocument();
			// An existing file is parsed as it stands; a malformed file makes XmlDocument.Load
			// throw out of the constructor, so no half-loaded configuration is returned.
			if (File.Exists(fileNamePath))
				m_ConfigDocument.Load(fileNamePath);
			else
			{
				//create the XML document and setup our empty configuration
				XmlDeclaration xmldecl = m_ConfigDocument.CreateXmlDeclaration("1.0", "utf-8", null);
				XmlElement root = m_ConfigDocument.CreateElement("garvatec"); //the root element for our settings
				// DocumentElement is still null here, so the declaration is simply added as the
				// first child, and the root then follows it.
				m_ConfigDocument.InsertBefore(xmldecl, m_ConfigDocument.DocumentElement);
				m_ConfigDocument.AppendChild(root);
			}

			//select the garvatec element
			m_GarvatecNode = m_ConfigDocument.SelectSingleNode("//garvatec");
		}

		/// <summary>
		/// Create a configuration from the passed configuration node
		/// </summary>
		/// <remarks>When we create from a node the node has already been loaded from disk</remarks>
		public ServerConfiguration(XmlNode garvatecNode)
		{
			if (garvatecNode == null)
				throw new ArgumentNullException("garvatecNode");

			// This constructor leaves the document and file path null, so Save on an instance
			// built this way always throws; the node is only written into by the caller's own
			// persistence.
			m_GarvatecNode = garvatecNode; //remember it for when we are persisting.
		}
		#endregion

		#region Public Properties (all read or read/write)

		/// <summary>
		/// Configuration for the local server
		/// </summary>
		public static ServerConfiguration CurrentConfiguration()
		{
			//we get the path indirectly by asking the PathManager about our own preload
			string configurationFolder = PathManager.FindBestPath(PathType.Configuration);

			//and now we'll create the new ServerConfiguration instance
			string configurationFileNamePath = Path.Combine(configurationFolder, "Server.config");

			// Every call reads the file afresh and returns a new instance, so edits held by one
			// instance are not seen by another until saved and reloaded.
			return new ServerConfiguration(configurationFileNamePath);
		}

		/// <summary>
		/// Configuration and state of the mail processing service.
		/// </summary>
		public MailProcessingConfiguration MailProcessing
		{
			get
			{
				// Each section is built lazily on first access and then cached, so later changes
				// to the XML node are not picked up by this instance.
				if (m_MailProcessing == null)
				{
					// With a node, the section reads from our own file; without one, it falls back
					// to the application's configuration, which only happens when neither
					// constructor stored a node.
					if (m_GarvatecNode != null)
						m_MailProcessing = new MailProcessingConfiguration(m_GarvatecNode);
					else
					{
						MailProcessingElement mailProcessing = null;
						try
						{
							mailProcessing = ConfigurationManager.GetSection("garvatec/mailProcessing") as MailProcessingElement;
						}
						catch (Exception ex)
						{
							Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Configuration", "Failed to read mail processing configuration", "While attempting to load the mail processing configuration an exception was thrown:\r\n{0}", ex.Message);
						}

						// A missing or unreadable section still yields a configuration over a
						// default element, so this property never returns null.
						m_MailProcessing = (mailProcessing == null) ? new MailProcessingConfiguration(new MailProcessingElement()) : new MailProcessingConfiguration(mailProcessing);
					}
				}
				return m_MailProcessing;
			}
		}

		/// <summary>
		/// Configuration and state of multitenancy state.
		/// </summary>
		public MultitenantConfiguration Multitenant
		{
			get
			{
				if (m_MultiTenant == null)
				{
					if (m_GarvatecNode != null)
						m_MultiTenant = new MultitenantConfiguration(m_GarvatecNode);
					else
					{
						MultitenantElement multiTenant = null;
						try
						{
							multiTenant = ConfigurationManager.GetSection("garvatec/multitenant") as MultitenantElement;
						}
						catch (Exception ex)
						{
							Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Configuration", "Failed to read mail processing configuration", "While attempting to load the multitenant configuration an exception was thrown:\r\n{0}", ex.Message);
						}

						m_MultiTenant = (multiTenant == null) ? new MultitenantConfiguration(new MultitenantElement()) : new MultitenantConfiguration(multiTenant);
					}
				}
				return m_MultiTenant;
			}
		}

		/// <summary>
		/// Configuration for the data storage engine.
		/// </summary>
		public ServerStorageConfiguration ServerStorage
		{
			get
			{
				if (m_ServerStorage == null)
				{
					if (m_GarvatecNode != null)
						m_ServerStorage = new ServerStorageConfiguration(m_GarvatecNode);
					else
					{
						ServerStorageElement serverStorage = null;
						try
						{
							serverStorage = ConfigurationManager.GetSection("garvatec/serverStorage") as ServerStorageElement;
						}
						catch (Exception ex)
						{
							Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Configuration", "Failed to read server storage configuration", "While attempting to load the server storage configuration an exception was thrown:\r\n{0}", ex.Message);
						}

						m_ServerStorage = (serverStorage == null) ? new ServerStorageConfiguration(new ServerStorageElement()) : new ServerStorageConfiguration(serverStorage);
					}
				}
				return m_ServerStorage;
			}
		}

		/// <summary>
		/// Configuration for the site itself and its content.
		/// </summary>
		public SiteConfiguration Site
		{
			get
			{
				if (m_Site == null)
				{
					if (m_GarvatecNode != null)
						m_Site = new SiteConfiguration(m_GarvatecNode);
					else
					{
						SiteElement siteConfig = null;
						try
						{
							siteConfig = ConfigurationManager.GetSection("garvatec/site") as SiteElement;
						}
						catch (Exception ex)
						{
							Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Configuration", "Failed to read site configuration", "While attempting to load the site configuration an exception was thrown:\r\n{0}", ex.Message);
						}

						m_Site = (siteConfig == null) ? new SiteConfiguration(new SiteElement()) : new SiteConfiguration(siteConfig);
					}
				}
				return m_Site;
			}
		}

		/// <summary>
		/// Configuration for the common server elements
		/// </summary>
		public EmailConfiguration Email
		{
			get
			{
				if (m_Email == null)
				{
					if (m_GarvatecNode != null)
						m_Email = new EmailConfiguration(m_GarvatecNode);
					else
					{
						EmailElement emailConfig = null;
						try
						{
							emailConfig = ConfigurationManager.GetSection("garvatec/email") as EmailElement;
						}
						catch (Exception ex)
						{
							// Unlike the other sections, a failure reading the e-mail section is
							// swallowed without being logged; the exception is only kept
							// referenced.
							GC.KeepAlive(ex);
						}

						m_Email = (emailConfig == null) ? new EmailConfiguration(new EmailElement()) : new EmailConfiguration(emailConfig);
					}
				}
				return m_Email;
			}
		}

		/// <summary>
		/// Configuration for the dynamic server notifications
		/// </summary>
		public ServerNotificationConfiguration ServerNotification
		{
			get
			{
				if (m_ServerNotification == null)
				{
					if (m_GarvatecNode != null)
						m_ServerNotification = new ServerNotificationConfiguration(m_GarvatecNode);
					else
					{
						ServerNotificationElement serverNotification = null;
						try
						{
							serverNotification = ConfigurationManager.GetSection("garvatec/serverNotification") as ServerNotificationElement;
						}
						catch (Exception ex)
						{
							Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Configuration", "Failed to read server notification configuration", "While attempting to load the server notification configuration an exception was thrown:\r\n{0}", ex.Message);
						}

						m_ServerNotification = (serverNotification == null) ? new ServerNotificationConfiguration(new ServerNotificationElement()) : new ServerNotificationConfiguration(serverNotification);
					}
				}
				return m_ServerNotification;
			}
		}

		/// <summary>
		/// Configuration for the live streaming server capabilities
		/// </summary>
		public LiveStreamConfiguration LiveStream
		{
			get
			{
				if (m_LiveStream == null)
				{
					if (m_GarvatecNode != null)
						m_LiveStream = new LiveStreamConfiguration(m_GarvatecNode);
					else
					{
						LiveStreamElement liveStream = null;
						try
						{
							liveStream = ConfigurationManager.GetSection("garvatec/liveStream") as LiveStreamElement;
						}
						catch (Exception ex)
						{
							Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Configuration", "Failed to read live stream configuration", "While attempting to load the live stream configuration an exception was thrown:\r\n{0}", ex.Message);
						}

						m_LiveStream = (liveStream == null) ? new LiveStreamConfiguration(new LiveStreamElement()) : new LiveStreamConfiguration(liveStream);
					}
				}
				return m_LiveStream;
			}
		}

		/// <summary>
		/// Configuration for the Sql Server connector.
		/// </summary>
		public SqlServerConnectorConfiguration SqlServerConnector
		{
			get
			{
				if (m_SqlConnector == null)
				{
					if (m_GarvatecNode != null)
						m_SqlConnector = new SqlServerConnectorConfiguration(m_GarvatecNode);
					else
					{
						SqlServerConnectorElement sqlServerConnector = null;
						try
						{
							sqlServerConnector = ConfigurationManager.GetSection("garvatec/sqlServerConnector") as SqlServerConnectorElement;
						}
						catch (Exception ex)
						{
							Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Configuration", "Failed to read sql server connector configuration", "While attempting to load the Sql server connector configuration an exception was thrown:\r\n{0}", ex.Message);
						}

						m_SqlConnector = (sqlServerConnector == null) ? new SqlServerConnectorConfiguration(new SqlServerConnectorElement()) : new SqlServerConnectorConfiguration(sqlServerConnector);
					}
				}
				return m_SqlConnector;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Save this Server's configuration.
		/// </summary>
		public void Save()
		{
			//first validate that we have what we need for save
			if (m_ConfigDocument == null)
				throw new InvalidOperationException("The configuration was not loaded from a configuration file and therefore can't be saved at this level.");

			// With the path-based constructor both checks pass together; they only fail for an
			// instance built from a node.
			if (m_ConfigurationFileNamePath == null)
				throw new InvalidOperationException("The no configuration file information is available and therefore can't be saved at this level.");

			//before we save sanitize all configurations to make sure they are valid.
			Sanitize();

			//clear our outer element
			m_GarvatecNode.RemoveAll();

			//save ourselves node by node.
			if (m_MultiTenant != null)
				m_MultiTenant.Save(m_GarvatecNode);
			// RemoveAll clears attributes and children alike, so any section never accessed on
			// this instance is not written back. Because Sanitize has just touched every property,
			// all eight sections are loaded by now and each one is rewritten.
			if (m_ServerStorage != null)
				m_ServerStorage.Save(m_GarvatecNode);
			if (m_Site != null)
				m_Site.Save(m_GarvatecNode);
			if (m_MailProcessing != null)
				m_MailProcessing.Save(m_GarvatecNode);
			if (m_Email != null)
				m_Email.Save(m_GarvatecNode);
			if (m_ServerNotification != null)
				m_ServerNotification.Save(m_GarvatecNode);
			if (m_LiveStream != null)
				m_LiveStream.Save(m_GarvatecNode);
			if (m_SqlConnector != null)
				m_SqlConnector.Save(m_GarvatecNode);
			//and save our file
			m_ConfigDocument.Save(m_ConfigurationFileNamePath);
		}

		/// <inheritdoc />
		public override string ToString()
		{
			// Reading each property here forces every section to load, with the same fallbacks as
			// normal access.
			System.Text.StringBuilder output = new System.Text.StringBuilder(1024);

			output.AppendLine(Multitenant.ToString());
			output.AppendLine(ServerStorage.ToString());
			output.AppendLine(Site.ToString());
			output.AppendLine(MailProcessing.ToString());
			output.AppendLine(Email.ToString());
			output.AppendLine(ServerNotification.ToString());
			output.AppendLine(LiveStream.ToString());
			output.AppendLine(SqlServerConnector.ToString());


			return output.ToString();
		}

		/// <summary>
		/// Ensure all configurations are valid, and correct those that aren't.
		/// </summary>
		/// <remarks>This is used by the server during the save process to make sure the save is valid.</remarks>
		public void Sanitize()
		{
			// Each property is accessed through its getter, which loads any section not yet read;
			// Save relies on this so that no section is lost when the node is cleared.
			Email.Sanitize();
			LiveStream.Sanitize();
			MailProcessing.Sanitize();
			Multitenant.Sanitize();
			ServerNotification.Sanitize();
			ServerStorage.Sanitize();
			Site.Sanitize();
			SqlServerConnector.Sanitize();
		}
		#endregion

		#region Implementation
		/// <summary>
		/// When the attribute is absent the default is returned. A present but unconvertible value,
		/// such as "abc" read as an int, makes Convert.ChangeType throw rather than fall back to
		/// the default.
		/// </summary>
		internal static T ReadValue<T>(XmlNode node, string name, T defaultValue)
		{
			T value = defaultValue;

			// node.Attributes is null for node types that carry no attributes, so the node is
			// expected to be an element.
			XmlNode element = node.Attributes.GetNamedItem(name);
			if (element != null)
				value = (T)Convert.ChangeType(element.Value, typeof(T));

			return value;
		}

		/// <summary>
		/// A value equal to its default is not written, so the attribute is absent and ReadValue
		/// returns that default again; for example, a delay of 5 with a default of 5 writes
		/// nothing.
		/// </summary>
		internal static void WriteValue<T>(XmlNode node, string name, T value, T defaultValue)
		{
			//we skip saving default values.
			if (EqualityComparer<T>.Default.Equals(value, defaultValue))
				return;

			XmlAttribute attr = node.OwnerDocument.CreateAttribute(name);
			// A null value that differs from its default is stored as an empty attribute, which
			// reads back as an empty string rather than as null.
			attr.Value = (value == null) ? string.Empty : value.ToString();
			node.Attributes.Append(attr);
		}
		#endregion

		#region instance members
		private readonly XmlDocument m_ConfigDocument;
		private readonly XmlNode m_GarvatecNode;
		private readonly string m_ConfigurationFileNamePath;
		private SiteConfiguration m_Site;
		private ServerStorageConfiguration m_ServerStorage;
		private SqlServerConnectorConfiguration m_SqlConnector;
		private MailProcessingConfiguration m_MailProcessing;
		private MultitenantConfiguration m_MultiTenant;
		private EmailConfiguration m_Email;
		private ServerNotificationConfiguration m_ServerNotification;
		private LiveStreamConfiguration m_LiveStream;
		#endregion
	}
}
