// Stand-in for a Gemini system entity (the Gemini data library is not served); the client only passes it on.
namespace Solvalix.Gemini.Commons.System
{
    /// <summary>
    /// A process run by the Gemini server's scheduler.
    /// </summary>
    public class SchedulerProcess
    {
    }
}
