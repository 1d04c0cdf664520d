using System;
using System.Reflection;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Licensing;
using Garvatec.Monitor;

namespace Garvatec.Server.Admin.Controls
{
    /// <summary>
    /// The stock about dialog for a Garvatec Server Control Panel that's trying to be easy to customize via the designer
    /// </summary>
    internal partial class AboutDialog : DevExpress.XtraEditors.XtraForm
    {
        public AboutDialog(ApplicationFeatureLicense bestLicense)
        {
            // Required designer variables.
            InitializeComponent();
            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);

            // The version comes from the log session summary rather than the AssemblyVersion
            // property below.
            lblFileVersion.Text = string.Format("Version {0}", Log.SessionSummary.ApplicationVersion);
            lblCopyright.Text = AssemblyCopyright;

            // With no license the summary view is hidden, and the flow layout closes up the space
            // it used.
            if (bestLicense == null)
            {
                licenseSummaryView.Visible = false;
            }
            else
            {
                licenseSummaryView.License = bestLicense;
            }
        }

        private string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        private string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                {
                    return String.Empty;
                }

                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
    }
}
