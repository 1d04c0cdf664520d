// Stand-in for the Gemini project entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// A Gemini project. Its meta data (types, priorities, severities, statuses, resolutions,
    /// custom fields) come from its template.
    /// </summary>
    public class Project
    {
        /// <summary>Server-assigned id.</summary>
        public int Id { get; set; }

        /// <summary>Short code used in issue keys.</summary>
        public string Code { get; set; }

        /// <summary>Display name.</summary>
        public string Name { get; set; }

        /// <summary>The template that supplies the project's meta data.</summary>
        public int TemplateId { get; set; }

        /// <summary>Whether the project is archived.</summary>
        public bool Archived { get; set; }
    }
}
