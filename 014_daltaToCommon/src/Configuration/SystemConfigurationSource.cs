/*
 * Configuration source over the executable's own configuration file, opened on first use and
 * cached. Save writes only modified settings and then drops the cached object, so the next call
 * reopens the file.
 */
using System.Configuration;

namespace daltaTo.Common.Configuration
{
	public class SystemConfigurationSource : IConfigurationSource
	{
		private System.Configuration.Configuration configuration;

		public ConfigurationSection GetSection(string name)
		{
			return this.Configuration.GetSection(name);
		}
		public T GetSection<T>(string name)
			where T : ConfigurationSection
		{
			// A missing section gives null. A section of another type makes the cast throw.
			return (T)this.Configuration.GetSection(name);
		}
		public void Save()
		{
			this.Configuration.Save(ConfigurationSaveMode.Minimal);
			this.Configuration = null;
		}

		protected virtual System.Configuration.Configuration LoadConfiguration()
		{
			return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
		}
		protected System.Configuration.Configuration Configuration
		{
			get { return this.configuration ?? (this.configuration = LoadConfiguration()); }
			private set { this.configuration = value; }
		}
	}
}
