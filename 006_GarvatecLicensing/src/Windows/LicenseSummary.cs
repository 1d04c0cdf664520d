/*
 * Shows one license as a two-column table of captions and values, built once in the constructor.
 * AddRow appends a caption label and a value label to the table and returns the value label so the
 * field can be filled later. Setting License stores the license and refills every value through
 * ShowLicense. A null license blanks all the values and shows "(none)" as the key. The constructor
 * calls ShowLicense last, so all rows must exist before it runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garvatec.Licensing.Windows
{
    /// <summary>
    /// Shows the main facts of a license: its key, kind, owner, activation and dates.
    /// </summary>
    public class LicenseSummary : UserControl
    {
        private const string NoLicenseText = "(none)";

        private readonly TableLayoutPanel m_Layout;
        private readonly Label m_KeyValue;
        private readonly Label m_TypeValue;
        private readonly Label m_OwnerValue;
        private readonly Label m_StatusValue;
        private readonly Label m_ExpirationValue;
        private readonly Label m_MaintenanceValue;
        /// <summary>
        /// ShowLicense reads this field, so assign it through the License setter to keep the labels
        /// in step.
        /// </summary>
        private ApplicationFeatureLicense m_License;

        /// <summary>
        /// Creates the summary, showing no license.
        /// </summary>
        public LicenseSummary()
        {
            m_Layout = new TableLayoutPanel();
            m_Layout.Dock = DockStyle.Fill;
            // Column 0 sizes itself to the widest caption, and column 1 takes the remaining width.
            m_Layout.ColumnCount = 2;
            m_Layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            m_Layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

            // Rows appear in the order of these calls, because each AddRow call appends a row
            // after the current RowCount.
            m_KeyValue = AddRow("License Key:");
            m_TypeValue = AddRow("License Type:");
            m_OwnerValue = AddRow("Licensed To:");
            m_StatusValue = AddRow("Status:");
            m_ExpirationValue = AddRow("Expires:");
            m_MaintenanceValue = AddRow("Maintenance Until:");

            Controls.Add(m_Layout);
            Size = new Size(317, 100);
            // This call needs the value labels above. m_License is still null here, so the key
            // shows "(none)".
            ShowLicense();
        }

        /// <summary>
        /// The license shown, or null for none.
        /// </summary>
        public ApplicationFeatureLicense License
        {
            get { return m_License; }
            set
            {
                m_License = value;
                ShowLicense();
            }
        }

        private Label AddRow(string caption)
        {
            Label captionLabel = new Label();
            captionLabel.AutoSize = true;
            captionLabel.Text = caption;
            captionLabel.Margin = new Padding(0, 1, 6, 1);

            Label valueLabel = new Label();
            valueLabel.AutoSize = true;
            valueLabel.Margin = new Padding(0, 1, 0, 1);

            // A new panel starts with RowCount 0, so the first call fills row 0 and the sixth
            // fills row 5.
            int row = m_Layout.RowCount;
            m_Layout.RowCount = row + 1;
            m_Layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            m_Layout.Controls.Add(captionLabel, 0, row);
            m_Layout.Controls.Add(valueLabel, 1, row);
            return valueLabel;
        }

        private void ShowLicense()
        {
            ApplicationFeatureLicense license = m_License;
            if (license == null)
            {
                m_KeyValue.Text = NoLicenseText;
                m_TypeValue.Text = string.Empty;
                m_OwnerValue.Text = string.Empty;
                m_StatusValue.Text = string.Empty;
                m_ExpirationValue.Text = string.Empty;
                m_MaintenanceValue.Text = string.Empty;
                return;
            }

            // A null or empty key shows as an anonymous trial instead of being formatted.
            m_KeyValue.Text = string.IsNullOrEmpty(license.Key) ? "(anonymous trial)" : license.FormattedKey;
            // The trial check comes first, so an expiring trial shows "Evaluation", not "Time
            // Limited".
            m_TypeValue.Text = license.IsTrial ? "Evaluation" : (license.IsExpiring ? "Time Limited" : "Full");
            m_OwnerValue.Text = license.OwnerCaption ?? string.Empty;

            // The order of these checks matters: an expired license shows "Expired" even when it
            // is activated.
            if (license.IsExpired)
                m_StatusValue.Text = "Expired";
            else if (license.IsActivated)
                m_StatusValue.Text = "Activated";
            else
                m_StatusValue.Text = license.ActivationRequired ? "Activation required" : "Not yet activated";

            // "d" is the short date pattern of the current culture. A license with no expiration
            // date shows "Never".
            m_ExpirationValue.Text = license.ExpirationDt.HasValue ? license.ExpirationDt.Value.ToString("d") : "Never";
            // Maintenance is only known once the license service has activated the key.
            m_MaintenanceValue.Text = (license.MaintenanceExpirationDt == DateTimeOffset.MinValue)
                ? string.Empty
                : license.MaintenanceExpirationDt.ToString("d");
        }
    }
}
