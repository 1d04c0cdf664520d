/*
 * A wizard page that collects the settings needed to subscribe to either the hosted Loupe service
 * or a private server, copies them into a shared RepositorySubscriptionRequest, and keeps the
 * wizard from moving on until a connection test succeeds. Initialize supplies the request, and the
 * other members read it without a null check, so Initialize has to run first and receive a
 * RepositorySubscriptionRequest. OnEnter fills the fields from the request and shows the panels
 * for the chosen mode. Every edit re-runs ValidateData, which raises IsValidChanged only when the
 * page's validity flips. Store writes the fields back, then waits on a thread-pool connection test
 * and sets cancel if the test fails.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Core.Windows.UI.Internal
{
	internal class UIRepositorySubscriptionConfigurationPage : UserControl, IUIWizardInputPage, IUIWizardPage
	{
		/// <summary>
		/// Category used when logging exceptions from the connection test and from the reformatting
		/// helpers.
		/// </summary>
		private const string LogCategory = "Garvatec.Repository.Subscription";

		/// <summary>
		/// Its UseGarvatecSds flag decides, in every member, whether the hosted-account fields or
		/// the private-server fields apply.
		/// </summary>
		private RepositorySubscriptionRequest m_Request;

		private System.ComponentModel.IContainer components;
		private Panel footerPanel;
		private TextEdit txtPassword;
		private Label label10;
		private Button btnConnect;
		private Panel privateSdsPanel;
		private TextEdit txtPrivateHostName;
		private Label label3;
		private TextEdit txtPrivateAppPath;
		private Label label5;
		private Panel garvatecSdsPanel;
		private TextEdit txtCustomerName;
		private Label label2;
		private FlowLayoutPanel flowLayoutPanel1;
		private CheckEdit chkUseSSL;
		private Panel emailPortPanel;
		private ComboBoxEdit cboServerPort;
		private CheckEdit chkOverridePort;
		private Panel garvatecSdsLinkPanel;
		private LinkLabel linkGarvatecSDS;
		private ToolTip toolTipGenerator;

		public UIRepositorySubscriptionConfigurationPage()
		{
			// Must run first, because the font pass and the item list below work on controls that
			// it creates.
			InitializeComponent();
			FormTools.ApplyOSFont(this);

			//set our server port options
			cboServerPort.Properties.Items.Add("80");
			cboServerPort.Properties.Items.Add("443");

			cboServerPort.SelectedText = "80";
			// The handler is attached only after the default text is set, so that change does not
			// call ValidateData while m_Request is still null.
			cboServerPort.TextChanged += new EventHandler(cboServerPort_TextChanged);
		}

		public void Initialize(object requestData)
		{
			// `as` leaves m_Request null if the argument is of any other type.
			m_Request = requestData as RepositorySubscriptionRequest;
		}

		/// <summary>
		/// For example, UseGarvatecSds true gives "Subscribe to the Garvatec Loupe Service".
		/// </summary>
		public string Title
		{
			get
			{
				string serviceName;
				if(m_Request.UseGarvatecSds == true)
				{
                    serviceName = "the Garvatec Loupe Service";
				}
				else
				{
					serviceName="your private Server";
				}

                return "Subscribe to " + serviceName;
			}
		}

        public string Instructions
        {
            get
            {
                if(m_Request.UseGarvatecSds == false)
                {
                    return "Please provide the server information and password for your private Loupe Server.";
                }
            	
                return "Please provide your Loupe Service account name and password.  If you don't have one, go to www.vendor-site.example and subscribe instantly!";
            }
        }

		/// <summary>
		/// A stored Port of 0 means no override, so the checkbox is cleared. A value such as 8080
		/// checks the box and puts "8080" in the combo. The closing ValidateData call computes the
		/// state even when no field's text actually changed.
		/// </summary>
		public void OnEnter()
		{
			//decide what we're doing.
            if (m_Request.UseGarvatecSds == true)
			{
				//specific to our repository
				txtCustomerName.Text = m_Request.CustomerName;
				garvatecSdsPanel.Visible = true;
                garvatecSdsLinkPanel.Visible = true; 
				privateSdsPanel.Visible = false;

				txtCustomerName.Focus();
			}
			else
			{
				garvatecSdsPanel.Visible = false;
				garvatecSdsLinkPanel.Visible = false; 
				privateSdsPanel.Visible = true;

				//private host
				txtPrivateHostName.Text = m_Request.HostName;
				txtPrivateAppPath.Text = m_Request.ApplicationBaseDirectory;

				//port
				if (m_Request.Port == 0)
				{
					chkOverridePort.Checked = false;
				}
				else
				{
					chkOverridePort.Checked = true;
					cboServerPort.Text = m_Request.Port.ToString();
				}

				chkUseSSL.Checked = m_Request.UseSsl;

				txtPrivateHostName.Focus();
			}


			//all static.
			txtPassword.Text = m_Request.Password;

			ValidateData();
		}

		/// <summary>
		/// Volatile because the pool thread writes it and the UI thread polls it in Store.
		/// </summary>
		private volatile bool m_TestingConnection;

		/// <summary>
		/// Both results are written by the worker before it clears m_TestingConnection, and Store
		/// reads them only after the flag has gone false.
		/// </summary>
		private string m_TestingStatusMessage;
		private bool m_TestingIsValid;

		#region IUIWizardPage Members

		/// <summary>
		/// Cached validity, which starts out false; SetNextEnabled compares against it so the event
		/// fires only on real changes.
		/// </summary>
		private bool m_NextEnabled;

		public bool IsValid
		{
			get { return m_NextEnabled; }
		}

		string IUIWizardPage.Name
		{
			get { return this.Name; }
		}

		public void Store(ref bool cancel)
		{
            if (m_Request.UseGarvatecSds == true)
			{
				m_Request.CustomerName = txtCustomerName.Text.Trim();
			}
			else
			{
				m_Request.HostName = txtPrivateHostName.Text;
				m_Request.ApplicationBaseDirectory = txtPrivateAppPath.Text;

				//make sure we don't have any leading or trailing spaces
				if(string.IsNullOrEmpty(m_Request.ApplicationBaseDirectory) == false)
				{
					m_Request.ApplicationBaseDirectory = m_Request.ApplicationBaseDirectory.Trim();
				}

				// Writes 0 when the override is off, which is the value OnEnter reads back as "no
				// override".
				m_Request.Port = (chkOverridePort.Checked == true) ? int.Parse(cboServerPort.Text) : 0;
				m_Request.UseSsl = chkUseSSL.Checked;
			}

			m_Request.Password = txtPassword.Text.Trim();

			//we need to test that we can actually make a connection before we continue.
			using (WaitCursorManager waitCursorManager = new WaitCursorManager(this))
			{
				// The flag is set before the work item is queued, so the wait loop cannot see
				// false before the worker has started.
				m_TestingConnection = true;
				System.Threading.ThreadPool.QueueUserWorkItem(AsyncRequestCanConnect);

				// The UI thread waits here, checking every 16 ms under the wait cursor, and
				// handles no messages until the test finishes.
				while (m_TestingConnection == true)
				{
                    System.Threading.Thread.Sleep(16);
				}

				if (m_TestingIsValid == false)
				{
                   cancel = true;
                   string message = String.Format("Unable to establish a connection to the server because:\r\n{0}\r\n\r\nTo complete this wizard the server must be available and accessible to this computer.", m_TestingStatusMessage);
                   MessageBox.Show(message, "Unable to Connect to Loupe Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. The finally block clears the flag on every path, so
		/// Store's loop ends even when CanConnect throws. In that case the exception text becomes
		/// the status message shown to the user.
		/// </summary>
		private void AsyncRequestCanConnect(object state)
		{
			try
			{
				string message;
				m_TestingIsValid = m_Request.CanConnect(out message);
				m_TestingStatusMessage = message;
			}
			catch(Exception ex)
			{
				Monitor.Log.RecordException(0, ex, null, LogCategory, true);
				m_TestingStatusMessage = ex.Message;
			}
            finally
            {
                m_TestingConnection = false;
            }
            
		}
		public event EventHandler IsValidChanged;

		/// <summary>
		/// Copies the delegate to a local before the null check, so a handler removed between the
		/// check and the call cannot lead to invoking null.
		/// </summary>
		protected void OnIsValidChanged()
		{
			EventHandler handler = IsValidChanged;
			if (handler != null)
				handler(this, new EventArgs());
		}

		#endregion

		#region Data Validation

		private void ReformatHostName()
		{
			//we strip off http:// if they left us a complete URL.
			string value = txtPrivateHostName.Text;
			if (string.IsNullOrEmpty(value) == false)
			{
				try
				{
					if (value.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
					{
						value = value.Substring(7);
					}
					else if(value.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
					{
						value = value.Substring(8);
					}

					txtPrivateHostName.Text = value;
				}
				catch(Exception ex)
				{
                    Monitor.Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to reformat host name", null);
				}
			}
		}

		/// <summary>
		/// Backslashes become forward slashes and outer slashes are dropped, so "\app\sub\" becomes
		/// "app/sub".
		/// </summary>
		private void ReformatPrivateAppPath()
		{
			string value = txtPrivateAppPath.Text;
			if (string.IsNullOrEmpty(value) == false)
			{
				try
				{
					//strip out any incorrect directory constructs
					value = value.Replace('\\', '/');
					value = value.Trim('/');

					txtPrivateAppPath.Text = value;
				}
				catch (Exception ex)
				{
					Monitor.Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to reformat private app path", null);
				}
			}
		}

		/// <summary>
		/// Checks only that the fields are present. Whitespace-only text counts as empty, and the
		/// port must parse as an int only when the override box is checked.
		/// </summary>
		private void ValidateData()
		{
			//we track whether all the fields have enough data in them to be OK for us to authenticate with
			//the server, but we don't enforce anything that the server hasn't already told us.
			bool valid = true;

            if (m_Request.UseGarvatecSds == true)
			{
				//hosted
				if (string.IsNullOrEmpty(txtCustomerName.Text))
				{
					valid = false;
				}
				else if (string.IsNullOrEmpty(txtCustomerName.Text.Trim()))
				{
					valid = false;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(txtPrivateHostName.Text) || string.IsNullOrEmpty(txtPrivateHostName.Text.Trim()))
				{
					valid = false;
				}

				if (chkOverridePort.Checked)
				{
                    //must be a valid number
                    int port;
					if (int.TryParse(cboServerPort.Text, out port) == false)
					{
						valid = false;
					}
				}

				// The port combo can be edited only while the override box is checked.
				cboServerPort.Enabled = chkOverridePort.Checked;
			}


			//password - this is the only field both pages share.
			if (string.IsNullOrEmpty(txtPassword.Text) || string.IsNullOrEmpty(txtPassword.Text.Trim()))
			{
				valid = false;
			}
				
			SetNextEnabled(valid);

			//never any error messages here, logically we're always ready to connect.
		}

		/// <summary>
		/// Leaving early when nothing changed means listeners hear only about real flips between
		/// valid and invalid.
		/// </summary>
		private void SetNextEnabled(bool enabled)
		{
			if (enabled == m_NextEnabled)
				return; //no change, don't bother anybody

			m_NextEnabled = enabled;

			OnIsValidChanged();
		}

		private void flowLayoutPanel1_Resize(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			// For example, a panel 417 px wide with no padding gives 407, and a child at Left 0 is
			// made 407 px wide.
			int width = control.Width - control.Padding.Left - control.Padding.Right - 10;  //10 pixels is the width of the scrollbar
            garvatecSdsPanel.Width = width - garvatecSdsPanel.Left;
            privateSdsPanel.Width = width - privateSdsPanel.Left;
            footerPanel.Width =   width - footerPanel.Left;
		}

		/// <summary>
		/// Each text and checkbox handler below simply reruns the whole validation, so every rule
		/// lives in ValidateData.
		/// </summary>
		private void txtPassword_TextChanged(object sender, EventArgs e)
		{
			ValidateData();
		}
        
		private void txtPrivateAppPath_TextChanged(object sender, EventArgs e)
		{
			ValidateData();
		}

		/// <summary>
		/// The path is reformatted on Leave rather than on each keystroke, so the text is not
		/// rewritten while the user is typing.
		/// </summary>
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

		private void txtCustomerName_TextChanged(object sender, EventArgs e)
		{
			ValidateData();
		}

		private void chkOverridePort_CheckedChanged(object sender, EventArgs e)
		{
			ValidateData();
		}

		private void cboServerPort_TextChanged(object sender, EventArgs e)
		{
			ValidateData();
		}

		#endregion

		private void linkGarvatecSDS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			RepositorySubscriptionRequest.DisplaySDSTrialPage();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds the control tree. The flow panel stacks the account, private-server, password and
		/// link panels top-down in that order, and OnEnter hides the panels that don't apply. The
		/// events for every field except cboServerPort are wired here; that one is wired in the
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.footerPanel = new System.Windows.Forms.Panel();
			this.txtPassword = new DevExpress.XtraEditors.TextEdit();
			this.label10 = new System.Windows.Forms.Label();
			this.btnConnect = new System.Windows.Forms.Button();
			this.privateSdsPanel = new System.Windows.Forms.Panel();
			this.chkUseSSL = new DevExpress.XtraEditors.CheckEdit();
			this.emailPortPanel = new System.Windows.Forms.Panel();
			this.cboServerPort = new DevExpress.XtraEditors.ComboBoxEdit();
			this.chkOverridePort = new DevExpress.XtraEditors.CheckEdit();
			this.txtPrivateHostName = new DevExpress.XtraEditors.TextEdit();
			this.label3 = new System.Windows.Forms.Label();
			this.txtPrivateAppPath = new DevExpress.XtraEditors.TextEdit();
			this.label5 = new System.Windows.Forms.Label();
			this.garvatecSdsPanel = new System.Windows.Forms.Panel();
			this.txtCustomerName = new DevExpress.XtraEditors.TextEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.garvatecSdsLinkPanel = new System.Windows.Forms.Panel();
			this.linkGarvatecSDS = new System.Windows.Forms.LinkLabel();
			this.toolTipGenerator = new System.Windows.Forms.ToolTip(this.components);
			this.footerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
			this.privateSdsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkUseSSL.Properties)).BeginInit();
			this.emailPortPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cboServerPort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkOverridePort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPrivateHostName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPrivateAppPath.Properties)).BeginInit();
			this.garvatecSdsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtCustomerName.Properties)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.garvatecSdsLinkPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// footerPanel
			// 
			this.footerPanel.Controls.Add(this.txtPassword);
			this.footerPanel.Controls.Add(this.label10);
			this.footerPanel.Controls.Add(this.btnConnect);
			this.footerPanel.Location = new System.Drawing.Point(0, 159);
			this.footerPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.footerPanel.Name = "footerPanel";
			this.footerPanel.Size = new System.Drawing.Size(386, 27);
			this.footerPanel.TabIndex = 2;
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(68, 3);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Properties.UseSystemPasswordChar = true;
			this.txtPassword.Size = new System.Drawing.Size(227, 20);
			this.txtPassword.TabIndex = 1;
			this.toolTipGenerator.SetToolTip(this.txtPassword, "The unique password for the server used for creating new connections");
			this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(3, 6);
			this.label10.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(56, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "Password:";
			// 
			// btnConnect
			// 
			this.btnConnect.Location = new System.Drawing.Point(111, 210);
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.Size = new System.Drawing.Size(86, 27);
			this.btnConnect.TabIndex = 10;
			this.btnConnect.Text = "Connect";
			this.btnConnect.UseVisualStyleBackColor = true;
			// 
			// privateSdsPanel
			// 
			this.privateSdsPanel.Controls.Add(this.chkUseSSL);
			this.privateSdsPanel.Controls.Add(this.emailPortPanel);
			this.privateSdsPanel.Controls.Add(this.txtPrivateHostName);
			this.privateSdsPanel.Controls.Add(this.label3);
			this.privateSdsPanel.Controls.Add(this.txtPrivateAppPath);
			this.privateSdsPanel.Controls.Add(this.label5);
			this.privateSdsPanel.Location = new System.Drawing.Point(0, 29);
			this.privateSdsPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.privateSdsPanel.Name = "privateSdsPanel";
			this.privateSdsPanel.Size = new System.Drawing.Size(386, 127);
			this.privateSdsPanel.TabIndex = 1;
			// 
			// chkUseSSL
			// 
			this.chkUseSSL.Location = new System.Drawing.Point(65, 52);
			this.chkUseSSL.Name = "chkUseSSL";
			this.chkUseSSL.Properties.Caption = "Connect Via SSL";
			this.chkUseSSL.Size = new System.Drawing.Size(107, 19);
			this.chkUseSSL.TabIndex = 4;
			this.toolTipGenerator.SetToolTip(this.chkUseSSL, "When checked, all communication with the server will be encrypted with SSL. (Requires the server support SSL)");
			// 
			// emailPortPanel
			// 
			this.emailPortPanel.Controls.Add(this.cboServerPort);
			this.emailPortPanel.Controls.Add(this.chkOverridePort);
			this.emailPortPanel.Location = new System.Drawing.Point(68, 84);
			this.emailPortPanel.Name = "emailPortPanel";
			this.emailPortPanel.Size = new System.Drawing.Size(271, 24);
			this.emailPortPanel.TabIndex = 5;
			// 
			// cboServerPort
			// 
			this.cboServerPort.Location = new System.Drawing.Point(171, 3);
			this.cboServerPort.Name = "cboServerPort";
			this.cboServerPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cboServerPort.Size = new System.Drawing.Size(64, 20);
			this.cboServerPort.TabIndex = 1;
			// 
			// chkOverridePort
			// 
			this.chkOverridePort.Location = new System.Drawing.Point(-3, 3);
			this.chkOverridePort.Name = "chkOverridePort";
			this.chkOverridePort.Properties.Caption = "Use a Non-standard Port:";
			this.chkOverridePort.Size = new System.Drawing.Size(165, 19);
			this.chkOverridePort.TabIndex = 0;
			this.toolTipGenerator.SetToolTip(this.chkOverridePort, "Optional. Check to specify an alternate TCP/IP port to connect to the server with.");
			this.chkOverridePort.CheckedChanged += new System.EventHandler(this.chkOverridePort_CheckedChanged);
			// 
			// txtPrivateHostName
			// 
			this.txtPrivateHostName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtPrivateHostName.Location = new System.Drawing.Point(67, 0);
			this.txtPrivateHostName.Name = "txtPrivateHostName";
			this.txtPrivateHostName.Size = new System.Drawing.Size(316, 20);
			this.txtPrivateHostName.TabIndex = 1;
			this.toolTipGenerator.SetToolTip(this.txtPrivateHostName, "The full DNS name of the server that is running your server");
			this.txtPrivateHostName.TextChanged += new System.EventHandler(this.txtPrivateHostName_TextChanged);
			this.txtPrivateHostName.Leave += new System.EventHandler(this.txtPrivateHostName_Leave);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 3);
			this.label3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(41, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Server:";
			// 
			// txtPrivateAppPath
			// 
			this.txtPrivateAppPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtPrivateAppPath.Location = new System.Drawing.Point(130, 26);
			this.txtPrivateAppPath.Name = "txtPrivateAppPath";
			this.txtPrivateAppPath.Size = new System.Drawing.Size(253, 20);
			this.txtPrivateAppPath.TabIndex = 3;
			this.toolTipGenerator.SetToolTip(this.txtPrivateAppPath, "Optional. The virtual directory on the server to where Loupe Server is installed");
			this.txtPrivateAppPath.TextChanged += new System.EventHandler(this.txtPrivateAppPath_TextChanged);
			this.txtPrivateAppPath.Leave += new System.EventHandler(this.txtPrivateAppPath_Leave);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(64, 29);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "App Path:";
			// 
			// garvatecSdsPanel
			// 
			this.garvatecSdsPanel.Controls.Add(this.txtCustomerName);
			this.garvatecSdsPanel.Controls.Add(this.label2);
			this.garvatecSdsPanel.Location = new System.Drawing.Point(0, 0);
			this.garvatecSdsPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.garvatecSdsPanel.Name = "garvatecSdsPanel";
			this.garvatecSdsPanel.Size = new System.Drawing.Size(386, 26);
			this.garvatecSdsPanel.TabIndex = 0;
			// 
			// txtCustomerName
			// 
			this.txtCustomerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtCustomerName.Location = new System.Drawing.Point(89, 3);
			this.txtCustomerName.Name = "txtCustomerName";
			this.txtCustomerName.Size = new System.Drawing.Size(294, 20);
			this.txtCustomerName.TabIndex = 1;
			this.toolTipGenerator.SetToolTip(this.txtCustomerName, "Your Loupe Service Account Name (does not contain spaces or punctuation)");
			this.txtCustomerName.TextChanged += new System.EventHandler(this.txtCustomerName_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 6);
			this.label2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Account Name:";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.flowLayoutPanel1.Controls.Add(this.garvatecSdsPanel);
			this.flowLayoutPanel1.Controls.Add(this.privateSdsPanel);
			this.flowLayoutPanel1.Controls.Add(this.footerPanel);
			this.flowLayoutPanel1.Controls.Add(this.garvatecSdsLinkPanel);
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(417, 264);
			this.flowLayoutPanel1.TabIndex = 0;
			this.flowLayoutPanel1.Resize += new System.EventHandler(this.flowLayoutPanel1_Resize);
			// 
			// garvatecSdsLinkPanel
			// 
			this.garvatecSdsLinkPanel.Controls.Add(this.linkGarvatecSDS);
			this.garvatecSdsLinkPanel.Location = new System.Drawing.Point(0, 189);
			this.garvatecSdsLinkPanel.Margin = new System.Windows.Forms.Padding(0);
			this.garvatecSdsLinkPanel.Name = "garvatecSdsLinkPanel";
			this.garvatecSdsLinkPanel.Size = new System.Drawing.Size(386, 29);
			this.garvatecSdsLinkPanel.TabIndex = 3;
			// 
			// linkGarvatecSDS
			// 
			this.linkGarvatecSDS.ActiveLinkColor = System.Drawing.Color.Black;
			this.linkGarvatecSDS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.linkGarvatecSDS.AutoSize = true;
			this.linkGarvatecSDS.Location = new System.Drawing.Point(3, 0);
			this.linkGarvatecSDS.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.linkGarvatecSDS.Name = "linkGarvatecSDS";
			this.linkGarvatecSDS.Size = new System.Drawing.Size(326, 13);
			this.linkGarvatecSDS.TabIndex = 0;
			this.linkGarvatecSDS.TabStop = true;
			this.linkGarvatecSDS.Text = "Need an account? Sign up for a free trial account online in seconds";
			this.linkGarvatecSDS.VisitedLinkColor = System.Drawing.Color.Blue;
			this.linkGarvatecSDS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkGarvatecSDS_LinkClicked);
			// 
			// UIRepositorySubscriptionConfigurationPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "UIRepositorySubscriptionConfigurationPage";
			this.Size = new System.Drawing.Size(417, 380);
			this.footerPanel.ResumeLayout(false);
			this.footerPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
			this.privateSdsPanel.ResumeLayout(false);
			this.privateSdsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkUseSSL.Properties)).EndInit();
			this.emailPortPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cboServerPort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkOverridePort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPrivateHostName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPrivateAppPath.Properties)).EndInit();
			this.garvatecSdsPanel.ResumeLayout(false);
			this.garvatecSdsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtCustomerName.Properties)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.garvatecSdsLinkPanel.ResumeLayout(false);
			this.garvatecSdsLinkPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
