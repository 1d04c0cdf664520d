// Stand-in for a Gemini security entity (the Gemini data library is not served); the client only passes it on.
namespace Solvalix.Gemini.Commons.Entity.Security
{
    /// <summary>
    /// A mapping of a directory group onto a project group.
    /// </summary>
    public class ActiveDirectoryGroupMapping
    {
    }
}
