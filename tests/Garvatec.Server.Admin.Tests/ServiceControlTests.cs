/*
 * Compiles a small service from source into a temporary folder and checks it through MonoService,
 * both by the status MonoService reports and by the marker files the service's own OnStart and
 * OnStop write beside its assembly. Each test instance gets a fresh folder from the constructor,
 * and Dispose deletes it with everything in it, so the executable and markers never outlive a
 * test. A second test gives MonoService a path that does not exist and expects an uncontrollable,
 * stopped service.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using Garvatec.Server.Admin.Controllers;
using Microsoft.CSharp;
using Xunit;

namespace Garvatec.Server.Admin.Tests
{
    /// <summary>
    /// The service control of this machine, which runs services under mono-service.
    /// </summary>
    public class ServiceControlTests : IDisposable
    {
        // A service that marks its start and stop in its folder, so the test sees the service's
        // own code run rather than just a process come and go.
        private const string ServiceSource = @"
using System.IO;
using System.ServiceProcess;
public class MarkingService : ServiceBase
{
    protected override void OnStart(string[] args) { File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(MarkingService).Assembly.Location), ""started""), """"); }
    protected override void OnStop() { File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(MarkingService).Assembly.Location), ""stopped""), """"); }
    public static void Main() { ServiceBase.Run(new MarkingService()); }
}";

        /// <summary>
        /// Unique per test instance; holds the compiled executable and, because the service writes
        /// next to its own assembly location, the started and stopped markers too.
        /// </summary>
        private readonly string m_Folder;

        public ServiceControlTests()
        {
            // The "N" format gives 32 hex digits without hyphens, so each run gets a distinct
            // folder name.
            m_Folder = Path.Combine(Path.GetTempPath(), "AdminServiceTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void TheServiceIsStartedAndStoppedThroughItsOwnStartAndStop()
        {
            string assemblyPath = CompileService();
            MonoService service = new MonoService(assemblyPath);
            Assert.True(service.IsControllable);
            Assert.Equal(ServiceControllerStatus.Stopped, service.Status);

            // A true return and Running status only show the process is up; the marker wait below
            // shows OnStart actually ran.
            Assert.True(service.Start());
            Assert.Equal(ServiceControllerStatus.Running, service.Status);
            Assert.True(WaitForFile("started"));

            Assert.True(service.Stop());
            Assert.Equal(ServiceControllerStatus.Stopped, service.Status);
            // Checked at once, with no wait, so OnStop must have written its marker by the time
            // Stop returns.
            Assert.True(File.Exists(Path.Combine(m_Folder, "stopped")));
        }

        [Fact]
        public void AServiceWhoseAssemblyIsMissingCanNotBeControlled()
        {
            MonoService service = new MonoService(Path.Combine(m_Folder, "Missing.exe"));

            Assert.False(service.IsControllable);
            Assert.Equal(ServiceControllerStatus.Stopped, service.Status);
        }

        private string CompileService()
        {
            // ServiceBase lives in System.ServiceProcess.dll; the output path inside m_Folder is
            // what makes the markers land there.
            CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", "System.ServiceProcess.dll" }, Path.Combine(m_Folder, "MarkingService.exe"));
            // An executable with the source's Main entry point is what gets started as a service.
            parameters.GenerateExecutable = true;
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, ServiceSource);
                // A compile error fails the test here rather than later, as a puzzling Start
                // failure.
                Assert.False(results.Errors.HasErrors);
            }

            return parameters.OutputAssembly;
        }

        private bool WaitForFile(string name)
        {
            // The daemon is up before its OnStart has run.
            DateTime endTime = DateTime.Now.AddSeconds(30);
            // Polls every 100 ms for up to 30 seconds, roughly 300 checks.
            while (!File.Exists(Path.Combine(m_Folder, name)) && (DateTime.Now < endTime))
            {
                Thread.Sleep(100);
            }

            // Checked again after the loop, so a file that appears right at the deadline still
            // counts.
            return File.Exists(Path.Combine(m_Folder, name));
        }
    }
}
