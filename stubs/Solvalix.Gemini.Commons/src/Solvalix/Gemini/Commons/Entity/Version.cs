// Stand-in for the Gemini project version entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// A version (release) of a project.
    /// </summary>
    public class Version
    {
        /// <summary>Server-assigned id.</summary>
        public int Id { get; set; }

        /// <summary>The project the version belongs to.</summary>
        public int ProjectId { get; set; }

        /// <summary>Display name.</summary>
        public string Name { get; set; }

        /// <summary>Whether the version is archived and no longer offered.</summary>
        public bool Archived { get; set; }
    }
}
