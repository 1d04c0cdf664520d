// Stand-in for a Gemini entity (the Gemini data library is not served); the client only passes it on.
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// A project template installed on the Gemini server.
    /// </summary>
    public class InstalledProjectTemplate
    {
    }
}
