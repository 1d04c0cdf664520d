using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI {
	public partial class UIThreadsSelect : DevExpress.XtraEditors.XtraUserControl {
		/// <summary>
		/// Keyed by thread id; the list box shows these values in key order after the "All Threads"
		/// entry.
		/// </summary>
		private SortedDictionary<int, ThreadInfo> m_Threads;
		/// <summary>
		/// Set while the code itself changes check states, so the ItemCheck handler ignores those
		/// changes.
		/// </summary>
		private bool m_DataLoading;

		public UIThreadsSelect() {
			InitializeComponent();

			FormTools.ApplyOSFont( this );
		}

		/// <summary>
		/// Returns null, meaning every thread, when the list is empty or "All Threads" (item 0) is
		/// checked; otherwise only the checked threads, possibly none.
		/// </summary>
		private Dictionary<int, ThreadInfo> GetSelectedThreads() {
			Dictionary<int, ThreadInfo> retVal = null;

			if ( threadsListBox.Items.Count > 0 && !threadsListBox.GetItemChecked( 0 ) ) {
				retVal = new Dictionary<int, ThreadInfo>();

				foreach ( object item in threadsListBox.CheckedItems ) {
					ThreadInfo thread = item as ThreadInfo;
					if ( thread != null ) {
						// Add throws if two checked items share a ThreadId.
						retVal.Add( thread.ThreadId, thread );
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Sets the complete list of threads to display
		/// </summary>
		/// <param name="threads"></param>
		private void SetDisplayThreads( SortedDictionary<int, ThreadInfo> threads ) {
			// Returns early only when both the current and new lists are null; the same non-null
			// instance is reloaded.
			if ( ( m_Threads == threads ) && ( m_Threads == null ) ) {
				return;
			}

			threadsListBox.SuspendLayout();

			m_DataLoading = true;

			//remove the old data first
			if ( m_Threads != null ) {
				m_Threads = null;
			}

			//add in new thread list
			m_Threads = threads;

			//add to our control
			threadsListBox.Items.Clear();

			if ( m_Threads != null ) {
				//our first member is always "All Threads"
				threadsListBox.Items.Add( "All Threads", true );

				//convert to an array
				ThreadInfo[] threadArray = new ThreadInfo[m_Threads.Values.Count];
				// Values come out in ascending thread id order, so the list order follows the ids.
				m_Threads.Values.CopyTo( threadArray, 0 );

				threadsListBox.Items.AddRange( threadArray );

				// A new list starts with everything selected, including "All Threads".
				CheckAllItems();
			}

			threadsListBox.ResumeLayout();
			m_DataLoading = false;
		}

		/// <summary>
		/// Sets the selected threads within the complete list, if the list is null or empty this
		/// selects everything.
		/// </summary>
		/// <param name="selectedThreads"></param>
		private void DisplaySelectedThreads( Dictionary<int, ThreadInfo> selectedThreads ) {
			threadsListBox.SuspendLayout();

			m_DataLoading = true;

			//if we're asked to display nothing, that means show all things
			if ( selectedThreads == null ) {
				CheckAllItems();
			} else if ( selectedThreads.Count == 0 ) {
				CheckAllItems();
			} else {
				//check the items that are in the selection, uncheck the rest
				for ( int i = 0; i < threadsListBox.Items.Count; i++ ) {
					object item = threadsListBox.Items[i];
					ThreadInfo thread = item as ThreadInfo;
					if ( thread != null ) {
						if ( selectedThreads.ContainsKey( thread.ThreadId ) ) {
							threadsListBox.SetItemChecked( i, true );
						} else {
							threadsListBox.SetItemChecked( i, false );
						}
					} else {
						threadsListBox.SetItemChecked( i, false );
					}
				}
			}

			threadsListBox.ResumeLayout();
			m_DataLoading = false;
		}

		private void CheckAllItems() {
			//check all items
			for ( int i = 0; i < threadsListBox.Items.Count; i++ ) {
				threadsListBox.SetItemChecked( i, true );
			}
		}

		/// <summary>
		/// The complete list of threads to display in the control.
		/// </summary>
		public SortedDictionary<int, ThreadInfo> Threads {
			get {
				return m_Threads;
			}
			set {
				SetDisplayThreads( value );
			}
		}

		public Dictionary<int, ThreadInfo> SelectedThreads {
			get {
				return GetSelectedThreads();
			}
			set {
				DisplaySelectedThreads( value );
			}
		}

		private void threadsListBox_ItemCheck( object sender, ItemCheckEventArgs e ) {
			if ( m_DataLoading ) {
				return;
			}

			//if they checked "All" then check everything
			if ( e.Index == 0 ) {
				m_DataLoading = true;
				CheckAllItems();
				m_DataLoading = false;
			}
		}
	}
}
