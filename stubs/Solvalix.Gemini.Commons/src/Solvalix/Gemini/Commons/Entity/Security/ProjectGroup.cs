// Stand-in for a Gemini security entity (the Gemini data library is not served); the client only passes it on.
namespace Solvalix.Gemini.Commons.Entity.Security
{
    /// <summary>
    /// A group of users with rights on projects.
    /// </summary>
    public class ProjectGroup
    {
    }
}
