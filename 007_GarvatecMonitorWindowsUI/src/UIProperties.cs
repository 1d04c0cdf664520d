using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Garvatec.Monitor;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Serialization;
using Garvatec.Windows.UI;
using G = Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI
{
    public partial class UIProperties : XtraUserControl
    {
        private IDictionary<String, String> m_Properties;
        private bool m_BaselineSet;

        public UIProperties()
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);
        }

        private void SetDisplayProperties(IDictionary<String, String> properties)
        {
            // Passing the same instance again refreshes the grid rather than rebinding to a new
            // one. Null passed twice returns at once.
            if (ReferenceEquals(m_Properties, properties))
            {
                //we're already showing that, no point in doing anything.
                if (m_Properties == null)
                    return;

                propertiesGrid.RefreshDataSource();
            }

            // Every path below must reach the matching ResumeLayout.
            propertiesGrid.SuspendLayout();

            m_Properties = properties;

            if (m_Properties != null)
            {
                // The grid binds to a snapshot list of the pairs, whose Key and Value members
                // match the columns' field names. Later changes to the dictionary show only after
                // a refresh.
                propertiesGrid.DataSource = new List<KeyValuePair<String, String>>(properties);
                // Sizing has to follow binding so the width fits the names just loaded.
                propertiesGridNameColumn.Width = propertiesGridNameColumn.GetBestWidth();
            }
            else
            {
                //clear data on this one so that we don't pin the data source in memory.
                propertiesGrid.DataSource = null;
            }

            propertiesGrid.ResumeLayout();
        }

        /// <summary>
        /// The properties to display in a grid
        /// </summary>
        public IDictionary<String, String> Properties
        {
            get { return m_Properties; }
            // Assigning null clears the grid.
            set { SetDisplayProperties(value); }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
