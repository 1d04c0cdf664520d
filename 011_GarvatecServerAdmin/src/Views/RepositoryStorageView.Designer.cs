namespace Garvatec.Server.Admin.Views
{
    partial class RepositoryStorageView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataStoragePanel = new System.Windows.Forms.Panel();
            this.lblSqlConnectionTestResult = new DevExpress.XtraEditors.LabelControl();
            this.btnRepositoryDatabaseTest = new DevExpress.XtraEditors.SimpleButton();
            this.btnRepositoryDatabaseChange = new DevExpress.XtraEditors.SimpleButton();
            this.txtRepositoryDatabase = new DevExpress.XtraEditors.TextEdit();
            this.label39 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnRepositoryDirChange = new DevExpress.XtraEditors.SimpleButton();
            this.txtRepositoryDirectory = new DevExpress.XtraEditors.TextEdit();
            this.label51 = new System.Windows.Forms.Label();
            this.dataRetentionPanel = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.dataRetentionEditor = new Garvatec.Server.Admin.Controls.DataRetentionEditor();
            this.btnHubRetentionSave = new DevExpress.XtraEditors.SimpleButton();
            this.dataStoragePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRepositoryDatabase.Properties)).BeginInit();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRepositoryDirectory.Properties)).BeginInit();
            this.dataRetentionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataStoragePanel
            // 
            this.dataStoragePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataStoragePanel.BackColor = System.Drawing.Color.Transparent;
            this.dataStoragePanel.Controls.Add(this.lblSqlConnectionTestResult);
            this.dataStoragePanel.Controls.Add(this.btnRepositoryDatabaseTest);
            this.dataStoragePanel.Controls.Add(this.btnRepositoryDatabaseChange);
            this.dataStoragePanel.Controls.Add(this.txtRepositoryDatabase);
            this.dataStoragePanel.Controls.Add(this.label39);
            this.dataStoragePanel.Controls.Add(this.label25);
            this.dataStoragePanel.Controls.Add(this.panel6);
            this.dataStoragePanel.Location = new System.Drawing.Point(3, 217);
            this.dataStoragePanel.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.dataStoragePanel.Name = "dataStoragePanel";
            this.dataStoragePanel.Size = new System.Drawing.Size(591, 113);
            this.dataStoragePanel.TabIndex = 3;
            // 
            // lblSqlConnectionTestResult
            // 
            this.lblSqlConnectionTestResult.Location = new System.Drawing.Point(179, 91);
            this.lblSqlConnectionTestResult.Name = "lblSqlConnectionTestResult";
            this.lblSqlConnectionTestResult.Size = new System.Drawing.Size(126, 13);
            this.lblSqlConnectionTestResult.TabIndex = 49;
            this.lblSqlConnectionTestResult.Text = "<SQL Connection Status>";
            // 
            // btnRepositoryDatabaseTest
            // 
            this.btnRepositoryDatabaseTest.Location = new System.Drawing.Point(90, 86);
            this.btnRepositoryDatabaseTest.Name = "btnRepositoryDatabaseTest";
            this.btnRepositoryDatabaseTest.Size = new System.Drawing.Size(75, 23);
            this.btnRepositoryDatabaseTest.TabIndex = 48;
            this.btnRepositoryDatabaseTest.Text = "Test";
            this.btnRepositoryDatabaseTest.Click += new System.EventHandler(this.btnRepositoryDatabaseTest_Click);
            // 
            // btnRepositoryDatabaseChange
            // 
            this.btnRepositoryDatabaseChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRepositoryDatabaseChange.Location = new System.Drawing.Point(501, 58);
            this.btnRepositoryDatabaseChange.Name = "btnRepositoryDatabaseChange";
            this.btnRepositoryDatabaseChange.Size = new System.Drawing.Size(75, 23);
            this.btnRepositoryDatabaseChange.TabIndex = 45;
            this.btnRepositoryDatabaseChange.Text = "Change";
            this.btnRepositoryDatabaseChange.Click += new System.EventHandler(this.btnRepositoryDatabaseChange_Click);
            // 
            // txtRepositoryDatabase
            // 
            this.txtRepositoryDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRepositoryDatabase.Location = new System.Drawing.Point(90, 59);
            this.txtRepositoryDatabase.Name = "txtRepositoryDatabase";
            this.txtRepositoryDatabase.Properties.ReadOnly = true;
            this.txtRepositoryDatabase.Size = new System.Drawing.Size(405, 20);
            this.txtRepositoryDatabase.TabIndex = 47;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(15, 62);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(39, 13);
            this.label39.TabIndex = 46;
            this.label39.Text = "Index:";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.BackColor = System.Drawing.Color.Transparent;
            this.label25.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label25.Location = new System.Drawing.Point(0, 0);
            this.label25.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(117, 20);
            this.label25.TabIndex = 28;
            this.label25.Text = "Data Storage";
            // 
            // panel6
            // 
            this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel6.Controls.Add(this.btnRepositoryDirChange);
            this.panel6.Controls.Add(this.txtRepositoryDirectory);
            this.panel6.Controls.Add(this.label51);
            this.panel6.Location = new System.Drawing.Point(0, 27);
            this.panel6.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(588, 26);
            this.panel6.TabIndex = 30;
            // 
            // btnRepositoryDirChange
            // 
            this.btnRepositoryDirChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRepositoryDirChange.Location = new System.Drawing.Point(501, 2);
            this.btnRepositoryDirChange.Name = "btnRepositoryDirChange";
            this.btnRepositoryDirChange.Size = new System.Drawing.Size(75, 23);
            this.btnRepositoryDirChange.TabIndex = 44;
            this.btnRepositoryDirChange.Text = "Change";
            this.btnRepositoryDirChange.Click += new System.EventHandler(this.btnRepositoryDirChange_Click);
            // 
            // txtRepositoryDirectory
            // 
            this.txtRepositoryDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRepositoryDirectory.Location = new System.Drawing.Point(90, 3);
            this.txtRepositoryDirectory.Name = "txtRepositoryDirectory";
            this.txtRepositoryDirectory.Properties.ReadOnly = true;
            this.txtRepositoryDirectory.Size = new System.Drawing.Size(405, 20);
            this.txtRepositoryDirectory.TabIndex = 29;
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(15, 6);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(68, 13);
            this.label51.TabIndex = 28;
            this.label51.Text = "File Storage:";
            // 
            // dataRetentionPanel
            // 
            this.dataRetentionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataRetentionPanel.BackColor = System.Drawing.Color.Transparent;
            this.dataRetentionPanel.Controls.Add(this.label17);
            this.dataRetentionPanel.Controls.Add(this.label18);
            this.dataRetentionPanel.Controls.Add(this.dataRetentionEditor);
            this.dataRetentionPanel.Controls.Add(this.btnHubRetentionSave);
            this.dataRetentionPanel.Location = new System.Drawing.Point(3, 3);
            this.dataRetentionPanel.Name = "dataRetentionPanel";
            this.dataRetentionPanel.Size = new System.Drawing.Size(591, 191);
            this.dataRetentionPanel.TabIndex = 2;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.BackColor = System.Drawing.Color.Transparent;
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.Location = new System.Drawing.Point(0, 0);
            this.label17.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(132, 20);
            this.label17.TabIndex = 45;
            this.label17.Text = "Data Retention";
            // 
            // label18
            // 
            this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label18.Location = new System.Drawing.Point(0, 23);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(588, 26);
            this.label18.TabIndex = 46;
            this.label18.Text = "To control disk usage on the Loupe Server it will automatically purge data based on when it was received.";
            // 
            // dataRetentionEditor
            // 
            this.dataRetentionEditor.Location = new System.Drawing.Point(3, 53);
            this.dataRetentionEditor.MaximumSizeMegaBytes = ((long)(0));
            this.dataRetentionEditor.Name = "dataRetentionEditor";
            this.dataRetentionEditor.Size = new System.Drawing.Size(585, 98);
            this.dataRetentionEditor.TabIndex = 44;
            this.dataRetentionEditor.ValidChanged += new System.EventHandler(this.dataRetentionEditor_ValidChanged);
            // 
            // btnHubRetentionSave
            // 
            this.btnHubRetentionSave.Location = new System.Drawing.Point(18, 157);
            this.btnHubRetentionSave.Name = "btnHubRetentionSave";
            this.btnHubRetentionSave.Size = new System.Drawing.Size(75, 23);
            this.btnHubRetentionSave.TabIndex = 43;
            this.btnHubRetentionSave.Text = "Save";
            this.btnHubRetentionSave.Click += new System.EventHandler(this.btnHubRetentionSave_Click);
            // 
            // RepositoryStorageView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataStoragePanel);
            this.Controls.Add(this.dataRetentionPanel);
            this.Name = "RepositoryStorageView";
            this.Size = new System.Drawing.Size(599, 342);
            this.dataStoragePanel.ResumeLayout(false);
            this.dataStoragePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRepositoryDatabase.Properties)).EndInit();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRepositoryDirectory.Properties)).EndInit();
            this.dataRetentionPanel.ResumeLayout(false);
            this.dataRetentionPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel dataStoragePanel;
        private DevExpress.XtraEditors.TextEdit txtRepositoryDatabase;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Panel panel6;
        private DevExpress.XtraEditors.TextEdit txtRepositoryDirectory;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Panel dataRetentionPanel;
        private DevExpress.XtraEditors.SimpleButton btnHubRetentionSave;
        private DevExpress.XtraEditors.SimpleButton btnRepositoryDatabaseChange;
        private DevExpress.XtraEditors.SimpleButton btnRepositoryDirChange;
        private DevExpress.XtraEditors.SimpleButton btnRepositoryDatabaseTest;
        private DevExpress.XtraEditors.LabelControl lblSqlConnectionTestResult;
        private Garvatec.Server.Admin.Controls.DataRetentionEditor dataRetentionEditor;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
    }
}
