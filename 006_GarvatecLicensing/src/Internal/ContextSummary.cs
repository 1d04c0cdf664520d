using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Garvatec.Licensing.Internal
{
    /// <summary>
    /// What licensing knows of the computer, user and program it runs in, gathered once.
    /// </summary>
    internal class ContextSummary
    {
        /// <summary>
        /// Gathers the values from the environment and the program's entry assembly.
        /// </summary>
        public ContextSummary()
        {
            HostName = Environment.MachineName;
            OSVersion = Environment.OSVersion.Version.ToString();
            FullyQualifiedUserName = string.IsNullOrEmpty(Environment.UserDomainName)
                ? Environment.UserName
                : Environment.UserDomainName + "\\" + Environment.UserName;

            try
            {
                DnsDomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch (Exception ex)
            {
                // Some hosts refuse network queries; the domain is then simply unknown.
                Trace.TraceInformation("Unable to read the DNS domain name: {0}", ex.Message);
                DnsDomainName = string.Empty;
            }

            // A program started from unmanaged code has no entry assembly; the name then comes from
            // the host's SetApplicationName call alone.
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null)
            {
                AssemblyName entryName = entryAssembly.GetName();
                ApplicationVersion = entryName.Version;

                AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(entryAssembly, typeof(AssemblyProductAttribute));
                Product = (product != null && !string.IsNullOrEmpty(product.Product)) ? product.Product : entryName.Name;

                AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(entryAssembly, typeof(AssemblyTitleAttribute));
                Application = (title != null && !string.IsNullOrEmpty(title.Title)) ? title.Title : entryName.Name;
            }
        }

        /// <summary>
        /// The computer's name.
        /// </summary>
        public string HostName { get; private set; }

        /// <summary>
        /// The DNS domain the computer belongs to, or empty.
        /// </summary>
        public string DnsDomainName { get; private set; }

        /// <summary>
        /// The operating system's version number.
        /// </summary>
        public string OSVersion { get; private set; }

        /// <summary>
        /// The user running the program, with the user's domain.
        /// </summary>
        public string FullyQualifiedUserName { get; private set; }

        /// <summary>
        /// The product name of the entry assembly, or null.
        /// </summary>
        public string Product { get; private set; }

        /// <summary>
        /// The title of the entry assembly, or null.
        /// </summary>
        public string Application { get; private set; }

        /// <summary>
        /// The version of the entry assembly, or null.
        /// </summary>
        public Version ApplicationVersion { get; private set; }
    }
}
