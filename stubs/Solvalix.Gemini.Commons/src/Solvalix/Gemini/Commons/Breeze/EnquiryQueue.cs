// Stand-in for a Gemini help-desk entity (the Gemini data library is not served); the client only passes it on.
namespace Solvalix.Gemini.Commons.Breeze
{
    /// <summary>
    /// A queue enquiries are filed in.
    /// </summary>
    public class EnquiryQueue
    {
    }
}
