/*
 * Checks the session files left by a program run through ProgramDomain: headers and messages after
 * logging, a message written with wait-for-commit seen while the session still runs, queued
 * messages written when the domain unloads, a session split over several files joined and
 * rewritten whole, a truncated file read up to its last whole packet, alert notifications, and
 * refusal of a file that is not a session file. Each test disposes its ProgramDomain, which exits
 * the program and deletes the session's files. Files are opened with ProgramDomain.OpenRead so a
 * file its program still holds can be read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Xunit;

namespace Garvatec.Agent.Tests
{
    public class SessionFileTests
    {
        [Fact]
        public void ProgramLogCallsAreReadBackFromItsSessionFile()
        {
            using (ProgramDomain program = new ProgramDomain())
            {
                program.Runner.LogAndEnd();

                // LogAndEnd ended the session within one file; Single fails if it spread over
                // more.
                string path = program.FindSessionFiles().Single();
                Assert.True(GLFReader.IsGLF(path));
                using (FileStream stream = ProgramDomain.OpenRead(path))
                {
                    GLFReader reader = new GLFReader(stream);
                    Assert.Equal(program.SessionId, reader.SessionHeader.Id);
                    Assert.Equal(ProgramDomain.Product, reader.SessionHeader.Product);
                    // Only a program that a service host runs is a service, though Mono calls no program interactive.
                    Assert.NotEqual(ApplicationType.Service, reader.SessionHeader.ApplicationType);
                    Assert.Equal(SessionStatus.Normal, reader.SessionHeader.Status);
                    Assert.True(reader.SessionHeader.IsLastFile);
                    // Falling back to defaults is the only warning and Worker failed the only
                    // error; information and verbose messages are not counted.
                    Assert.Equal(1, reader.SessionHeader.WarningCount);
                    Assert.Equal(1, reader.SessionHeader.ErrorCount);

                    // The reader has consumed the header, so the stream is rewound before the
                    // session is read.
                    stream.Position = 0;
                    Session session = new SessionCollection().Add(stream, false);
                    // Filtering by the runner's category leaves exactly the four messages
                    // LogAndEnd wrote, in the order written.
                    List<LogMessage> messages = session.Messages.Cast<LogMessage>().Where(message => message.CategoryName == ProgramRunner.Category).ToList();
                    Assert.Equal(new[] { "Program started", "Configuration loaded", "Falling back to defaults", "Worker failed" }, messages.Select(message => message.Caption));
                    Assert.Equal(new[] { LogMessageSeverity.Information, LogMessageSeverity.Verbose, LogMessageSeverity.Warning, LogMessageSeverity.Error }, messages.Select(message => message.Severity).ToArray());
                    Assert.Equal("3 settings from app.config", messages[1].Description);
                    Assert.Equal(typeof(ProgramRunner).FullName, messages[0].ClassName);
                    // The caller's class and method are recorded with each message.
                    Assert.Equal(typeof(ProgramRunner).FullName + ".LogAndEnd", messages[0].MethodFullName);
                    // Message joins the caption and the formatted description with CRLF.
                    Assert.Equal("Configuration loaded\r\n3 settings from app.config", messages[1].Message);

                    IExceptionInfo exception = messages[2].Exception;
                    Assert.Equal(typeof(InvalidOperationException).FullName, exception.TypeName);
                    Assert.Equal("Unable to load settings", exception.Message);
                    Assert.Equal(typeof(FileNotFoundException).FullName, exception.InnerException.TypeName);
                    // The cause is kept one level deep and the chain ends there.
                    Assert.Null(exception.InnerException.InnerException);

                    ThreadInfo worker;
                    // The worker's message carries a thread id that the session's thread list
                    // resolves to the thread's name.
                    Assert.True(session.Threads.TryGetValue(messages[3].ThreadId, out worker));
                    Assert.Equal("Worker", worker.ThreadName);
                    Assert.NotEqual(messages[0].ThreadId, messages[3].ThreadId);
                    // The session's last message is the one EndSession writes.
                    Assert.Equal("Program finished", session.Messages[session.Messages.Count - 1].Description);
                }
            }
        }

        [Fact]
        public void WaitForCommitReturnsOnceTheMessageIsOnDisk()
        {
            using (ProgramDomain program = new ProgramDomain())
            {
                // Nothing ends the program before the file is read, so only the wait for commit
                // makes the message certain to be there.
                program.Runner.WriteCommitted("Committed");

                using (FileStream stream = ProgramDomain.OpenRead(program.FindSessionFiles().Single()))
                {
                    Session session = new SessionCollection().Add(stream, false);
                    // Read while the program runs, the session is still Running and incomplete.
                    Assert.Equal(SessionStatus.Running, session.Status);
                    Assert.False(session.Summary.IsComplete);
                    Assert.Equal(1, session.CriticalCount);
                    Assert.Contains<LogMessage>(session.Messages, message => message.Caption == "Committed" && message.Severity == LogMessageSeverity.Critical);
                }
            }
        }

        [Fact]
        public void ProgramExitWritesQueuedMessagesAndClosesTheSession()
        {
            using (ProgramDomain program = new ProgramDomain())
            {
                program.Runner.WriteQueued("First", "Second");
                // Exit unloads the domain, which must write the two messages and close the session
                // as Normal and complete.
                program.Exit();

                using (FileStream stream = ProgramDomain.OpenRead(program.FindSessionFiles().Single()))
                {
                    Session session = new SessionCollection().Add(stream, false);
                    Assert.Equal(SessionStatus.Normal, session.Status);
                    Assert.True(session.Summary.IsComplete);
                    // The session holds exactly these two messages.
                    Assert.Equal(new[] { "First", "Second" }, session.Messages.Select((LogMessage message) => message.Caption));
                }
            }
        }

        [Fact]
        public void SessionWrittenInFragmentsReadsBackWhole()
        {
            using (ProgramDomain program = new ProgramDomain())
            {
                program.Runner.WriteQueued("One");
                // The 20 MB message fills a file, so Two goes into a later one.
                program.Runner.WriteFileFull();
                program.Runner.WriteQueued("Two");
                program.Exit();

                List<string> files = program.FindSessionFiles();
                Assert.True(files.Count >= 2);
                SessionCollection sessions = new SessionCollection();
                Session session = null;
                List<SessionHeader> headers = new List<SessionHeader>();
                foreach (string path in files)
                {
                    // Each file is copied to memory and added to the same collection, which joins
                    // the fragments; the last Add returns the joined session.
                    MemoryStream copy = new MemoryStream(File.ReadAllBytes(path));
                    headers.Add(new GLFReader(copy).SessionHeader);
                    copy.Position = 0;
                    session = sessions.Add(copy, true);
                }

                // FindSessionFiles sorts by file sequence, so the sequences must read 1 to n in
                // that order.
                Assert.Equal(Enumerable.Range(1, files.Count), headers.Select(header => header.FileSequence));
                // Exactly one header is marked last and it belongs to the final file: the result
                // {true} holds only then.
                Assert.Equal(new[] { true }, headers.Where(header => header.IsLastFile).Select(header => header == headers.Last()));
                // Every fragment has its own file id.
                Assert.Equal(files.Count, headers.Select(header => header.FileId).Distinct().Count());
                Assert.Equal(new[] { "One", "Full", "Two" }, session.Messages.Select((LogMessage message) => message.Caption));
                Assert.Equal(SessionStatus.Normal, session.Status);
                Assert.Equal(files.Count, session.FileStorageSummary.FragmentList.Count);
                Assert.Equal(0, session.PacketsLostCount);

                // Written whole, the joined session is one file holding every message.
                MemoryStream whole = new MemoryStream();
                // Writing the joined session produces one stream that reads back with every
                // message and as complete.
                session.Write(whole);
                whole.Position = 0;
                Session rewritten = new SessionCollection().Add(whole, true);
                Assert.Equal(new[] { "One", "Full", "Two" }, rewritten.Messages.Select((LogMessage message) => message.Caption));
                Assert.True(rewritten.Summary.IsComplete);
            }
        }

        [Fact]
        public void FileCutOffInsideAPacketReadsItsWholePackets()
        {
            using (ProgramDomain program = new ProgramDomain())
            {
                program.Runner.WriteQueued("Kept", "Cut off");
                program.Exit();

                // As a program stopped while writing leaves it: the last packet incomplete.
                byte[] bytes = File.ReadAllBytes(program.FindSessionFiles().Single());
                // Dropping the last three bytes leaves the final packet, the one holding Cut off,
                // incomplete, while Kept is still read whole.
                MemoryStream truncated = new MemoryStream(bytes, 0, bytes.Length - 3);
                Session session = new SessionCollection().Add(truncated, true);
                Assert.Equal(new[] { "Kept" }, session.Messages.Select((LogMessage message) => message.Caption));
            }
        }

        [Fact]
        public void WarningsAndWorseAreNotifiedToAlertListeners()
        {
            using (ProgramDomain program = new ProgramDomain())
            {
                // The information message raises no alert; the warning and the error do, in that
                // order.
                Assert.Equal(new[] { "Warning", "Error" }, program.Runner.WriteAndAwaitAlerts());
            }
        }

        [Fact]
        public void FileThatIsNoSessionFileIsRefused()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "GLF but not a session file");
                // Text that merely begins with GLF is not taken for a session file.
                Assert.False(GLFReader.IsGLF(path));
                using (FileStream stream = File.OpenRead(path))
                {
                    Assert.False(GLFReader.IsGLF(stream));
                    // IsGLF leaves the stream where it found it, so the stream can still be read.
                    Assert.Equal(0, stream.Position);
                    Assert.False(new GLFReader(stream).IsSessionStream);
                    stream.Position = 0;
                    // Adding a stream that holds no session fails with InvalidDataException.
                    Assert.Throws<InvalidDataException>(() => new SessionCollection().Add(stream, false));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
