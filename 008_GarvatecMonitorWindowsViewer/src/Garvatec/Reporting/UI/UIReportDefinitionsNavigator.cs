using System;
using System.Windows.Forms;
using Garvatec.Reporting.Data.ReportDefinitions;
using Garvatec.Windows.UI;

namespace Garvatec.Reporting.UI
{
    /// <summary>
    /// The list of report definitions in the main window's navigation pane.
    /// </summary>
    public class UIReportDefinitionsNavigator : UserControl
    {
        private static readonly Type[] s_ReportDefinitions = { typeof(ProductHealth), typeof(ProductErrors) };

        private readonly ListBox m_Definitions;

        /// <summary>
        /// Creates the navigator for a window and lists the report definitions.
        /// </summary>
        /// <param name="container">The window whose navigation pane holds the navigator.</param>
        public UIReportDefinitionsNavigator(IUIContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            m_Definitions = new ListBox();
            m_Definitions.BorderStyle = BorderStyle.None;
            m_Definitions.Dock = DockStyle.Fill;
            m_Definitions.IntegralHeight = false;
            Controls.Add(m_Definitions);

            RefreshData();
        }

        /// <summary>
        /// Lists the report definitions again.
        /// </summary>
        public void RefreshData()
        {
            m_Definitions.BeginUpdate();
            try
            {
                m_Definitions.Items.Clear();
                foreach (Type definition in s_ReportDefinitions)
                {
                    m_Definitions.Items.Add(GetCaption(definition.Name));
                }
            }
            finally
            {
                m_Definitions.EndUpdate();
            }
        }

        /// <summary>
        /// Spells a definition's name as words: ProductHealth reads "Product Health".
        /// </summary>
        private static string GetCaption(string name)
        {
            System.Text.StringBuilder caption = new System.Text.StringBuilder(name.Length + 4);
            for (int index = 0; index < name.Length; index++)
            {
                if (index > 0 && char.IsUpper(name[index]))
                {
                    caption.Append(' ');
                }

                caption.Append(name[index]);
            }

            return caption.ToString();
        }
    }
}
