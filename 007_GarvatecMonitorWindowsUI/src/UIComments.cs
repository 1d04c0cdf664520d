using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Windows.Forms;

using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;

using Garvatec.Windows.UI;

using DevExpress.XtraEditors;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A UIComments is a grid which displays comments.
    /// </summary>
    [DesignTimeVisible(false)]
    [DefaultEvent("Action")]
    [DefaultProperty("Comments")]
    public partial class UIComments : XtraUserControl
    {
        private CommentCollection m_Comments;
        private UINewCommentDialog m_NewCommentDialog;

        /// <summary>
        /// Creates a UI Comments control.
        /// </summary>
        public UIComments()
        {
            InitializeComponent();

            //because nearly every application has icons bigger than 16x16 we always want the command bar icons bigger!
            mainCommandManager.SmallImageSize = SystemInformation.SmallIconSize;

            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Creates a new loaded comment based on the information taken from a dialog
        /// </summary>
        private void ActionCommentNew()
        {
            // Created on first use and reused for every later comment.
            if (m_NewCommentDialog == null)
                m_NewCommentDialog = new UINewCommentDialog();

            string caption;
            string description;
            // NewComment returns true when the user cancels; only otherwise is a comment added.
            bool canceled = m_NewCommentDialog.NewComment(out caption, out description);

            if (!canceled)
            {
                Comment comment = new Comment(caption, description);
                // Comments must be set before New is used, as the collection is not created here.
                m_Comments.Add(comment);
                // The grid holds a copy of the list, so rebinding the same collection is what
                // makes the new row appear.
                SetDisplayComments(m_Comments);
            }
        }

        /// <summary>
        /// The event that is triggered when the user causes an action on the comments displayed (copy, add, delete)
        /// </summary>
        [Description("Triggered when the user causes an action on the comment control")]
        public event EventHandler<CollectionChangedEventArgs<CommentCollection, Comment>> CollectionChanged;

        /// <summary>
        /// Internal method for triggering an event to alert external code about an action taken by the user.
        /// </summary>
        /// <param name="e">Event arguments to use</param>
        private void OnCollectionChanged(CollectionChangedEventArgs<CommentCollection, Comment> e)
        {
            // Local copy so a handler removed after the check is still not null when called.
            EventHandler<CollectionChangedEventArgs<CommentCollection, Comment>> handler = CollectionChanged;
            if (handler != null)
                handler(this, e);
        }

        private void SetDisplayComments(CommentCollection i_newComments)
        {
            // Same instance: nothing to do when null, otherwise fall through and rebind to pick up
            // its current contents.
            if (m_Comments == i_newComments)
            {
                if (m_Comments == null)
                    return;

                commentsGrid.Refetch();
            }

            commentsGrid.SuspendLayout();

            if (m_Comments != null)
            {
                // Detaching first keeps exactly one handler attached, even when the same
                // collection is set again.
                m_Comments.CollectionChanged -= _comments_CollectionChanged;
                m_Comments = null;
            }

            m_Comments = i_newComments;

            if (m_Comments != null)
            {
                m_Comments.CollectionChanged += _comments_CollectionChanged;
                // Bound to a copy, so changes to the collection show only after the next call
                // here.
                commentsGrid.SetDataBinding(new List<Comment>(m_Comments), "");
            }
            else
            {
                commentsGrid.SetDataBinding(null, null);
            }

            commentsGrid.Refetch();

            // The baseline is recorded once, from the first binding's columns.
            if (!commentsGrid.IsBaselineSet)
                commentsGrid.SetBaselineLayout(); //must do after we set the datasource and refetch so it picks up all the columns!

            commentsGrid.ResumeLayout();
        }

        private void _comments_CollectionChanged(object sender, CollectionChangedEventArgs<CommentCollection, Comment> e)
        {
            // Every change to the bound collection is passed on, whether it came from this control
            // or elsewhere.
            OnCollectionChanged(e);
        }

        /// <summary>
        /// The comments to display.
        /// </summary>
        public CommentCollection Comments
        {
            get { return m_Comments; }
            set { SetDisplayComments(value); }
        }

        /// <summary>
        /// The visual style to use for the grid control.
        /// </summary>
        public VisualStyle VisualStyle
        {
            get { return commentsGrid.VisualStyle; }
            set
            {
                commentsGrid.VisualStyle = value;
                // Keeps the command bar in the same style as the grid.
                mainCommandManager.VisualStyle = VisualStyleConverter.ToUI(value);
            }
        }

        /// <summary>
        /// Triggered if the background color changes, we sync that up as our local backcolor
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            //This seems to ignore the relevant settings on the grid.
            commentsGrid.BackColor = BackColor;
            commentsGrid.BackgroundColorUnfiltered = BackColor;
        }

        private void cmdCommentNew_Click(object sender, CommandEventArgs e)
        {
            ActionCommentNew();
        }

        private void commentsGrid_Error(object sender, ErrorEventArgs e)
        {
            Trace.TraceError("Grid reported error: {0}", e.ErrorMessage);
        }

        private void commentsGrid_SizeChanged(object sender, EventArgs e)
        {
            GridEXColumn colTime = commentsGrid.RootTable.Columns["Timestamp"];
            GridEXColumn colUser = commentsGrid.RootTable.Columns["username"];
            GridEXColumn colCaption = commentsGrid.RootTable.Columns["Caption"];

            int occupiedWidth = 0;

            if (colTime.Visible)
                occupiedWidth += colTime.Width;
            if (colUser.Visible)
                occupiedWidth += colUser.Width;

            int width = commentsGrid.ClientRectangle.Width;

            // Row headers take width when the root table turns them on, or when it inherits and
            // the grid turns them on.
            if ((commentsGrid.RootTable.RowHeaders == InheritableBoolean.True) || ((commentsGrid.RowHeaders == InheritableBoolean.True) && (commentsGrid.RootTable.RowHeaders == InheritableBoolean.Default)))
                width -= commentsGrid.RootTable.RowHeaderWidth;

            // Caption fills what is left: client 566, row header 20, time 120, user 100 gives 326.
            colCaption.Width = width - occupiedWidth;
        }
    }
}
