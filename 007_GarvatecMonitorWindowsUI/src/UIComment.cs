using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Garvatec.Windows.UI;
using Garvatec.Monitor;

using DevExpress.XtraEditors;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A UIComment dispays a single comment.
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class UIComment : XtraUserControl
    {
        private Comment _comment;

        /// <summary>
        /// Creates a UI Comment control.
        /// </summary>
        public UIComment()
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// The comment to display.
        /// </summary>
        public Comment Comment
        {
            get { return _comment; }
            set { SetDisplayComment(value); }
        }

        private void SetDisplayComment(Comment i_comment)
        {
            // Reference comparison: assigning the same instance again leaves the displayed text
            // untouched.
            if (_comment == i_comment)
                return; //no change.

            _comment = i_comment; //we don't register because these never change anyway.

            // Null clears every field so no text from the previous comment stays visible.
            if (_comment == null)
            {
                lblCaption.Text = string.Empty;
                lblDateTimeAndUser.Text = string.Empty;
                rtbDescription.Text = string.Empty;
                return;
            }

            rtbDescription.Text = _comment.Description;
            // The timestamp uses the current culture's default date and time format.
            lblDateTimeAndUser.Text = string.Format(CultureInfo.CurrentCulture, "Comment by {0} on {1}:", _comment.UserName, _comment.TimeStamp);
            lblCaption.Text = _comment.Caption;
        }

        /// <summary>
        /// Triggered if the background color changes, we sync that up as our local backcolor
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            SetDisplayBackColor();
        }

        private void rtbDescription_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            RichTextBox rtb = (RichTextBox)sender;
            // The box has no scroll bars, so its height follows the content to show all of it; a
            // content height of 52 gives 58.
            rtb.Height = e.NewRectangle.Height + 6; //need 6 extra pixels to completely wrap the text.
        }

        /// <summary>
        /// Sets the colors we want for our background from our BackColor
        /// </summary>
        private void SetDisplayBackColor()
        {
            // Each child keeps its own BackColor, so the new color is copied to all of them.
            lblCaption.BackColor = BackColor;
            lblDateTimeAndUser.BackColor = BackColor;
            rtbDescription.BackColor = BackColor;
            mainLayoutPanel.BackColor = BackColor;
            summaryFlowPanel.BackColor = BackColor;
        }
    }
}
