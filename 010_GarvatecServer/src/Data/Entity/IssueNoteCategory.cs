using System;
using System.Linq.Expressions;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents different note categories to help with organizing issue notes.
    /// </summary>
    public class IssueNoteCategory
    {
        private Data.IssueNoteCategory m_Value;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public IssueNoteCategory()
        {
        }

        /// <summary>
        /// Provides a strongly-typed version of the name, as an enumeration
        /// </summary>
        public Data.IssueNoteCategory Value
        {
            // The enum value is parsed from Name on first read and cached. Zero means "not parsed
            // yet", so an enum member with value 0 would be re-parsed on every read.
            get
            {
                lock(this)
                {
                    if (m_Value == 0)
                    {
                        // Name is matched ignoring case. A name with no matching enum member makes
                        // Enum.Parse throw, and a null Name makes it throw as well.
                        m_Value = (Data.IssueNoteCategory)Enum.Parse(typeof(Data.IssueNoteCategory), Name, true);
                    }
                }

                return m_Value;
            }
        }

        /// <summary>
        /// The unique identifier for this note-category
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The descriptive name for this category of notes, see <see cref="Data.IssueNoteCategory"/>
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The sequence in which this category should be displayed (least to most)
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// The user-visible name to display in front of notes in this category.
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// The descriptive text explaining why someone would be inclined to add a note in this category
        /// </summary>
        public string Description { get; set; }

        #region Enumerations

        /// <summary>
        /// An expression identifying User notes for the SQL provider
        /// </summary>
        public static Expression<Func<IssueNoteCategory, bool>> IsUser()
        {
            // This matches only the exact stored name "user". It is a SQL-side filter, so the
            // case-insensitive rule used by Value does not apply here.
            return (s => (s.Name == "user"));
        }
        #endregion
    }
}
