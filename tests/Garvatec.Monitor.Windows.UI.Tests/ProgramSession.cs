using System.IO;
using System.Linq;
using Garvatec.Agent.Tests;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    /// <summary>
    /// The session of a program that logged through the agent and ended, read back from its file.
    /// </summary>
    internal static class ProgramSession
    {
        public static Session Read()
        {
            using (ProgramDomain program = new ProgramDomain())
            {
                program.Runner.LogAndEnd();
                using (FileStream stream = ProgramDomain.OpenRead(program.FindSessionFiles().Single()))
                {
                    // The session keeps no hold on the stream once read, so it outlives the file's stream.
                    return new SessionCollection().Add(stream, false);
                }
            }
        }
    }
}
