// Stand-in for a Gemini security entity (the Gemini data library is not served); the client only passes it on.
namespace Solvalix.Gemini.Commons.Entity.Security
{
    /// <summary>
    /// A user's membership of a project group.
    /// </summary>
    public class ProjectGroupMembership
    {
    }
}
