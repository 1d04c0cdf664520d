using System;

namespace Garvatec.Monitor
{
    /// <summary>
    /// A note a user adds to a log message, with who added it and when.
    /// </summary>
    public class Comment
    {
        /// <summary>
        /// Creates a comment by the current user, now.
        /// </summary>
        public Comment(string caption, string description)
        {
            Caption = caption;
            Description = description;
            UserName = string.IsNullOrEmpty(Environment.UserDomainName) ? Environment.UserName : Environment.UserDomainName + "\\" + Environment.UserName;
            TimeStamp = DateTimeOffset.Now;
        }

        /// <summary>The comment's one-line caption.</summary>
        public string Caption { get; private set; }

        /// <summary>The comment's text.</summary>
        public string Description { get; private set; }

        /// <summary>The user who added the comment.</summary>
        public string UserName { get; private set; }

        /// <summary>When the comment was added.</summary>
        public DateTimeOffset TimeStamp { get; private set; }
    }
}
