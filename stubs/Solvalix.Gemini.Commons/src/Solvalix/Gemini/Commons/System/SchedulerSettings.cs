// Stand-in for a Gemini system entity (the Gemini data library is not served); the client only passes it on.
namespace Solvalix.Gemini.Commons.System
{
    /// <summary>
    /// The Gemini server's scheduler settings.
    /// </summary>
    public class SchedulerSettings
    {
    }
}
