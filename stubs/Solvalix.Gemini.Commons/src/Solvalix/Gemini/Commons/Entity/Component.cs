// Stand-in for the Gemini project component entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// A component (area) of a project.
    /// </summary>
    public class Component
    {
        /// <summary>Server-assigned id.</summary>
        public int Id { get; set; }

        /// <summary>The project the component belongs to.</summary>
        public int ProjectId { get; set; }

        /// <summary>Display name.</summary>
        public string Name { get; set; }
    }
}
