using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

using Garvatec.Analyst.Data;
using Garvatec.Server.Messaging;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Controls
{
    public partial class LiveSessionsEditor : DevExpress.XtraEditors.XtraUserControl
    {
        private bool m_IsValid;

        public LiveSessionsEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With live sessions turned off, only Enabled is written and the ports and certificate
        /// keep their previous values.
        /// </summary>
        public void Save(LiveStreamConfiguration configuration)
        {
            if (optLiveStreamDisable.Checked)
            {
                configuration.Enabled = false;
                return; //no further configuration required if it's not enabled.
            }

            configuration.Enabled = true;
            // Convert.ToInt32 throws on text that isn't a number, so callers should only save
            // while IsValid is true.
            configuration.AgentPort = Convert.ToInt32(txtLiveAgentPort.Text);
            configuration.ClientPort = Convert.ToInt32(txtLiveClientPort.Text);
            configuration.UseSsl = chkLiveStreamUseSsl.Checked;

            // EditValue holds the lookup's ValueMember, which is the thumbprint, so
            // CertificateName stores a thumbprint rather than a friendly name.
            if (configuration.UseSsl)
            {
                //persist the selected certificate, translating the friendly name into the real thumbprint
                configuration.CertificateName = (string)cboLiveStreamSslCertificate.EditValue;
            }
        }

        public void Reload(LiveStreamConfiguration configuration)
        {
            if (configuration == null)
            {
                // Only the disable option is set here; the ports and SSL fields keep whatever they
                // held before.
                optLiveStreamDisable.Checked = true; //it's not in configuration, so it's not configured - disable it!
            }
            else
            {
                optLiveStreamDisable.Checked = !configuration.Enabled;
                optLiveStreamEnable.Checked = configuration.Enabled;

                txtLiveAgentPort.Text = configuration.AgentPort.ToString();
                txtLiveClientPort.Text = configuration.ClientPort.ToString();

                chkLiveStreamUseSsl.Checked = configuration.UseSsl;

                //refresh the list because it's easier to do it here than whenever they drop the combo down to see the list
                RefreshCertificateList();

                // The list must be refreshed before assigning EditValue, because the lookup can
                // only match a thumbprint against rows already in its data source.
                cboLiveStreamSslCertificate.EditValue = configuration.CertificateName;
            }

            // These defaults are for display only and are not written into the text boxes.
            lblLiveStreamAgentPort.Text = string.Format("(default is {0})", 29971);
            lblLiveStreamClientPort.Text = string.Format("(default is {0})", 29970);

            //refresh our state
            ValidateLiveStream();
        }

        /// <summary>
        /// Returns whether or not this control is holding valid data that should be saved.
        /// Will raise IsValidChanged event when this value changes.
        /// </summary>
        public bool IsValid
        {
            get { return m_IsValid; }
        }

        public event EventHandler IsValidChanged;

        protected virtual void OnIsValidChanged()
        {
            EventHandler handler = IsValidChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #region Private Methods

        /// <summary>
        /// Fills the certificate lookup with friendly-name and thumbprint pairs from the
        /// LocalMachine store.
        /// </summary>
        private void RefreshCertificateList()
        {
            //Display all the certs in the LocalMachine certificate store by friendly name.
            BindingList<NameValuePair<String>> certList = new BindingList<NameValuePair<String>>();

            //see http://www.codeproject.com/Articles/26323/Certificates-X509-for-Dummies-Concepts-and-Query/ for details on the query filtering, which
            //is designed to make sure we only enumerate certificates that will behave in the way we need them to.
            X509Store certStore = new X509Store(StoreLocation.LocalMachine);
            try
            {
                certStore.Open(OpenFlags.OpenExistingOnly);
                // The final true limits the result to certificates that pass chain validation and
                // are valid right now, so one that expired since the last refresh drops out of the
                // list.
                X509Certificate2Collection certCollection = certStore.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, true);
                foreach (X509Certificate2 cert in certCollection)
                {
                    //Only list the certs that have a name, since they have to have a real name to be valuable.
                    //Those without names are chained intermediates or otherwise unsuitable.
                    if(string.IsNullOrEmpty(cert.FriendlyName)) continue;

                    certList.Add(new NameValuePair<string>(cert.FriendlyName, cert.Thumbprint));
                }
            }
            catch (Exception ex)
            {
                // A failed store read is logged and swallowed; certList stays empty, so SSL can't
                // pass validation until a certificate can be listed.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server Admin", "Unable to access certificate store", "While attempting to load the list of available X509 certificates from the store an exception was thrown, so the list won't be available.\r\nException: {0}", ex.Message);
            }
            finally
            {
                // Close is called even if Open failed, which leaves the store closed on every
                // path.
                certStore.Close();
            }

            // The list is rebuilt on every call, so certificates added to the store show up the
            // next time Reload runs.
            cboLiveStreamSslCertificate.Properties.DataSource = certList;
        }

        /// <summary>
        /// Recomputes IsValid from the current controls and marks fields that fail.
        /// </summary>
        private void ValidateLiveStream()
        {
            //first is it even on...
            bool isValid = true;
            if (optLiveStreamDisable.Checked)
            {
                liveStreamConfigurationPanel.Enabled = false;
            }
            else
            {
                liveStreamConfigurationPanel.Enabled = true;
                int port;
                if (!txtLiveAgentPort.ValidateAsInt(1, 65534, out port))
                    isValid = false;
                int wport;
                if (!txtLiveClientPort.ValidateAsInt(1, 65534, out wport))
                    isValid = false;

                // Equal ports are only checked once both parse in range; otherwise port and wport
                // may be unset and the comparison would flag a clash that isn't there.
                if ((isValid) && (port == wport))
                {
                    isValid = false;
                    txtLiveAgentPort.BackColor = MainWindow.InvalidDataColor;
                    txtLiveClientPort.BackColor = MainWindow.InvalidDataColor;
                }

                //SSL settings are also important...
                cboLiveStreamSslCertificate.Enabled = chkLiveStreamUseSsl.Checked;

                if (chkLiveStreamUseSsl.Checked)
                {
                    string certThumbprint = (string)cboLiveStreamSslCertificate.EditValue;
                    if (string.IsNullOrEmpty(certThumbprint))
                    {
                        isValid = false;
                        cboLiveStreamSslCertificate.BackColor = MainWindow.InvalidDataColor;
                    }
                    else
                    {
                        cboLiveStreamSslCertificate.BackColor = SystemColors.Window;
                    }
                }
                else
                {
                    cboLiveStreamSslCertificate.BackColor = SystemColors.Window;
                }
            }

            // IsValidChanged fires only on a real transition, so the many change handlers below
            // can call this freely without flooding listeners.
            if (m_IsValid != isValid)
            {
                m_IsValid = isValid;
                OnIsValidChanged();
            }
        }
        #endregion Private Methods

        private void txtLiveAgentPort_TextChanged(object sender, EventArgs e)
        {
            ValidateLiveStream();
        }

        private void txtLiveClientPort_TextChanged(object sender, EventArgs e)
        {
            ValidateLiveStream();
        }

        private void chkLiveStreamUseSsl_CheckedChanged(object sender, EventArgs e)
        {
            ValidateLiveStream();
        }

        private void cboLiveStreamSslCertificate_SelectedItemChanged(object sender, EventArgs e)
        {
            ValidateLiveStream();
        }

        private void optLiveStreamDisable_CheckedChanged(object sender, EventArgs e)
        {
            ValidateLiveStream();
        }

        private void optLiveStreamEnable_CheckedChanged(object sender, EventArgs e)
        {
            ValidateLiveStream();
        }


    }
}
