using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents an internal note on an issue that we wish to track
    /// </summary>
    public class IssueNote
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public IssueNote()
        {
            // AddedOn starts as a default DateOffset so that a new note never has a null timestamp
            // before the real time is assigned.
            AddedOn = new DateOffset();
        }

        /// <summary>
        /// The unique identifier for the note
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The unique identifier of the issue to which this note pertains
        /// </summary>
        public Guid IssueId { get; set; }
        /// <summary>
        /// The end-user's note as entered.
        /// </summary>
        public string Note { get; set; }
        /// <summary>
        /// The unique identifier of the note-category for this note, see <see cref="IssueNoteCategory"/>
        /// </summary>
        public Guid CategoryId { get; set; }
        /// <summary>
        /// The sequence number when this note was specified. This helps sort them when displaying the notes on the issue.
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// The unique identifier for the user that added this note to the database
        /// </summary>
        public Guid AddedById { get; set; }
        /// <summary>
        /// The date and time this note was added
        /// </summary>
        public DateOffset AddedOn { get; set; }

        #region Relationships

        /// <summary>
        /// The issue to which this note pertains
        /// </summary>
        public virtual Issue Issue { get; set; }
        /// <summary>
        /// The note category to which this note pertains
        /// </summary>
        public virtual IssueNoteCategory Category { get; set; }
        /// <summary>
        /// The user that added this note to the database
        /// </summary>
        public virtual UserProfile AddedBy { get; set; }

        #endregion
    }
}
