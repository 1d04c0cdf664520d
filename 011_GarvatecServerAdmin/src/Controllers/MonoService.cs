using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Admin.Controllers
{
    /// <summary>
    /// Starts, stops and queries the Hub's background service where it runs under mono-service
    /// instead of the Windows service manager.
    /// </summary>
    /// <remarks>mono-service keeps the daemon's process id in a lock file while it runs and ends the
    /// service (calling its OnStop) on SIGTERM; the lock file is mono-service's own default for the
    /// assembly, so a service started by hand is seen and controlled too.</remarks>
    public class MonoService : IServiceControl, IDisposable
    {
        /// <summary>
        /// The application setting naming the service's assembly when it isn't beside this program.
        /// </summary>
        public const string ServicePathSetting = "Garvatec.Server.Admin.ServicePath";

        private const string ServiceAssemblyName = "Garvatec.Server.Service.exe";
        private const string LogCategory = "Garvatec.Server Admin.Windows Service";
        private const int TimeoutSeconds = 30;
        private const int StartSettleSeconds = 5;

        /// <summary>
        /// Raised after a start or stop request finished.
        /// </summary>
        public event EventHandler StatusChanged;

        /// <summary>
        /// Raised when a start or stop request begins.
        /// </summary>
        public event EventHandler StatusChanging;

        private readonly string m_AssemblyPath;
        private readonly string m_LockFileName;

        /// <summary>
        /// Controls the service whose assembly is named by the application setting, or else lies
        /// beside this program.
        /// </summary>
        public MonoService()
            : this(DefaultAssemblyPath())
        {
        }

        /// <summary>
        /// Controls the service in the assembly given.
        /// </summary>
        public MonoService(string assemblyPath)
        {
            m_AssemblyPath = Path.GetFullPath(assemblyPath);
            m_LockFileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(m_AssemblyPath) + ".lock");
        }

        /// <summary>
        /// The assembly of the service this object controls.
        /// </summary>
        public string AssemblyPath
        {
            get { return m_AssemblyPath; }
        }

        /// <summary>
        /// Running while the daemon named in the lock file is alive, otherwise Stopped.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get { return (GetRunningProcessId() > 0) ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped; }
        }

        /// <summary>
        /// True when the service's assembly is there to be started.
        /// </summary>
        public bool IsControllable
        {
            get { return File.Exists(m_AssemblyPath); }
        }

        /// <summary>
        /// Starts the service unless it is running; true once it runs and stays up, false when it
        /// didn't start within the time allowed or ended while starting.
        /// </summary>
        public bool Start()
        {
            if (Status == ServiceControllerStatus.Running)
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Ignoring team service service start request", "The team service is already running.");
                return true;
            }

            OnStatusChanging();
            try
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Starting the team service", "Assembly: {0}", m_AssemblyPath);

                // A daemon that was killed leaves its lock behind, and mono-service won't start
                // over an existing lock.
                if (File.Exists(m_LockFileName))
                {
                    File.Delete(m_LockFileName);
                }

                // mono-service sends the daemon into the background and returns at once.
                string arguments = string.Format("-l:\"{0}\" -d:\"{1}\" \"{2}\"", m_LockFileName, Path.GetDirectoryName(m_AssemblyPath), m_AssemblyPath);
                using (Process launcher = Process.Start(new ProcessStartInfo("mono-service", arguments) { UseShellExecute = false }))
                {
                    launcher.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to start the team service",
                    "When attempting to start the service an exception was thrown.\r\nException: {0}", ex.Message);
                OnStatusChanged();
                return false;
            }

            // mono-service takes the lock before it calls the service's OnStart, and a service
            // that refuses to start ends the daemon, so a start counts once the daemon stays up.
            bool started = WaitForService(ServiceControllerStatus.Running) && StaysRunning();
            if (started == false)
            {
                Log.Write(LogMessageSeverity.Warning, LogCategory, "The team service didn't start", "The service either didn't start or ended while starting.\r\nAssembly: {0}", m_AssemblyPath);
            }

            OnStatusChanged();
            return started;
        }

        /// <summary>
        /// Stops the service if it is running; true once it has stopped, false when it didn't stop
        /// within the time allowed.
        /// </summary>
        public bool Stop()
        {
            int processId = GetRunningProcessId();
            if (processId <= 0)
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Ignoring team service service stop request", "The team service isn't running.");
                return true;
            }

            OnStatusChanging();
            try
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Stopping the team service", "Process: {0}", processId);

                // SIGTERM makes mono-service stop the service through its OnStop and remove the lock.
                using (Process kill = Process.Start(new ProcessStartInfo("kill", "-TERM " + processId) { UseShellExecute = false }))
                {
                    kill.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to stop the team service",
                    "When attempting to stop the service an exception was thrown.\r\nException: {0}", ex.Message);
            }

            bool stopped = WaitForService(ServiceControllerStatus.Stopped);
            OnStatusChanged();
            return stopped;
        }

        /// <summary>
        /// Nothing is held between calls.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Raises the StatusChanged event
        /// </summary>
        protected virtual void OnStatusChanged()
        {
            EventHandler eventHandler = StatusChanged;
            if (eventHandler != null) eventHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the StatusChanging event
        /// </summary>
        protected virtual void OnStatusChanging()
        {
            EventHandler eventHandler = StatusChanging;
            if (eventHandler != null) eventHandler(this, EventArgs.Empty);
        }

        private static string DefaultAssemblyPath()
        {
            string configuredPath = ConfigurationManager.AppSettings[ServicePathSetting];
            return string.IsNullOrEmpty(configuredPath)
                ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServiceAssemblyName)
                : configuredPath;
        }

        /// <summary>
        /// The id of the daemon in the lock file, or 0 when there is none or it has ended (a lock
        /// file left by a killed daemon doesn't count).
        /// </summary>
        private int GetRunningProcessId()
        {
            int processId;
            try
            {
                if (!File.Exists(m_LockFileName) || !int.TryParse(File.ReadAllText(m_LockFileName).Trim(), out processId))
                {
                    return 0;
                }

                using (Process process = Process.GetProcessById(processId))
                {
                    return process.HasExited ? 0 : processId;
                }
            }
            catch (ArgumentException)
            {
                return 0; // no such process
            }
            catch (IOException)
            {
                return 0; // the lock file went away while being read
            }
        }

        private bool StaysRunning()
        {
            DateTime endTime = DateTime.Now.AddSeconds(StartSettleSeconds);
            while (DateTime.Now < endTime)
            {
                if (Status != ServiceControllerStatus.Running)
                {
                    return false;
                }

                Thread.Sleep(100);
                Application.DoEvents();
            }

            return Status == ServiceControllerStatus.Running;
        }

        private bool WaitForService(ServiceControllerStatus desiredStatus)
        {
            DateTime endTime = DateTime.Now.AddSeconds(TimeoutSeconds);
            while ((Status != desiredStatus) && (DateTime.Now < endTime))
            {
                Thread.Sleep(100);

                // The caller is usually the UI thread, which keeps painting while it waits.
                Application.DoEvents();
            }

            return Status == desiredStatus;
        }
    }
}
