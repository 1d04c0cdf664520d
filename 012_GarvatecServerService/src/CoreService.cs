using System.Diagnostics;
using System.ServiceProcess;
using System.IO;
using System.ComponentModel;
using System.Configuration.Install;

using Garvatec.Analyst.Data;
using Garvatec.Server.Data;
using Garvatec.Licensing;
using Garvatec.Monitor;

namespace Garvatec.Server.Service
{
    /// <summary>
    /// The actual Loupe Team Hub Service
    /// </summary>
    public class CoreService : ServiceBase
    {
        /// <summary>
        /// Static so the context and engine outlive any single call; both are assigned only in
        /// OnStart.
        /// </summary>
        private static ServerContext s_ServerContext;
        private static ServerEngine s_ServerEngine;
        private System.ComponentModel.IContainer components;

        #region Overrides

        /// <summary>
        /// Constructs the service.
        /// </summary>
        public CoreService()
        {
            // Logging is initialized before anything else so the start and stop steps below can be
            // written to the log.
            global::Garvatec.Monitor.Log.Initialize(false); //without the app.config file we don't want Garvatec sending any messages back
            InitializeComponent();
        } //constructor

        /// <summary>
        /// Initiate the service start operations
        /// </summary>
        /// <param name="args">Arguments to the service</param>
        protected override void OnStart(string[] args)
        {
            Garvatec.Monitor.Log.Write(LogMessageSeverity.Information, "Loupe.Service", "Service is starting");
            Process currentProcess = Process.GetCurrentProcess();
            // Relative paths opened later in startup resolve against the current directory, so it
            // must point at the executable's folder before the configuration is read.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(currentProcess.MainModule.FileName)); //set the base directory to the directory containing us. Our base directory seems to be the root of C: for some reason

            bool multitenantEnabled = ServerConfiguration.CurrentConfiguration().Multitenant.Enabled;

            s_ServerContext = new ServerContext(multitenantEnabled);
            Garvatec.Monitor.Log.Write(LogMessageSeverity.Information, "Loupe.Service", "Service startup configuration loaded", "{0}", s_ServerContext.ToString());

            //we are spending some potentially significant time on startup, let the service controller know we are making slow progress
            try
            {
                RequestAdditionalTime(20000); //don't force us to fully start more quickly than 20 seconds.
            }
            catch (System.NotImplementedException)
            {
                // Mono's service host has no service controller to ask for more time.
            }

            // Throwing out of OnStart makes the service controller report a failed start, so an
            // unlicensed hub never reaches the engine and s_ServerEngine stays null.
            if (s_ServerContext.Status == HubStatusXml.Unlicensed)
            {
                global::Garvatec.Monitor.Log.Write(LogMessageSeverity.Warning, "Loupe.Service.Licensing", "Service startup aborted because license is expired");
                throw new GarvatecLicenseException("The service can't start because no valid license could be found.  Run the Garvatec Hub Administrator to configure a license.");
            }

            s_ServerEngine = new ServerEngine(s_ServerContext);
            s_ServerEngine.Start();

            Garvatec.Monitor.Log.Write(LogMessageSeverity.Verbose, "Loupe.Service", "Completed service startup");
        } //OnStart

        /// <summary>
        /// Initiate the service shutdown operations
        /// </summary>
        protected override void OnStop()
        {
            Garvatec.Monitor.Log.Write(LogMessageSeverity.Information, "Loupe.Service", "Service is stopping");

            // Stop can be called after a start that threw before the engine was created, so the
            // null check avoids a NullReferenceException there.
            if (s_ServerEngine != null)
                s_ServerEngine.Stop();

            // Ends the logging session last so the engine's shutdown messages are still recorded.
            Garvatec.Monitor.Log.EndSession(SessionStatus.Normal, 0, "Service has completed shutdown");            
        } //OnStop

        /// <summary>
        /// Clean up objects on service termination
        /// </summary>
        /// <param name="disposing">Whether to actually dispose or not</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only on an explicit dispose, not from a
            // finalizer.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        } //Dispose

        #endregion

        #region Component Designer

        /// <summary>
        /// Initializes the service instance
        /// </summary>
        private void InitializeComponent()
        {
            ServiceName = "GarvatecTeamService";
        } //InitializeComponent

        #endregion

    } //CoreService
} //namespace Garvatec.Server.Service
