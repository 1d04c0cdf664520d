/*
 * Contract for reading configuration sections by name, either untyped or as a given section type,
 * and for saving changes.
 */
using System.Configuration;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Configuration
{
    public interface IConfigurationSource
    {
        ConfigurationSection GetSection(string name);
        T GetSection<T>(string name)
            where T : ConfigurationSection;
        void Save();
    }
}
