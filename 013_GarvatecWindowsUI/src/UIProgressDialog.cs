#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec;

#endregion

namespace Garvatec.Windows.UI
{
	/// <summary>
	/// A modal Progress Dialog that allows the user to track the progress of a long-running task
	/// relieving them of the tedium of watching a mostly-useless Activity Indictor.
	/// </summary>
	public class UIProgressDialog : XtraForm
	{
		private delegate void UpdateProgressCallback(string labelCaption, int completedSteps, int maximumSteps);
		
		private ProgressMonitorStack m_ProgressMonitors;
		private bool m_Canceled;
		private bool m_ReadOnly;
		private bool m_Disposed;
		private bool m_TaskEnded;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblMessage;

		/// <summary>
		/// Instantiates a new UIProgressDialog.
		/// </summary>
		public UIProgressDialog()
		{
			InitializeComponent();
			FormTools.ApplyOSFont(this);
		}

		/// <summary>
		/// Execute the task using a wait callback.  The callback will block until the task is complete.
		/// Any exception the function throws will be caught and traced.
		/// </summary>
		/// <param name="callBack">The function to execute</param>
		/// <param name="arguments">The arguments for the task.  You can use one of the other wrapper objects are the data parameter.</param>
		/// <returns></returns>
		public bool Execute(WaitCallback callBack, AsyncTaskArguments arguments)
		{
			return Execute(callBack, arguments, true);
		}

		/// <summary>
		/// Execute the task using a wait callback.  The callback will block until the task is complete.
		/// </summary>
		/// <param name="callBack">The function to execute</param>
		/// <param name="arguments">The arguments for the task.  You can use one of the other wrapper objects are the data parameter.</param>
		/// <param name="cancelable"></param>
		/// <returns></returns>
		public bool Execute(WaitCallback callBack, AsyncTaskArguments arguments, bool cancelable)
		{
			// The prior wait-cursor setting is saved so the finally block restores it even when
			// ShowDialog or setup throws.
			bool useWaitCursor = Application.UseWaitCursor;
			Application.UseWaitCursor = true;
			try
			{
				this.m_ProgressMonitors = arguments.ProgressMonitors;
				this.Text = m_ProgressMonitors.Title;
				this.lblMessage.Text = String.Empty;

				// Handlers are attached before the task is queued so no Canceled, Completed or
				// Updated event raised by the task can be missed.
				this.m_ProgressMonitors.Canceled += new System.EventHandler<ProgressMonitorStackEventArgs>(this.Monitors_Canceled);
				this.m_ProgressMonitors.Completed += new System.EventHandler<ProgressMonitorStackEventArgs>(this.Monitors_Completed);
				this.m_ProgressMonitors.Updated += new System.EventHandler<ProgressMonitorStackEventArgs>(this.Monitors_Updated);

				// A maximum of zero puts the bar in marquee mode until the task reports real step
				// counts.
				UpdateProgress(this.Text, 0, 0);

				// The handle must exist before the task is queued so CloseForm can marshal to the
				// UI thread even if the task finishes before ShowDialog runs.
				if (!this.IsHandleCreated)
				{
					this.CreateHandle();
				}

				// set up the actual script to run once callback is set
				ThreadPool.QueueUserWorkItem(new WaitCallback(AsyncTaskExec), new object[] { callBack, arguments });

				// Set before ShowDialog because OnClosing reads this flag; with it false, Escape
				// and the close box cannot dismiss the dialog.
				btnCancel.Enabled = cancelable;
				// begin the window: when the script returns we close via callback
				this.ShowDialog();
				// ShowDialog blocks until AsyncTaskExec closes the form, so this returns true only
				// if a Canceled event arrived first.
				return this.m_Canceled;
			}
			finally
			{
				Application.UseWaitCursor = useWaitCursor;
			}
		}

		/// <summary>
		/// If this form is set to be uncancelable then disable the default behavior of closing on the escape key.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing is refused while cancel is disabled; CloseForm re-enables the button first
			// so the task's own close still succeeds.
			if (this.btnCancel.Enabled == false)
			{
				e.Cancel = true;
			}
			else if (!m_TaskEnded)
			{
				// Cancel, Escape or the close box asks the task to stop; the dialog stays until
				// the task returns, so Execute returns after it and reports the cancel.
				m_ProgressMonitors.Cancel();
				e.Cancel = true;
			}
			base.OnClosing (e);
		}

