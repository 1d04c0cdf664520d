using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraBars;

using Garvatec.Monitor;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A Janus grid listing a collection of threads
    /// </summary>
    public partial class UIThreads : DevExpress.XtraEditors.XtraUserControl
    {
        public UIThreads()
        {
            InitializeComponent();

            // This runs after InitializeComponent so the grid already exists when the font is
            // applied.
            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);    
        }

        private void SetDisplayThreads(ThreadInfoCollection threads)
        {
            //if the value stays the same and is null, leave
            if (ReferenceEquals(m_Threads, threads))
            {
                if (m_Threads == null)
                    return; //leave early because we were already nil and we're just being asked to null again.

                //otherwise, just refresh the grid because someone may have modified the actual collection.
                threadsGrid.Refetch();
            }
            // Every path past the early return reaches ResumeLayout below, so the suspend count
            // stays balanced.
            threadsGrid.SuspendLayout();

            if (m_Threads != null)
            {
                m_Threads = null;
            }

            m_Threads = threads;

            if (m_Threads != null)
            {
                // The grid gets its own copy of the list, so items added to or removed from the
                // collection afterwards do not appear until Threads is assigned again.
                threadsGrid.SetDataBinding(new List<ThreadInfo>(m_Threads), string.Empty);
            }
            else
            {
                threadsGrid.SetDataBinding(null, null);
            }
            
            threadsGrid.Refetch(); //this needs to happen with the grid suspended to avoid jitter.

            // The baseline comes from the first call that binds a non-null collection, because a
            // null-to-null call returns before this point.
            if (!m_BaselineSet)
            {
                //when the UI is first opened, we want to set our baseline to this layout.
                threadsGrid.SetBaselineLayout();
                m_BaselineSet = true;
            }
            
            threadsGrid.ResumeLayout();
        }
        
        #region Public Properties

        /// <summary>
        /// The bar manager to use for context menus
        /// </summary>
        [Description("The bar manager to use for context menus"), DefaultValue((string)null), Browsable(true)]
        public BarManager BarManager
        {
            get { return threadsGrid.BarManager; }
            set { threadsGrid.BarManager = value; }
        }

        /// <summary>
        /// Gets and sets the collection of threads currently being displayed.
        /// </summary>
        [Browsable(false)]
        public ThreadInfoCollection Threads
        {
            get { return m_Threads; }
            // Assigning the same instance again still refreshes and rebinds the grid.
            set { SetDisplayThreads(value); }
        }

        /// <summary>
        /// Specifies the visual style to use for the grid.
        /// </summary>
        [Category("General"), Description("Specifies the visual style to use for the grid"), DefaultValue(VisualStyle.Standard), Browsable(true)]
        // ReSharper disable UnusedMember.Global
        public VisualStyle VisualStyle
        // ReSharper restore UnusedMember.Global
        {
            get { return threadsGrid.VisualStyle; }
            set { threadsGrid.VisualStyle = value; }
        }
        #endregion

        ThreadInfoCollection m_Threads;
        private bool m_BaselineSet = false;
    }
}
