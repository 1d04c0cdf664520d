using System;
using System.IO;
using System.Reflection;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// An assembly loaded in the recording program.
    /// </summary>
    public class SessionAssemblyInfo
    {
        /// <summary>
        /// Creates the record of an assembly.
        /// </summary>
        public SessionAssemblyInfo(string fullName, string name, Version version, string cultureName, string fileVersion, string imageRuntimeVersion, string location)
        {
            FullName = fullName;
            Name = name;
            Version = version;
            CultureName = cultureName;
            FileVersion = fileVersion;
            ImageRuntimeVersion = imageRuntimeVersion;
            Location = location;
        }

        /// <summary>The assembly's full name.</summary>
        public string FullName { get; private set; }

        /// <summary>The assembly's simple name.</summary>
        public string Name { get; private set; }

        /// <summary>The assembly's version.</summary>
        public Version Version { get; private set; }

        /// <summary>The assembly's culture, empty for a neutral assembly.</summary>
        public string CultureName { get; private set; }

        /// <summary>The version of the assembly's file.</summary>
        public string FileVersion { get; private set; }

        /// <summary>The runtime version the assembly was built for.</summary>
        public string ImageRuntimeVersion { get; private set; }

        /// <summary>Where the assembly was loaded from, or null for an assembly built in memory.</summary>
        public string Location { get; private set; }

        /// <summary>
        /// Describes a loaded assembly.
        /// </summary>
        internal static SessionAssemblyInfo FromAssembly(Assembly assembly)
        {
            AssemblyName name = assembly.GetName();
            string location = null;
            string fileVersion = null;
            try
            {
                if (assembly.IsDynamic == false)
                {
                    location = assembly.Location;
                }

                AssemblyFileVersionAttribute fileVersionAttribute = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));
                if (fileVersionAttribute != null)
                {
                    fileVersion = fileVersionAttribute.Version;
                }
            }
            catch (NotSupportedException)
            {
                // Some assemblies (e.g. built in memory) have neither a location nor readable attributes.
            }

            return new SessionAssemblyInfo(assembly.FullName, name.Name, name.Version, name.CultureName ?? string.Empty, fileVersion, assembly.ImageRuntimeVersion, location);
        }

        /// <summary>
        /// Writes the assembly as a packet payload.
        /// </summary>
        internal void Write(BinaryWriter writer)
        {
            BinaryFormat.WriteString(writer, FullName);
            BinaryFormat.WriteString(writer, Name);
            BinaryFormat.WriteVersion(writer, Version);
            BinaryFormat.WriteString(writer, CultureName);
            BinaryFormat.WriteString(writer, FileVersion);
            BinaryFormat.WriteString(writer, ImageRuntimeVersion);
            BinaryFormat.WriteString(writer, Location);
        }

        /// <summary>
        /// Reads an assembly written by <see cref="Write"/>.
        /// </summary>
        internal static SessionAssemblyInfo Read(BinaryReader reader)
        {
            return new SessionAssemblyInfo(BinaryFormat.ReadString(reader), BinaryFormat.ReadString(reader), BinaryFormat.ReadVersion(reader), BinaryFormat.ReadString(reader),
                BinaryFormat.ReadString(reader), BinaryFormat.ReadString(reader), BinaryFormat.ReadString(reader));
        }
    }
}
