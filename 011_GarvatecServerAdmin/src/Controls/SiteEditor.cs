using System;
using System.Windows.Forms;

using Garvatec.Windows.UI;
using Garvatec.Server.Data;   //for site configuration
using Garvatec.Monitor;
using Garvatec.Analyst.Data;


namespace Garvatec.Server.Admin.Controls
{
    /// <summary>
    /// Provides editing of a single site configuration within a list of site configurations
    /// </summary>
    public partial class SiteEditor : UserControl
    {
        private SiteConfiguration m_Configuration; //the site we're displaying

        private bool m_IsValid; //tracks whether the current data is valid (for the IsValid property and the IsValidChanged event).

        /// <summary>
        /// Creates a new instance of this user control
        /// </summary>
        public SiteEditor()
        {
            InitializeComponent();

            // Applied after InitializeComponent so it overrides the fonts the designer set.
            FormTools.ApplyOSFont(this); //fix the fonts to be the OS-specific default.

            //set up the port options

            cboServerPort.Properties.Items.Add("80"); //well-known HTTP port
            cboServerPort.Properties.Items.Add("443"); //well-known HTTPS port
            // Set after the items exist so "80" matches a listed value.
            cboServerPort.SelectedText = "80"; //need to set this after we set the possible values.

            lblServerInfo.Text = null;
        }

        /// <summary>
        /// Configuration currently being edited
        /// </summary>
        public SiteConfiguration Configuration
        {
            get
            {
                return m_Configuration;
            }
            set
            {
                SetDisplayConfiguration(value);
            }
        }

        /// <summary>
        /// Save changes made to the displayed Teamsite Configuration.  This means updating the in-memory object, not saving it to the file. That requires separate calls.
        /// </summary>
        /// <remarks>This method does NOT do any validation.</remarks>
        public void Save()
        {
            // Text is copied unvalidated; callers should check IsValid before calling Save.
            m_Configuration.HostName = txtPrivateHostName.Text;
            m_Configuration.ApplicationBaseDirectory = txtPrivateAppPath.Text;

            //trim off whitespace
            if (!string.IsNullOrEmpty(m_Configuration.ApplicationBaseDirectory))
            {
                m_Configuration.ApplicationBaseDirectory = m_Configuration.ApplicationBaseDirectory.Trim();
            }

            // An unchecked override box stores 0, which SetDisplayConfiguration reads back as "no
            // custom port". The port text is parsed without a check here, so a non-numeric entry
            // throws unless IsValid was checked first.
            m_Configuration.Port = (chkOverridePort.Checked) ? int.Parse(cboServerPort.Text) : 0;
            m_Configuration.UseSsl = chkUseSSL.Checked;
        }

        /// <summary>
        /// Indicates that the currently displayed configuration is valid. Used when data is bound via data bindings (which is why we check for changes in this property during a value check)
        /// </summary>
        /// <remarks>Event is raised during TextChanged events when IsValid changes for the control</remarks>
        public bool IsValid
        {
            get
            {
                return m_IsValid;
            }
        }

