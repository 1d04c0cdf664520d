/*
 * Adds help-content steps to the standard installer. Install first removes, then adds, content
 * through an external help library manager; Uninstall only removes it; after commit, a completion
 * page is opened through Log.DisplayWebPage. Both help operations go through
 * PerformMSHelpViewerCommand. It reads the viewer's registry key, fills a command template with
 * the source media folder ({0}) and the local store ({1}), launches the manager and polls it for
 * up to 20 seconds. Every failure is written to the console and never thrown, so the installer's
 * own result is unaffected.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;

namespace Garvatec.Monitor.Windows.Viewer
{
    /// <summary>
    /// Do our custom handling of an Install request
    /// </summary>
    [RunInstaller(true)]
    public class GarvatecInstaller : Installer
    {
        /// <summary>
        /// The handler is attached here so the completion page opens only when the Committed event
        /// fires, not during Install itself.
        /// </summary>
        public GarvatecInstaller()
        {
            Committed += MyInstaller_Committed;
        }

        /// <summary>
        /// Override Install to perform our custom install.
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            // The base install runs before any help-library work, so a help failure cannot
            // interrupt the standard install steps.
            base.Install(stateSaver);

            //delete any old installation
            UninstallMSHelpViewerContent();

            // This starts only after the removal call above has returned, which can take up to 20
            // seconds of waiting or end in a logged failure.
            InstallMSHelpViewerContent();
        }

        /// <summary>
        /// Override Uninstall to perform our custom uninstall
        /// </summary>
        /// <param name="savedState"></param>
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            // Help content is removed after the base uninstall, and errors are only logged, so the
            // uninstall still completes.
            UninstallMSHelpViewerContent();
        }

        /// <summary>
        /// Custom handling for the Committd event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyInstaller_Committed(object sender, InstallEventArgs e)
        {
            //display the complete webpage
            Log.DisplayWebPage("install-complete.aspx");
        }

        /// <summary>
        /// Runs the vs2010 helpcontentsetup.msha to install into VS 2010
        /// </summary>
        private void InstallMSHelpViewerContent()
        {
            // {0} becomes the Help folder path and {1} the help library local store, both filled
            // by PerformMSHelpViewerCommand.
            PerformMSHelpViewerCommand("/silent /content \"{1}\" /product \"VS\" /version 100 /locale en-US /brandingPackage dev10.mshc /sourceMedia \"{0}\\helpcontentsetup.msha\""
               , "Install");
        }

        /// <summary>
        /// Runs the vs2010 helpcontentsetup.msha to uninstall the content from vs2010
        /// </summary>
        private void UninstallMSHelpViewerContent()
        {
            // This uses the same two placeholders; the extra vendor, product name and book list
            // arguments identify which content the manager removes.
            PerformMSHelpViewerCommand("/silent /content \"{1}\" /product \"VS\" /version 100 /locale en-US /uninstall /vendor \"obreVia, Inc\" /productName \"Garvatec\" /mediaBookList \"Garvatec Agent and Analyst\" /brandingPackage dev10.mshc /sourceMedia \"{0}\\helpcontentsetup.msha\"",
                "Uninstall");
        }

        /// <summary>
        /// General method to apply a command line to the container MS Help Viewer
        /// </summary>
        /// <param name="commandTemplate"></param>
        /// <param name="action"></param>
        private void PerformMSHelpViewerCommand(string commandTemplate, string action)
        {
            Console.WriteLine("Checking if VS MS Help Viewer is installed");

            bool isInstalled = false;

            string appRoot = null;
            string localStore = null;

            try
            {
                // A missing key returns null, which leaves appRoot null and isInstalled false.
                RegistryKey mshvKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Help\v1.0");

                if (mshvKey != null)
                {
                    localStore = (string)mshvKey.GetValue("LocalStore", null);
                    appRoot = (string)mshvKey.GetValue("AppRoot", null);

                    // The local store used is always the HelpLibrary folder under common
                    // application data; it replaces the registry value read just above.
                    localStore = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Microsoft\\HelpLibrary");
                }

                // When the key exists, localStore is never empty, so whether AppRoot is set
                // decides the result.
                isInstalled = (!String.IsNullOrEmpty(appRoot) && !String.IsNullOrEmpty(localStore));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to read MS Help Viewer from registry. We will assume it is not installed.  Exception: {0}", ex.Message);        
            }

            // This stays null on every failure path, and a null value skips the launch below.
            ProcessStartInfo startInfo = null;

            if (!isInstalled)
            {
                Console.WriteLine("Unable to determine MS Help Viewer information from registery.  We will assume it is not installed.\r\n\tAppRoot: {0}\r\n\tLocalStore: {1}", appRoot, localStore);
            }
            else
            {
                try
                {
                    string myPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                    // For an assembly in C:\App\bin this gives C:\App\bin\..\Help; Path.Combine
                    // does not collapse the "..".
                    string sourceMediaPath = Path.Combine(myPath, "..\\Help");

                    startInfo = new ProcessStartInfo(Path.Combine(appRoot, "helplibmanager"));

                    string arguments = String.Format(commandTemplate, sourceMediaPath, localStore);
                    startInfo.Arguments = arguments;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Unable to determine the correct path information to {1} MS Help Viewer-integrated help.  Exception: {0}", ex.Message, action);
                }
            }

            if (startInfo != null)
            {
                try
                {
                    Console.WriteLine("Starting MS Help Viewer Help Integration Install.");
                    Process process = Process.Start(startInfo);

                    // Process.Start can return null when no new process is started.
                    if (process == null)
                    {
                        Console.WriteLine("Unable to start MS Help Viewer Help Integration Install.");
                    }
                    else
                    {
                        // Polls every 500 ms for up to 20 seconds; Refresh discards cached process
                        // information between checks.
                        DateTimeOffset maxTime = DateTimeOffset.Now.AddSeconds(20.0);
                        while (!process.HasExited && (DateTimeOffset.Now < maxTime))
                        {
                            Thread.Sleep(500);
                            process.Refresh();
                        }

                        // On timeout the process is left running, and ExitCode is read only after
                        // exit, because reading it earlier throws.
                        if (!process.HasExited)
                        {
                            Console.WriteLine("Gave up waiting on MS Help Viewer to complete install.  It may yet succeed.");
                        }
                        else
                        {
                            Console.WriteLine("MS Help Viewer completed with code {0}", process.ExitCode);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Only logged; nothing is rethrown, so help integration never fails the
                    // install or uninstall.
                    Console.WriteLine("Unable to {1} MS Help Viewer-integrated help.  Exception: {0}", ex.Message, action);
                }
            }
         
        }
    }
}
