using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// List the assemblies loaded during a session.
    /// </summary>
    public partial class UIAssemblies : XtraUserControl
    {
        #region Private Fields

        private SortedDictionary<string, SessionAssemblyInfo> m_Assemblies;
        private bool m_BaselineSet;

        #endregion

        #region Public Methods

        /// <summary>
        /// Create a new instance
        /// </summary>
        public UIAssemblies()
        {
            InitializeComponent();

            //setting our font makes us match the settings of our parent and other GLV controls.
            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebinds the grid to a new snapshot of the dictionary values. The grid binds to a copied
        /// list, so edits to the dictionary do not show until this runs again.
        /// </summary>
        private void SetDisplayAssemblies(SortedDictionary<string, SessionAssemblyInfo> assemblies)
        {
            // The same dictionary passed again still rebinds, because its contents may have
            // changed since the last call. Passing null twice in a row returns early and does
            // nothing.
            if (ReferenceEquals(m_Assemblies, assemblies))
            {
                if (m_Assemblies == null)
                {
                    //no assemblies, don't bother to clear it
                    return;
                }

                //they are just the same list, fall through to refetch.
                assembliesGrid.Refetch();
            }

            assembliesGrid.SuspendLayout();
            if(m_Assemblies != null)
                m_Assemblies = null;
            m_Assemblies = assemblies;
            if (m_Assemblies != null)
            {
                // Copying the values keeps the rows in the dictionary's sorted key order, and the
                // grid never holds a reference to the dictionary itself.
                List<SessionAssemblyInfo> assemblyList = new List<SessionAssemblyInfo>(m_Assemblies.Values);
                assembliesGrid.SetDataBinding(assemblyList, String.Empty);

                //hide the FullName column
                assembliesGrid.RootTable.Columns["FullName"].Visible = false;

                //hide the culture if not set
                bool hasCulture = false;
                // The culture column stays visible if any assembly has a non-empty culture name,
                // so one localized assembly is enough to show it.
                foreach (SessionAssemblyInfo info in m_Assemblies.Values)
                {
                    if (!String.IsNullOrEmpty(info.CultureName))
                    {
                        hasCulture = true;
                        break;
                    }
                }
                if (!hasCulture)
                {
                    // Once this column is hidden, nothing here makes it visible again, even if a
                    // later set of assemblies does have cultures.
                    assembliesGrid.RootTable.Columns["CultureName"].Visible = false;
                }
            }
            else
            {
                assembliesGrid.SetDataBinding(null, null);
            }

            assembliesGrid.Refetch();

            // The baseline layout is captured only once, after the first binding, so later
            // bindings do not overwrite it.
            if (!m_BaselineSet)
            {
                assembliesGrid.SetBaselineLayout();
                m_BaselineSet = true;
            }

            assembliesGrid.ResumeLayout();
        }

        #endregion

        #region Public Properties


        /// <summary>
        /// The assemblies to display.  You can set this to null to display no session,
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SortedDictionary<string, SessionAssemblyInfo> Assemblies
        {
            get
            {
                return m_Assemblies;
            }
            set
            {
                SetDisplayAssemblies(value);
            }
        }

        /// <summary>
        /// The bar manager to use for context menus
        /// </summary>
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("The bar manager to use for context menus")]
        public DevExpress.XtraBars.BarManager BarManager
        {
            get
            {
                return assembliesGrid.BarManager;
            }
            set
            {
                assembliesGrid.BarManager = value;
            }
        }

        /// <summary>
        /// The visual style of the control
        /// </summary>
        [Browsable(true)]
        [Category("General")]
        [DefaultValue(Janus.Windows.GridEX.VisualStyle.Standard)]
        [Description("Specifies the visual style to use for the grid")]
        public Janus.Windows.GridEX.VisualStyle VisualStyle
        {
            get { return assembliesGrid.VisualStyle; }
            set { assembliesGrid.VisualStyle = value; }
        }

        #endregion
    }
}
