/*
 * Binds two text boxes to the caption and description of one trend analysis definition, in both
 * directions. The Definition setter moves the PropertyChanged subscription to the new object and
 * refills the boxes, and typing in a box writes straight back to the definition. Both paths share
 * the m_Displaying flag, so filling a box does not write back, and writing back does not refill
 * the box being typed in.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Edits the caption and description of a trend analysis.
    /// </summary>
    internal partial class UITrendAnalysisDefinition : XtraUserControl
    {
        private TrendAnalysisDefinition m_Definition;

        // Set while the fields are filled from the definition, so that doing so writes nothing back.
        private bool m_Displaying;

        /// <summary>
        /// Create the editor, showing no definition.
        /// </summary>
        public UITrendAnalysisDefinition()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            // With no definition yet, this leaves both boxes empty and disabled.
            DisplayDefinition();
        }

        /// <summary>
        /// The definition edited; null shows none.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TrendAnalysisDefinition Definition
        {
            get { return m_Definition; }
            set
            {
                // Unsubscribing first means a replaced definition no longer updates this control.
                // Assigning the same object again still leaves exactly one subscription.
                if (m_Definition != null)
                    m_Definition.PropertyChanged -= Definition_PropertyChanged;

                m_Definition = value;

                if (m_Definition != null)
                    m_Definition.PropertyChanged += Definition_PropertyChanged;

                DisplayDefinition();
            }
        }

        /// <summary>
        /// The visual style of the editor's controls.
        /// </summary>
        [DefaultValue(VisualStyle.Standard)]
        public VisualStyle VisualStyle { get; set; }

        private void DisplayDefinition()
        {
            m_Displaying = true;
            try
            {
                // A null definition disables both boxes so edits have nowhere to go. Setting Text
                // below fires the TextChanged handlers, which return at once because the flag is
                // set.
                txtCaption.Enabled = txtDescription.Enabled = (m_Definition != null);
                txtCaption.Text = (m_Definition == null) ? string.Empty : m_Definition.Caption;
                txtDescription.Text = (m_Definition == null) ? string.Empty : m_Definition.Description;
            }
            finally
            {
                m_Displaying = false;
            }
        }

        private void Definition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes raised while this control is itself writing to the definition are skipped
            // here, before any marshaling.
            if (m_Displaying)
                return;

            if (InvokeRequired)
            {
                // Events from another thread are replayed on the UI thread, where the controls may
                // be touched, and the flag is checked again there.
                BeginInvoke(new PropertyChangedEventHandler(Definition_PropertyChanged), sender, e);
                return;
            }

            DisplayDefinition();
        }

        private void txtCaption_TextChanged(object sender, EventArgs e)
        {
            if (m_Displaying || m_Definition == null)
                return;

            // If setting Caption raises PropertyChanged synchronously, the flag makes
            // Definition_PropertyChanged ignore it. The box is then not refilled, and its caret
            // not reset, while the user types.
            m_Displaying = true;
            try
            {
                m_Definition.Caption = txtCaption.Text;
            }
            finally
            {
                m_Displaying = false;
            }
        }

        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            if (m_Displaying || m_Definition == null)
                return;

            // The same guard as for the caption, here for the description box.
            m_Displaying = true;
            try
            {
                m_Definition.Description = txtDescription.Text;
            }
            finally
            {
                m_Displaying = false;
            }
        }
    }
}
