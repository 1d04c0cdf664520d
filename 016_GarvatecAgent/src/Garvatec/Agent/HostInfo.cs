/*
 * Gathers what a session header records about the running program and its computer, and where its
 * sessions are stored. CreateHeader fills the header from the entry assembly's attributes, read
 * through GetAttributeText with fallbacks when they are missing, and from the environment, the
 * operating system and the runtime. Memory comes from a Windows API call on Windows and from /proc
 * files elsewhere, read through ReadLines, which gives no lines when a file cannot be read.
 * HaveDisplay decides both whether screen values are read and whether CanShowDialogs allows
 * dialogs. The class keeps no state, so each call reads everything afresh.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Agent
{
    /// <summary>
    /// Describes the running program and its computer for the header of the program's session.
    /// </summary>
    internal static class HostInfo
    {
        /// <summary>
        /// A new header for a session of the running program, started now.
        /// </summary>
        public static SessionHeader CreateHeader()
        {
            // One timestamp serves as both start and end, so a new header describes a session of
            // zero length.
            DateTimeOffset now = DateTimeOffset.Now;
            // This can be null, for example when the program is started from unmanaged code; every
            // helper below accepts null.
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            SessionHeader header = new SessionHeader();
            header.Id = Guid.NewGuid();
            header.Product = GetProduct(entryAssembly);
            header.Application = GetApplication(entryAssembly);
            // Without an entry assembly the version is recorded as 0.0.
            header.ApplicationVersion = entryAssembly == null ? new Version(0, 0) : entryAssembly.GetName().Version;
            header.ApplicationDescription = GetAttributeText<AssemblyDescriptionAttribute>(entryAssembly, attribute => attribute.Description);
            header.ApplicationType = GetApplicationType(entryAssembly);
            header.Caption = header.Application;
            header.Status = SessionStatus.Running;
            header.TimeZoneCaption = TimeZoneInfo.Local.StandardName;
            header.StartDateTime = now;
            header.EndDateTime = now;
            header.AgentVersion = typeof(HostInfo).Assembly.GetName().Version;
            header.UserName = Environment.UserName;
            header.UserDomainName = Environment.UserDomainName;
            header.HostName = Environment.MachineName;
            // Null when the computer has no DNS domain or it cannot be read.
            header.DnsDomainName = GetDnsDomainName();

            OperatingSystem os = Environment.OSVersion;
            header.OSPlatformCode = (int)os.Platform;
            header.OSVersion = os.Version;
            // An empty service pack string is stored as null, so "no service pack" has one form.
            header.OSServicePack = string.IsNullOrEmpty(os.ServicePack) ? null : os.ServicePack;
            header.OSCultureName = CultureInfo.InstalledUICulture.Name;
            // Only two architectures are told apart: a 64-bit system is recorded as Amd64 and any
            // other as X86.
            header.OSArchitecture = Environment.Is64BitOperatingSystem ? ProcessorArchitecture.Amd64 : ProcessorArchitecture.X86;
            header.RuntimeVersion = Environment.Version;
            header.RuntimeArchitecture = Environment.Is64BitProcess ? ProcessorArchitecture.Amd64 : ProcessorArchitecture.X86;
            header.CurrentCultureName = Thread.CurrentThread.CurrentCulture.Name;
            header.CurrentUICultureName = Thread.CurrentThread.CurrentUICulture.Name;
            // 0 means the amount of memory could not be read.
            header.MemoryMB = GetMemoryMB();
            header.ProcessorCores = Environment.ProcessorCount;
            // At least 1, even where the count of packages cannot be read.
            header.Processors = GetProcessors();
            header.UserInteractive = Environment.UserInteractive;
            header.CommandLine = Environment.CommandLine;
            // Screen values are filled last and stay at their defaults when there is no display.
            ReadDisplay(header);
            return header;
        }

        /// <summary>
        /// The folder the sessions of a product are written to: one folder per product under the
        /// user's local application data.
        /// </summary>
        public static string GetLogFolder(string product)
        {
            // GetFolderPath gives an empty string when the folder is not defined, as under some
            // service accounts, so the temporary folder is used instead.
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(root))
            {
                root = Path.GetTempPath();
            }

            // Characters that a file name cannot hold become underscores, e.g. a product "A/B"
            // gives the folder "A_B".
            string folderName = string.IsNullOrEmpty(product) ? "Unknown" : product;
            foreach (char invalid in Path.GetInvalidFileNameChars())
            {
                folderName = folderName.Replace(invalid, '_');
            }

            // E.g. root\Garvatec\Local Logs\MyProduct, with the separator of the platform.
            return Path.Combine(Path.Combine(Path.Combine(root, "Garvatec"), "Local Logs"), folderName);
        }

        /// <summary>
        /// True when the program can put a dialog in front of a user: it is not a service or web
        /// application, and it has a display.
        /// </summary>
        public static bool CanShowDialogs(ApplicationType applicationType)
        {
            // Services and web applications are excluded before HaveDisplay is consulted, so
            // neither of them ever shows a dialog.
            return applicationType != ApplicationType.Service && applicationType != ApplicationType.AspNet && HaveDisplay();
        }

        private static string GetProduct(Assembly entryAssembly)
        {
            // The product is taken, in this order, from the product attribute, the company
            // attribute, or the first dotted part of the application name.
            string product = GetAttributeText<AssemblyProductAttribute>(entryAssembly, attribute => attribute.Product);
            if (string.IsNullOrEmpty(product))
            {
                product = GetAttributeText<AssemblyCompanyAttribute>(entryAssembly, attribute => attribute.Company);
            }

            if (string.IsNullOrEmpty(product))
            {
                // The program's own assemblies are named Product.Part..., so the first part names the product.
                string application = GetApplication(entryAssembly);
                int dot = application.IndexOf('.');
                // E.g. "Acme.Billing.Client" gives "Acme"; a name without a dot, or one that
                // starts with a dot, is used whole.
                product = dot > 0 ? application.Substring(0, dot) : application;
            }

            return product;
        }

        private static string GetApplication(Assembly entryAssembly)
        {
            // The title attribute comes first, then the assembly name, then the name of the
            // domain.
            string title = GetAttributeText<AssemblyTitleAttribute>(entryAssembly, attribute => attribute.Title);
            if (string.IsNullOrEmpty(title) == false)
            {
                return title;
            }

            if (entryAssembly != null)
            {
                return entryAssembly.GetName().Name;
            }

            // Without an entry assembly (a web application or a hosted domain) the domain names the program.
            string name = AppDomain.CurrentDomain.FriendlyName;
            // E.g. a domain named "Tool.EXE" gives "Tool"; the comparison ignores case and cuts
            // the four characters of ".exe".
            return name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name;
        }

        private static ApplicationType GetApplicationType(Assembly entryAssembly)
        {
            // ASP.NET hosts set the application path on the domains they create.
            if (AppDomain.CurrentDomain.GetData(".appPath") != null)
            {
                // Checked first, because a web application also runs without being interactive and
                // would otherwise be taken for a service.
                return ApplicationType.AspNet;
            }

            // Mono reports every program as not interactive; there a service is the program mono-service runs, which
            // is then the process's first argument.
            if ((Type.GetType("Mono.Runtime") == null) ? (Environment.UserInteractive == false) : Environment.GetCommandLineArgs()[0].EndsWith("mono-service.exe", StringComparison.OrdinalIgnoreCase))
            {
                // On .NET a program that is not interactive counts as a service.
                return ApplicationType.Service;
            }

            if (entryAssembly == null)
            {
                // Reached only when no ASP.NET path is set and the program is not a service, yet
                // there is no entry assembly to inspect.
                return ApplicationType.Unknown;
            }

            // Only the direct references of the entry assembly are listed, so a program that uses
            // Windows Forms only through another assembly is taken for a console program.
            foreach (AssemblyName reference in entryAssembly.GetReferencedAssemblies())
            {
                if (string.Equals(reference.Name, "System.Windows.Forms", StringComparison.OrdinalIgnoreCase))
                {
                    return ApplicationType.Windows;
                }
            }

            // Any other program with an entry assembly counts as a console program.
            return ApplicationType.Console;
        }

        private static string GetAttributeText<T>(Assembly assembly, Func<T, string> selector) where T : Attribute
        {
            if (assembly == null)
            {
                return null;
            }

            // Null when the assembly does not carry the attribute, so the selector runs only on an
            // attribute that exists.
            T attribute = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
            return attribute == null ? null : selector(attribute);
        }

        private static string GetDnsDomainName()
        {
            try
            {
                string domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                // Some systems report "(none)" instead of an empty name; both mean that there is
                // no domain.
                return string.IsNullOrEmpty(domain) || domain == "(none)" ? null : domain;
            }
            catch (NetworkInformationException)
            {
                // When the network settings cannot be read, the header simply has no domain.
                return null;
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }

        private static int GetMemoryMB()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // GlobalMemoryStatusEx needs the size of the structure in its Length field before
                // the call, otherwise the call fails.
                MemoryStatus status = new MemoryStatus();
                status.Length = (uint)Marshal.SizeOf(typeof(MemoryStatus));
                // Bytes are turned into megabytes, e.g. 17179869184 / 1048576 = 16384; a failed
                // call gives 0.
                return GlobalMemoryStatusEx(ref status) ? (int)(status.TotalPhysical / (1024 * 1024)) : 0;
            }

            // Linux and its kind report the memory in /proc/meminfo as "MemTotal: <n> kB".
            foreach (string line in ReadLines("/proc/meminfo"))
            {
                if (line.StartsWith("MemTotal:", StringComparison.Ordinal))
                {
                    // E.g. "MemTotal:   16318780 kB" splits into "MemTotal:", "16318780" and "kB",
                    // which gives 16318780 / 1024 = 15936 MB.
                    string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    long kilobytes;
                    if (parts.Length >= 2 && long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out kilobytes))
                    {
                        return (int)(kilobytes / 1024);
                    }
                }
            }

            // 0 when the file is missing or has no readable MemTotal line, as on systems without
            // /proc.
            return 0;
        }

        private static int GetProcessors()
        {
            // Each physical package has its own id in /proc/cpuinfo; elsewhere the count of packages is not at hand.
            HashSet<string> packages = new HashSet<string>();
            foreach (string line in ReadLines("/proc/cpuinfo"))
            {
                if (line.StartsWith("physical id", StringComparison.Ordinal))
                {
                    // The text after the first colon is the id, e.g. "physical id : 1" gives "1";
                    // the set counts each id once, so two sockets give 2 whatever their core
                    // count.
                    packages.Add(line.Substring(line.IndexOf(':') + 1).Trim());
                }
            }

            // Where no such lines exist, as on Windows, one package is assumed.
            return packages.Count > 0 ? packages.Count : 1;
        }

        private static IEnumerable<string> ReadLines(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    // The whole file is read at once; errors other than the two caught here reach
                    // the caller.
                    return File.ReadAllLines(path);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            // A missing or unreadable file gives no lines, so callers simply find nothing.
            return new string[0];
        }

        private static void ReadDisplay(SessionHeader header)
        {
            if (HaveDisplay() == false)
            {
                // Windows Forms is never touched without a display.
                return;
            }

            try
            {
                // Only the primary screen is recorded, even when there are several.
                Screen primary = Screen.PrimaryScreen;
                header.ScreenWidth = primary.Bounds.Width;
                header.ScreenHeight = primary.Bounds.Height;
                header.ColorDepth = primary.BitsPerPixel;
                header.TerminalServer = SystemInformation.TerminalServerSession;
                header.OSBootMode = SystemInformation.BootMode;
            }
            catch (Exception ex) when (ex is TypeInitializationException || ex is InvalidOperationException || ex is ExternalException)
            {
                // The display could not be reached after all; the session is recorded without its values.
            }
        }

        /// <summary>
        /// On Windows an interactive session counts as having a display; elsewhere a display exists
        /// when the DISPLAY variable is set and not empty.
        /// </summary>
        private static bool HaveDisplay()
        {
            // Without a display (a service, or X not running) Windows Forms cannot start, so it must not be touched.
            return Environment.OSVersion.Platform == PlatformID.Win32NT
                ? Environment.UserInteractive
                : string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) == false;
        }

        /// <summary>
        /// Fills the structure with the memory figures and returns false when the call fails.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GlobalMemoryStatusEx(ref MemoryStatus status);

        /// <summary>
        /// The fields must stay in this order and with these types, because the structure is passed
        /// to the Windows API as it is laid out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MemoryStatus
        {
            /// <summary>
            /// The size of the whole structure in bytes, set before each call.
            /// </summary>
            public uint Length;
            public uint MemoryLoad;
            /// <summary>
            /// The installed physical memory in bytes, the only figure this class uses.
            /// </summary>
            public ulong TotalPhysical;
            public ulong AvailablePhysical;
            public ulong TotalPageFile;
            public ulong AvailablePageFile;
            public ulong TotalVirtual;
            public ulong AvailableVirtual;
            public ulong AvailableExtendedVirtual;
        }
    }
}
