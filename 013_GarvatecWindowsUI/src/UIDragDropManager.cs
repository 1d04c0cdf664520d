using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Garvatec.Windows.UI
{
	/// <summary>
	/// The UIDragDropManager is a helper to enable easy
	/// drag/drop file opening. 
	/// </summary>
	public class UIDragDropManager : IDisposable
	{
		private delegate void DelegateOpenFiles(string[] fileNames);

		private System.Windows.Forms.Form m_ParentForm = null;
		private DelegateOpenFiles m_OpenFilesDelegate = null;

		/// <summary>
		/// Attach the parent form to the DragDropManager. The form needs to
		/// implement IUIDropFileTarget where the openfiles function will
		/// be provided.
		/// </summary>
		public Form Parent
		{
			get
			{
				return m_ParentForm;
			}
			set
			{
				m_ParentForm = value;

				// The field is assigned before the check, so a form that fails the check stays
				// stored as the parent even though the exception is thrown.
				if (!(m_ParentForm is IUIDropFileTarget))
				{
					throw new GarvatecException("DragDropManager: Parent form doesn't implement IUIDropFileTarget interface");
				}

				// Uses += so each assignment of Parent adds another target and another pair of
				// drag handlers; assigning twice opens each drop twice.
				m_OpenFilesDelegate += new DelegateOpenFiles(((IUIDropFileTarget)m_ParentForm).OpenFiles);

				m_ParentForm.AllowDrop = true;

				// connect up the event handlers
				m_ParentForm.DragEnter += new DragEventHandler(this.OnDragEnter);
				m_ParentForm.DragDrop += new DragEventHandler(this.OnDragDrop);
			}
		}

		private void OnDragEnter(object sender, DragEventArgs e)
		{
			// Only file-list drops show the copy cursor; anything else is refused.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void OnDragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// FileDrop data holds the full paths of the dropped files.
				string[] dataNames = (string[]) e.Data.GetData(DataFormats.FileDrop);

				if (dataNames != null && m_ParentForm != null)
				{
					// Invoke keeps OpenFiles on the form's UI thread and waits for it to return
					// before the form is activated.
					m_ParentForm.Invoke(m_OpenFilesDelegate, new object []{dataNames});
					m_ParentForm.Activate();
				}
			}
			catch (Exception err)
			{
				// Errors are only traced because an exception thrown out of a drop handler would
				// reach the drag source.
				Trace.WriteLine("Error in DragDropManager.OnDragDrop function: " + err.Message);
			}
		}
		#region IDisposable Members

		public void Dispose()
		{
			//clear out our knowledge of the parent form.
			//this will also clear all the event handlers.
			if (m_ParentForm != null)
			{
				// disconnect the event handlers
				m_ParentForm.DragEnter -= new DragEventHandler(this.OnDragEnter);
				// A new delegate over the same method and target equals the one added, so removal
				// works.
				m_ParentForm.DragDrop -= new DragEventHandler(this.OnDragDrop);

				m_ParentForm = null;
			}

			m_OpenFilesDelegate = null;
		}

		#endregion
	}
}
