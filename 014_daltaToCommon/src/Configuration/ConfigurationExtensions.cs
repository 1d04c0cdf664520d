/*
 * Finds and opens the .config file that belongs to an assembly, and reads typed sections from an
 * opened configuration. The lookup searches the application base directory, its bin subfolder and
 * the assembly's own folder. In each it tries every extension in
 * AssemblyExtensions.AssemblyFileExtensions and opens the first executable that has a matching
 * .config file beside it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Configuration
{
    public static class ConfigurationExtensions
    {
        public static System.Configuration.Configuration GetAssemblyConfiguration(Assembly assembly)
        {
            if (assembly == null)
            {
                return null;
            }

            string assemblyName = assembly.GetName().Name;
            string baseDirectory = AppDomain.CurrentDomain.GetBaseDirectory();

            IEnumerable<string> directories =
                new[]
                    {
                        baseDirectory, Path.Combine(baseDirectory, "bin"), Path.GetDirectoryName(assembly.Location)
                    };

            // Directories are tried in order, and extensions within each directory. For assembly
            // Foo and extension ext, the candidates are directory\Foo.ext and
            // directory\Foo.ext.config, and both must exist. The query is lazy, so
            // OpenExeConfiguration runs only for the first match, and FirstOrDefault yields null
            // when no pair exists.
            return (from directory in directories
                    from configurationExtension in AssemblyExtensions.AssemblyFileExtensions
                    let executableFile = string.Format("{0}.{1}", assemblyName, configurationExtension)
                    let executablePath = Path.Combine(directory, executableFile)
                    let configurationFile = executablePath + ".config"
                    where File.Exists(executablePath) && File.Exists(configurationFile)
                    select ConfigurationManager.OpenExeConfiguration(executablePath)).FirstOrDefault();
        }

        public static System.Configuration.Configuration GetAssemblyConfiguration() 
        {
            // GetCallingAssembly reports the assembly whose code called this overload, so the
            // configuration found belongs to the caller, not to this library.
            return GetAssemblyConfiguration(Assembly.GetCallingAssembly());
        }

        public static T GetConfigurationSection<T>(this System.Configuration.Configuration configuration, string name) 
            where T : ConfigurationSection
        {
            // The direct cast throws InvalidCastException when a section with this name exists but
            // has a different type.
            return (T)configuration.GetSection(name);
        }
    }
}