		/// <summary>
		/// Internal helper function that handles the actual execution of the task, including interface cleanup afterwards.
		/// </summary>
		/// <param name="stateInfo"></param>
		private void AsyncTaskExec(object stateInfo)
		{
			try
			{
				// The state must be the two-element array built in Execute: the callback first,
				// then the arguments.
				object[] arrayData = (object[])stateInfo;
				WaitCallback operation = ((WaitCallback)(arrayData[0]));
				AsyncTaskArguments arguments = ((AsyncTaskArguments)(arrayData[1]));

				if (operation == null || arguments == null)
				{
					Trace.TraceError("Unable to execute progress dialog task because one of the arguments is null");
					return;
				}

				try
				{
					// Exceptions from the task are traced and not rethrown, so the dialog still
					// closes in the finally block.
					operation(arguments);
				}
				catch (Exception ex)
				{
					Trace.TraceError("User task '{0}' threw exception {1}", arguments.Title, ex);
				}

				// The short pause gives queued Invoke calls from the task's last updates a chance
				// to run before the form closes.
				System.Threading.Thread.Sleep(100); // Give the more important things a moment...
			}
			catch (Exception outerEx)
			{
				// Log this to myself (not the user!)
				Trace.TraceError("User task threw exception {0}", outerEx);
			}
			finally
			{
				// Errors from closing are swallowed because this runs on a thread-pool thread,
				// where an unhandled exception would end the process.
				try
				{
					// Always close the dialog
					this.CloseForm();
				}
				catch
				{}
			}
		}

		/// <summary>
		/// This form close wrapper is safe against being on an alternate thread.
		/// </summary>
		private void CloseForm()
		{
			// Control members may only be used on the UI thread, so a background caller re-enters
			// this method through Invoke.
			if (this.InvokeRequired)
			{
				// we have to process this close request via the interface rather than trying to do it on the background thread
				MethodInvoker closeCall;
				closeCall = new MethodInvoker(this.CloseForm);
				base.Invoke(closeCall);
			}
			else
			{
				// okay, now we can shut down.
				m_TaskEnded = true;
                btnCancel.Enabled = true; // Make sure the button is enabled so the closing check lets this window close.
				this.Close();
			}
		}

		/// <summary>
		/// Called by our ProgressMonitor when the task is canceled.
		/// </summary>
		private void CancelProgress()
		{
			// Events can still arrive after the form is disposed, and Invoke on a disposed form
			// throws.
			if (m_Disposed)
			{
				return; //no need to do anything.
			}

			if (this.InvokeRequired)
			{
				// we have to process this close request via the interface rather than trying to do it on the background thread
				MethodInvoker cancelCall;
				cancelCall = new MethodInvoker(this.CancelProgress);
				try
				{
					// Invoke can throw if the form is disposed between the check above and this
					// call; that case is ignored.
					base.Invoke(cancelCall);
				}
				catch (Exception invokeException)
				{
					//dispose took place while we tried to update. No need to continue to do anything.
					GC.KeepAlive(invokeException);
				}
			}
			else
			{
				//probable cause: by the time we got here disposed was enacted. After the "disposed" check this condition can occur.
				if (m_ReadOnly)
				{return;}

				// Once m_ReadOnly is set, later Updated or Completed events leave the bar at its
				// final value.
				m_Canceled = true;

				this.progressBar.Value = progressBar.Maximum; // Finalize the progress bar

				m_Canceled = true;
				m_ReadOnly = true;
			}
		}

		/// <summary>
		/// Called by our ProgressMonitor when the task is completed.
		/// </summary>
		private void CompleteProgress()
		{
			if (m_Disposed)
			{
				return; //no need to do anything.
			}

			if (this.InvokeRequired)
			{
				// we have to process this close request via the interface rather than trying to do it on the background thread
				MethodInvoker cancelCall;
				cancelCall = new MethodInvoker(this.CompleteProgress);
				try
				{
					base.Invoke(cancelCall);
				}
				catch (Exception invokeException)
				{
					//dispose took place while we tried to update. No need to continue to do anything.
					GC.KeepAlive(invokeException);
				}
			}
			else
			{
				//probable cause: by the time we got here disposed was enacted. After the "disposed" check this condition can occur.
				if (m_ReadOnly)
				{return;}

                // Disabling cancel here also makes OnClosing refuse user close requests until
                // CloseForm runs.
                btnCancel.Enabled = false; // Don't allow cancel when we've already completed
				this.progressBar.Value = progressBar.Maximum; // Finalize the progress bar

				m_ReadOnly = true;
			}
		}

