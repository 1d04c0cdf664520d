// Stand-in for a Gemini security entity (the Gemini data library is not served); the client only passes it on.
namespace Solvalix.Gemini.Commons.Entity.Security
{
    /// <summary>
    /// A directory group known to the Gemini server.
    /// </summary>
    public class ActiveDirectoryGroup
    {
    }
}