        /// <summary>
        /// Raises the IsValidChanged event
        /// </summary>
        protected virtual void OnIsValidChanged()
        {
            // Copied to a local so a handler removed between the null check and the call cannot
            // cause a null dereference.
            EventHandler handler = IsValidChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs when the host box loses focus, not on every keystroke, so typing is never rewritten
        /// mid-edit.
        /// </summary>
        private void ReformatHostName()
        {
            string reformatted = txtPrivateHostName.Text;

            if (!String.IsNullOrEmpty(reformatted))
            {
                try
                {
                    //remove protocol specs
                    if (reformatted.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                    {
                        reformatted = reformatted.Substring(7);
                    }
                    else if (reformatted.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    {
                        reformatted = reformatted.Substring(8);
                    }

                    // Setting the text raises EditValueChanged, which revalidates with the tidied
                    // value.
                    txtPrivateHostName.Text = reformatted;
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.Repository.Subscription", "Unable to reformat host name", null);
                }
            }

        }

        /// <summary>
        /// Runs when the path box loses focus; inner slashes are kept, only the leading and
        /// trailing ones go.
        /// </summary>
        private void ReformatPrivateAppPath()
        {
            string reformatted = txtPrivateAppPath.Text;

            if (!String.IsNullOrEmpty(reformatted))
            {
                try
                {
                    //replace back slashes with forward slashes
                    reformatted = reformatted.Replace('\\', '/');

                    //get rid of opening and closing slashes
                    reformatted = reformatted.Trim('/');

                    txtPrivateAppPath.Text = reformatted;
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.Repository.Subscription", "Unable to reformat private app path", null);
                }
            }
        }

        /// <summary>
        /// Changes the displayed site configuration
        /// </summary>
        /// <param name="configuration"></param>
        private void SetDisplayConfiguration(SiteConfiguration configuration)
        {
            m_Configuration = configuration;
            if (m_Configuration == null)
            {
                txtPrivateHostName.Enabled = false;
                txtPrivateHostName.Text = null;
                txtPrivateAppPath.Enabled = false;
                txtPrivateAppPath.Text = null;
                chkOverridePort.Enabled = false;
                chkUseSSL.Enabled = false;
                cboServerPort.Enabled = false;
            }
            else
            {
                txtPrivateHostName.Text = m_Configuration.HostName;
                txtPrivateHostName.Enabled = true;
                txtPrivateAppPath.Text = m_Configuration.ApplicationBaseDirectory;
                txtPrivateAppPath.Enabled = true;
                // A stored port of 0 means no override; the combo keeps whatever text it last
                // showed.
                if (m_Configuration.Port == 0)
                {
                    chkOverridePort.Checked = false;
                }
                else
                {
                    chkOverridePort.Checked = true;
                    cboServerPort.Text = m_Configuration.Port.ToString();
                }
                chkOverridePort.Enabled = true;
                chkUseSSL.Checked = m_Configuration.UseSsl;
                chkUseSSL.Enabled = true;

                // Only reached for a non-null configuration, so a null configuration leaves
                // IsValid and the preview as they were.
                ValidateData(); //updates IsValid
        }

            //and set focus
            txtPrivateHostName.Focus();
        }

        private void ValidateData()
        {
            bool isValid = !String.IsNullOrWhiteSpace(txtPrivateHostName.Text);

            // Port stays 0 unless the override box is checked, so the preview address is built
            // with 0 meaning the default port for the chosen protocol.
            int port = 0; //fake default
            if (chkOverridePort.Checked)
            {
                if (!int.TryParse(cboServerPort.Text, out port))
                {
                    isValid = false;
                }
            }

            // The port box is usable only while the override is checked, so its enablement follows
            // every revalidation.
            if (chkOverridePort.Checked)
            {
                cboServerPort.Enabled = true;
            }
            else
            {
                cboServerPort.Enabled = false;
            }

            //update the preview label if valid
            if (isValid)
            {
                string baseAddress = SiteConfiguration.BaseAddress(txtPrivateHostName.Text, chkUseSSL.Checked, port, txtPrivateAppPath.Text);
                
                lblServerInfo.Text = baseAddress;
                lblServerInfo.Links.Clear();

                // The whole label text becomes one link whose data is the address, which the click
                // handler passes to the shell to open.
                lblServerInfo.Links.Add(0, lblServerInfo.Text.Length, baseAddress);
                lblServerInfo.Enabled = true;
            }
            else
            {
                // When the data is invalid the last valid preview stays visible but disabled
                // rather than being cleared.
                lblServerInfo.Enabled = false;
            }

            // IsValidChanged is raised only when validity flips, not on every edit, so listeners
            // see one event per change of state.
            if (m_IsValid != isValid)
            {
                m_IsValid = isValid;
                OnIsValidChanged();
            }
        }

        private void txtPrivateAppPath_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txtPrivateAppPath_Leave(object sender, EventArgs e)
        {
            ReformatPrivateAppPath();
        }

        private void txtPrivateHostName_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txtPrivateHostName_Leave(object sender, EventArgs e)
        {
            ReformatHostName();
        }

        private void cboServerPort_EditValueChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void chkOverridePort_CheckedChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void chkUseSSL_CheckedChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void lblServerInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The link data is the preview address; failures to launch it are logged rather
                // than shown.
                System.Diagnostics.Process.Start(e.Link.LinkData as string);
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Garvatec.Repository.Subscription", true);
            }
        }

        /// <summary>Fires when IsValid changes. Read this property to determine if the currently displayed data is valid</summary>
        public event EventHandler IsValidChanged;
    }
}
