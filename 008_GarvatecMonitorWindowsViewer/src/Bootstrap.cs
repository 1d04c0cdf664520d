using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Garvatec.Monitor.Windows.Viewer
{
    /// <summary>
    /// This class checks we are running compatible frameworks before attempting to run the application
    /// </summary>
    /// <remarks>
    /// A simple static method to see if we're able to run the application.
    /// We need to check some stuff that can't wait until control of current 
    /// thread gets pumped by the CLR enough that we trigger just by loading
    /// additional methods to be compiled by the main program.
    /// </remarks>
    public static class Bootstrap
    {
        /// <summary>
        /// We check for different versions of the .NET Framework that don't won't work.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // OK by default, so startup goes on unless the user chooses Cancel.
            DialogResult continueResult = DialogResult.OK;

            int frameworkLevel = -1;
            try
            {
                // The default -1 is returned when the value is missing; a null result when the key
                // is missing throws on the cast and is caught below.
                frameworkLevel = (int)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\NET Framework Setup\NDP\v2.0.50727", "SP", frameworkLevel);
            }
            catch (Exception)
            {
                //ignore, we'll just not block startup
            }

            // Only an installed 2.0 with SP value 0 triggers the warning; -1 and higher service
            // packs pass.
            if (frameworkLevel == 0)
            {
                continueResult = MessageBox.Show("Microsoft .NET Framework 2.0 Service Pack 1 or greater is required." + System.Environment.NewLine +
                    "Please verify that you have installed .NET 2.0 SP1 or a later version of .NET." + System.Environment.NewLine +
                    "Click OK to attempt to run anyway or Cancel to exit.",
                    "Unable to Safely Start Loupe Desktop",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
            }

            if (continueResult == DialogResult.Cancel)
            {
                // No message loop is running yet, so this only lets Main return and the process
                // end.
                Application.Exit();
            }
            else
            {
                // Program.Main is called from a separate method so anything it loads is compiled
                // only after the framework check.
                Program.Main();
            }
        }
    }
}