		/// <summary>
		/// Called by our ProgressMonitor when the progress status is updated.
		/// </summary>
		private void UpdateProgress(string labelCaption, int completedSteps, int maximumSteps)
		{
			//probable cause: disposed was enacted and got here after. After the "disposed" check this should not happen.
			if (m_Disposed)
			{
				return; //no need to do anything.
			}

			// The check uses the label, but the call is marshalled through the form, which shares
			// the same UI thread.
			if (this.lblMessage.InvokeRequired)
			{
				try
				{
					// we have to process this close request via the interface rather than trying to do it on the background thread
					UpdateProgressCallback updateProgress;
					updateProgress = new UpdateProgressCallback(this.UpdateProgress);
					base.Invoke(updateProgress, new object[] { labelCaption, completedSteps, maximumSteps });
				}
				catch (Exception invokeException)
				{
					//dispose took place while we tried to update. No need to continue to do anything.
					GC.KeepAlive(invokeException);
				}
			}
			else
			{
				//this can happen because the progress window won't close until the task is complete,
				//necessarily leaving "Cancel" overridden for a while. If the progress is already finalized, we'll
				//let this thread know it doesn't need to do anything.
				if (m_ReadOnly)
				{
					return;
				}

				// Zero maximum steps means the step count is unknown, so the bar shows marquee
				// animation instead of a value.
				if(maximumSteps == 0)
				{
					this.lblMessage.Text = labelCaption;
					this.lblMessage.Invalidate();
					this.progressBar.Style = ProgressBarStyle.Marquee;
				}
				else
				{
					this.lblMessage.Text = labelCaption;
					this.lblMessage.Invalidate();

					// during an update, if the indeterminate status was found, reset to show continuous status.
					this.progressBar.Style = ProgressBarStyle.Continuous;

					// The maximum is raised to cover completedSteps so setting Value cannot throw;
					// for example, 12 of 10 gives Maximum 12 and Value 12. A negative
					// completedSteps would still throw.
					this.progressBar.Maximum = Math.Max(maximumSteps, completedSteps); // Ensures that the current "completedSteps" is never above the "maximumSteps".
					this.progressBar.Value=completedSteps;
					this.progressBar.Invalidate();
				}
			}
		}

		/// <summary>
		/// Event handle for cancel operation.
		/// </summary>
		private void Monitors_Canceled(object sender, ProgressMonitorStackEventArgs e)
		{
			CancelProgress();
		}

		/// <summary>
		/// Event handler for complete operation.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Monitors_Completed(object sender, ProgressMonitorStackEventArgs e)
		{
			CompleteProgress();
		}

		/// <summary>
		/// Event handler for progress updates.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Monitors_Updated(object sender, ProgressMonitorStackEventArgs e)
		{
			UpdateProgress(e.StatusMessage, e.CompletedSteps, e.MaximumSteps);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Set before disposing so that late calls from the worker thread see the flag and
			// return.
			this.m_Disposed = true;

			if(disposing && (components != null) )
			{
				components.Dispose();
			}
			
			base.Dispose(disposing);
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 35);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(335, 21);
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar.TabIndex = 3;
			this.progressBar.UseWaitCursor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(135, 68);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(89, 28);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.UseWaitCursor = true;
			// 
			// lblMessage
			// 
			this.lblMessage.AutoEllipsis = true;
			this.lblMessage.Location = new System.Drawing.Point(12, 9);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(335, 23);
			this.lblMessage.TabIndex = 2;
			this.lblMessage.Text = "<Status Message Label>";
			this.lblMessage.UseWaitCursor = true;
			// 
			// UIProgressDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(359, 108);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UIProgressDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "<Progress Title>";
			this.UseWaitCursor = true;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
