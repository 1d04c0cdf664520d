/*
 * Persists the session view's panel choices (details, filter editor, group-by box, metrics
 * summary) as user-scoped settings. Each property reads and writes the base indexer under its own
 * name. Before the base save handling runs, the session view is asked to save its settings.
 */
using System;
using System.ComponentModel;
using System.Configuration;

using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Janus.Windows.GridEX;
using Janus.Windows.ExplorerBar;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI;
using Garvatec;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Serialization;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    //The user preferences persisted for the session view.
    internal class UISessionViewUserPreferences : FormUserPreferences
    {
        private readonly UISessionView m_SessionView; //the form used to persist and restore user preferences.

        internal UISessionViewUserPreferences(UISessionView mainWindow)
            : base(mainWindow, false, null)
        {
            m_SessionView = mainWindow;
        }

        #region User preferences persisted by this form
        /// <summary>
        /// When no saved value exists, the default string is converted to the property type, so
        /// ShowDetails starts as true and ShowFilterEditor as false.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public Boolean ShowDetails
        {
            get
            {
                // The indexer key must match the property name exactly, and the stored object is
                // cast back to Boolean.
                return (Boolean)this["ShowDetails"];
            }
            set
            {
                this["ShowDetails"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public Boolean ShowFilterEditor
        {
            get
            {
                return (Boolean)this["ShowFilterEditor"];
            }
            set
            {
                this["ShowFilterEditor"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public Boolean ShowGroupByBox
        {
            get
            {
                return (Boolean)this["ShowGroupByBox"];
            }
            set
            {
                this["ShowGroupByBox"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public Boolean ShowMetricsSummary
        {
            get
            {
                return (Boolean)this["ShowMetricsSummary"];
            }
            set
            {
                this["ShowMetricsSummary"] = value;
            }
        }
        #endregion

        protected override void OnSettingsSaving(object sender, CancelEventArgs e)
        {
            // The view saves first so that any preference it sets while saving is already in place
            // when the base handling runs.
            m_SessionView.SaveSettings();

            base.OnSettingsSaving(sender, e);
        }
    }
}
