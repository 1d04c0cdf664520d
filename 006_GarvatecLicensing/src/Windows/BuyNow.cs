using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Garvatec.Licensing.Windows
{
    /// <summary>
    /// A panel showing the evaluation status with a link for buying Garvatec products
    /// </summary>
    public partial class BuyNow : UserControl
    {
        private DateTimeOffset? m_ExpirationDt;

        /// <summary>
        /// Event for when the user single-clicks the main status label
        /// </summary>
        [Browsable(true)]
        public event EventHandler StatusClick;

        /// <summary>
        /// Event for when the user double-clicks the main status label
        /// </summary>
        [Browsable(true)]
        public event EventHandler StatusDoubleClick;

        /// <summary>
        /// Creates a new instance of the control
        /// </summary>
        public BuyNow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The expiration date or time that this control should communicate
        /// </summary>  
        /// <remarks>This property is for internal use only, the location and name of this property will change.</remarks>
        [DefaultValue((string)null)]
        [Browsable(false)]
        public DateTimeOffset? ExpirationDt
        {
            get { return m_ExpirationDt; }
            set { SetDisplayExpirationDt(value); }
        }

        /// <summary>
        /// The message that encourages the user to buy the product
        /// </summary>
        [Browsable(true)]
        [DefaultValue("Your purchase of a Garvatec license includes a full year of Upgrades and Priority Support")]
        public string PromoMessage
        {
            get { return lblPromoMessage.Text; }
            set { lblPromoMessage.Text = value; }
        }

        private void ActionBuyNow()
        {
            LicensingContext.DisplayBuyNow();
        }

        /// <summary>
        /// Stores the value, then derives the label text and colour from the time left at the
        /// moment of the call. The label does not refresh as time passes, so it must be set again
        /// to update. Null means no license and shows in the normal green.
        /// </summary>
        private void SetDisplayExpirationDt(DateTimeOffset? newExpirationDt)
        {
            m_ExpirationDt = newExpirationDt;

            bool setTextColorAsWarning = false;
            string messageText = null;
            if (m_ExpirationDt != null)
            {
                double hours = (m_ExpirationDt.Value - DateTimeOffset.Now).TotalHours;

                // Thresholds are in hours from now. Below 0 is expired, below 24 is today and
                // below 48 is tomorrow, all shown in warning red.
                if (hours < 0)
                {
                    setTextColorAsWarning = true;
                    messageText = "Your evaluation has expired.";
                }
                else if (hours < 24)
                {
                    setTextColorAsWarning = true;
                    messageText = "Your evaluation expires today.";
                }
                else if (hours < 48)
                {
                    setTextColorAsWarning = true;
                    messageText = "Your evaluation expires tomorrow.";
                }
                else
                {
                    // N0 rounds the fractional day count, so 3.6 days shows "Only 4 days" and 2.2
                    // days shows "Only 2 days".
                    messageText = String.Format("Only {0:N0} days left in your evaluation", (m_ExpirationDt.Value - DateTimeOffset.Now).TotalDays);
                }
            }
            else
            {
                messageText = "No license was found.";
            }

            lblStatusMessage.Text = messageText;
            lblStatusMessage.ForeColor = setTextColorAsWarning ? Color.Firebrick : Color.FromArgb(0x00, 0x67, 0x12);
        }

        private void contentFlowPanel_SizeChanged(object sender, EventArgs e)
        {
            // This is the width inside the panel padding. Each child is stretched so its right
            // edge sits at that width less its right margin. For example, width 200 with no
            // padding, Left 3 and Margin.Right 3 gives 194.
            int controlSpace = contentFlowPanel.Width - contentFlowPanel.Padding.Left - contentFlowPanel.Padding.Right;

            foreach (Control control in contentFlowPanel.Controls)
            {
                control.Width = controlSpace - control.Left - control.Margin.Right;
            }
        }

        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            ActionBuyNow();
        }

        private void lblStatusMessage_Click(object sender, EventArgs e)
        {
            // The handler is copied to a local so one removed between the check and the call
            // cannot be invoked as null. The sender passed on is this control, not the label.
            EventHandler localHandler = StatusClick;
            if (localHandler != null)
                localHandler(this, e);
        }

        private void lblStatusMessage_DoubleClick(object sender, EventArgs e)
        {
            EventHandler localHandler = StatusDoubleClick;
            if (localHandler != null)
                localHandler(this, e);
        }
    }
}
