// Stand-in for the Gemini custom field value entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// One custom field value on one issue. Id names the custom field the value belongs to.
    /// </summary>
    public class CustomFieldData
    {
        /// <summary>
        /// An empty value.
        /// </summary>
        public CustomFieldData()
        {
        }

        /// <summary>
        /// A copy of another value, so it can be sent without sharing the caller's object.
        /// </summary>
        public CustomFieldData(CustomFieldData other)
        {
            Id = other.Id;
            IssueId = other.IssueId;
            ProjectId = other.ProjectId;
            UserId = other.UserId;
            Data = other.Data;
        }

        /// <summary>Id of the custom field this value belongs to.</summary>
        public int Id { get; set; }

        /// <summary>The issue holding the value; filled by the server.</summary>
        public int IssueId { get; set; }

        /// <summary>The project of the issue.</summary>
        public int ProjectId { get; set; }

        /// <summary>The user who owns the value.</summary>
        public int UserId { get; set; }

        /// <summary>The value as text.</summary>
        public string Data { get; set; }
    }
}
