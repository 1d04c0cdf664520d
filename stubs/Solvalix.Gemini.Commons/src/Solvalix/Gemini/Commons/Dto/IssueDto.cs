// Stand-in for the Gemini issue transfer object (the Gemini data library is not served).
using Newtonsoft.Json;
using Solvalix.Gemini.Commons.Entity;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// An issue as the server returns it: the entity plus the texts the server works out for it.
    /// </summary>
    public class IssueDto
    {
        /// <summary>
        /// Starts with an empty issue to fill in.
        /// </summary>
        public IssueDto()
        {
            Entity = new Issue();
        }

        /// <summary>The wrapped issue.</summary>
        public Issue Entity { get; set; }

        /// <summary>The issue's id.</summary>
        [JsonIgnore]
        public int Id
        {
            get { return Entity.Id; }
        }

        /// <summary>The issue's description.</summary>
        [JsonIgnore]
        public string Description
        {
            get { return Entity.Description; }
        }

        /// <summary>
        /// The issue's custom field values. They are the entity's own list, so values added here
        /// are sent when the entity is created or updated.
        /// </summary>
        [JsonIgnore]
        public CustomFieldDataDto.CustomFieldDataList CustomFields
        {
            get { return Entity.CustomFields; }
            set { Entity.CustomFields = value; }
        }

        /// <summary>Key shown to users, project code and id (e.g. "APP-12").</summary>
        public string IssueKey { get; set; }

        /// <summary>Code of the issue's project.</summary>
        public string ProjectCode { get; set; }

        /// <summary>Label of the issue's priority.</summary>
        public string Priority { get; set; }

        /// <summary>Label of the issue's severity.</summary>
        public string Severity { get; set; }

        /// <summary>Label of the issue's status.</summary>
        public string Status { get; set; }

        /// <summary>Names of the issue's components, comma separated.</summary>
        public string Components { get; set; }
    }
}
