using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvatec.Monitor;

namespace Garvatec.Agent.Tests
{
    /// <summary>
    /// Runs code as a program of its own: in a new application domain, whose agent starts its own
    /// session and ends it when the domain is unloaded, as a process's agent does at exit.
    /// </summary>
    internal sealed class ProgramDomain : IDisposable
    {
        /// <summary>The product the programs run here belong to, which names their log folder.</summary>
        public const string Product = "AgentTestProgram";

        private AppDomain m_Domain;

        /// <summary>
        /// Starts a program and its session.
        /// </summary>
        public ProgramDomain()
        {
            // Without an entry assembly the agent names the program after its domain, and the product after the name's first part.
            m_Domain = AppDomain.CreateDomain(Product + ".Run" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            Runner = (ProgramRunner)m_Domain.CreateInstanceAndUnwrap(typeof(ProgramRunner).Assembly.FullName, typeof(ProgramRunner).FullName);
            SessionId = Runner.Start();
        }

        /// <summary>The code running in the program.</summary>
        public ProgramRunner Runner { get; private set; }

        /// <summary>The program's session.</summary>
        public Guid SessionId { get; private set; }

        /// <summary>
        /// The files of the program's session in the product's log folder, by file sequence.
        /// </summary>
        public List<string> FindSessionFiles()
        {
            string folder = HostInfo.GetLogFolder(Product);
            List<KeyValuePair<int, string>> files = new List<KeyValuePair<int, string>>();
            foreach (string path in Directory.GetFiles(folder, "*.glf"))
            {
                using (FileStream stream = OpenRead(path))
                {
                    GLFReader reader = new GLFReader(stream);
                    if (reader.IsSessionStream && reader.SessionHeader.Id == SessionId)
                    {
                        files.Add(new KeyValuePair<int, string>(reader.SessionHeader.FileSequence, path));
                    }
                }
            }

            return files.OrderBy(pair => pair.Key).Select(pair => pair.Value).ToList();
        }

        /// <summary>
        /// Opens a session file for reading while its program may still write it.
        /// </summary>
        public static FileStream OpenRead(string path)
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        /// <summary>
        /// Ends the program, as a process exits, by unloading its domain.
        /// </summary>
        public void Exit()
        {
            if (m_Domain != null)
            {
                AppDomain.Unload(m_Domain);
                m_Domain = null;
            }
        }

        /// <summary>
        /// Ends the program and removes its session files.
        /// </summary>
        public void Dispose()
        {
            Exit();
            foreach (string path in FindSessionFiles())
            {
                File.Delete(path);
            }
        }
    }
}
