// Stand-in for a Gemini data transfer object (the Gemini data library is not served); the client only passes it on.
namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// A set of permissions defined on the Gemini server.
    /// </summary>
    public class PermissionSetDto
    {
    }
}
