// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor, held apart from it so that grids and bars can share them.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private readonly AppearanceObject m_Appearance = new AppearanceObject();
        private bool m_ReadOnly;
        private BorderStyles m_BorderStyle = BorderStyles.Default;
        private int m_UpdateCount;

        /// <summary>Creates settings.</summary>
        public RepositoryItem()
        {
            m_Appearance.Changed += (sender, e) => OnPropertiesChanged();
        }

        /// <summary>Raised when a setting shown by the editor changes.</summary>
        internal event EventHandler PropertiesChanged;

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>Whether the editor fits its height to its font.</summary>
        public bool AutoHeight { get; set; } = true;

        /// <summary>Whether the value may not be changed.</summary>
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set
            {
                m_ReadOnly = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>The border.</summary>
        public BorderStyles BorderStyle
        {
            get { return m_BorderStyle; }
            set
            {
                m_BorderStyle = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>Whether the editor shows its parent's background.</summary>
        public bool UseParentBackground { get; set; }

        /// <summary>How the editor looks.</summary>
        public AppearanceObject Appearance { get { return m_Appearance; } }

        /// <summary>Starts initialization by the designer: changes are shown at the end.</summary>
        public void BeginInit()
        {
            BeginUpdate();
        }

        /// <summary>Ends initialization by the designer and shows the changes.</summary>
        public void EndInit()
        {
            EndUpdate();
        }

        /// <summary>Starts a batch of changes shown once at the end.</summary>
        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        /// <summary>Ends a batch of changes and shows them.</summary>
        public void EndUpdate()
        {
            if ((m_UpdateCount > 0) && (--m_UpdateCount == 0))
            {
                OnPropertiesChanged();
            }
        }

        /// <summary>Tells the editor a setting changed.</summary>
        protected void OnPropertiesChanged()
        {
            if (m_UpdateCount == 0)
            {
                PropertiesChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
