namespace Garvatec.Monitor.Windows.UI {
	partial class UIThreadsSelect {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.threadsListBox = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// threadsListBox
			// 
			this.threadsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.threadsListBox.FormattingEnabled = true;
			this.threadsListBox.Location = new System.Drawing.Point( 0, 0 );
			this.threadsListBox.Name = "threadsListBox";
			this.threadsListBox.Size = new System.Drawing.Size( 150, 139 );
			this.threadsListBox.TabIndex = 0;
			this.threadsListBox.ThreeDCheckBoxes = true;
			this.threadsListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler( this.threadsListBox_ItemCheck );
			// 
			// UIThreadsSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.threadsListBox );
			this.Name = "UIThreadsSelect";
			this.ResumeLayout( false );

		}

		#endregion

		private System.Windows.Forms.CheckedListBox threadsListBox;
	}
}
