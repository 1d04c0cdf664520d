using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Garvatec.Monitor;
using Garvatec.Server.Data;
using Xunit;

namespace Garvatec.HubClient.Tests
{
    /// <summary>
    /// Sessions and other documents the Hub writes reach the client with their values intact.
    /// </summary>
    public class DataConverterTests
    {
        [Fact]
        public void ASessionListedByTheHubReadsBackWithTheAgentsValues()
        {
            SessionHeader header = AgentSessions.CrashedSessionHeader();
            DateTimeOffset added = DateTimeOffset.Now;
            SessionXml session = DataConverter.ToSessionXml(header.Id, 17, false, true, true, added, added, "LocalSystem",
                header.Product, header.Application, header.Environment, header.PromotionLevel, header.ApplicationVersion.ToString(),
                header.ApplicationTypeName, header.ApplicationDescription, header.Caption, header.StatusName, header.TimeZoneCaption,
                header.StartDateTime, header.EndDateTime, (int)header.Duration.TotalSeconds, header.AgentVersion.ToString(),
                header.UserName, header.UserDomainName, header.HostName, header.DnsDomainName, header.MessageCount,
                header.CriticalCount, header.ErrorCount, header.WarningCount, header.OSPlatformCode, header.OSVersion.ToString(),
                header.OSServicePack, header.OSCultureName, header.OSArchitecture.ToString(), header.OSBootMode.ToString(),
                header.OSSuiteMask, header.OSProductType, header.RuntimeVersion.ToString(), header.RuntimeArchitecture.ToString(),
                header.CurrentCultureName, header.CurrentUICultureName, header.MemoryMB, header.Processors, header.ProcessorCores,
                header.UserInteractive, header.TerminalServer, header.ScreenWidth, header.ScreenHeight, header.ColorDepth,
                header.CommandLine, true, 4096, header.Properties);

            byte[] document = WriteAsTheHubDoes(new SessionsListXml { version = 17, sessions = new[] { session } });
            SessionsListXml list = DataConverter.ByteArrayToSessionsListXml(document);

            SessionXml read = list.sessions.Single();
            SessionDetailXml detail = read.sessionDetail;
            Assert.Equal(17, list.version);
            Assert.Equal(header.Id, new Guid(read.id));
            Assert.True(read.isCompleteSpecified && read.isComplete);
            Assert.Equal(header.StartDateTime, DataConverter.FromDateTimeOffsetXml(detail.startDt));
            Assert.Equal(header.StartDateTime.Offset, DataConverter.FromDateTimeOffsetXml(detail.startDt).Offset);
            Assert.Equal(header.EndDateTime, DataConverter.FromDateTimeOffsetXml(detail.endDt));
            Assert.Equal(header.Caption, detail.caption);
            Assert.Equal(header.StatusName, detail.status.ToString());
            Assert.Equal(SessionStatusXml.Crashed, detail.status);
            Assert.Equal(header.ApplicationTypeName, detail.applicationType.ToString());
            Assert.Equal(header.ApplicationVersion, new Version(detail.applicationVersion));
            Assert.Equal(header.OSArchitecture, DataConverter.FromProcessorArchitectureXml(detail.osArchitecture));
            Assert.Equal(header.RuntimeArchitecture, DataConverter.FromProcessorArchitectureXml(detail.runtimeArchitecture));
            Assert.Equal(header.OSBootMode, DataConverter.FromBootModeXml(detail.osBootMode));
            Assert.Equal(header.CriticalCount, detail.criticalMessageCount);
            Assert.Equal(header.CurrentUICultureName, detail.currentUiCultureName);
            Assert.Equal(header.CommandLine, detail.commandLine);
            Assert.True(detail.fileAvailable);
            Assert.Equal(header.Properties.OrderBy(p => p.Key), detail.properties.Select(p => new System.Collections.Generic.KeyValuePair<string, string>(p.name, p.value)).OrderBy(p => p.Key));
        }

        [Fact]
        public void NamesTheContractDoesNotKnowBecomeUnknown()
        {
            ClientRepositoryXml repository = DataConverter.ToClientRepositoryXml(Guid.NewGuid(), "host", "key", "Retired",
                DateTimeOffset.Now, 3, null, DateTimeOffset.Now);
            SessionXml session = DataConverter.ToSessionXml(Guid.NewGuid(), 1, false, false, false, DateTimeOffset.Now, DateTimeOffset.Now, null,
                null, null, null, null, "1.0", "Mainframe", null, null, "Suspended", null, DateTimeOffset.Now, DateTimeOffset.Now, 0, "1.0",
                null, null, null, null, 0, 0, 0, 0, 0, "1.0", null, null, "Sparc", null, 0, 0, "1.0", "amd64", null, null, 0, 0, 0,
                false, false, 0, 0, 0, null, false, 0, null);

            Assert.Equal(ClientRepositoryStatusXml.Unknown, repository.status);
            Assert.Equal(ApplicationTypeXml.Unknown, session.sessionDetail.applicationType);
            Assert.Equal(SessionStatusXml.Unknown, session.sessionDetail.status);
            Assert.Equal(ProcessorArchitectureXml.None, session.sessionDetail.osArchitecture);
            Assert.Equal(ProcessorArchitectureXml.Amd64, session.sessionDetail.runtimeArchitecture);
            Assert.Null(session.sessionDetail.properties);
        }

        [Fact]
        public void AFolderIsReadOnlyWithANameAndAValidParent()
        {
            Guid id = Guid.NewGuid(), parentId = Guid.NewGuid();
            FolderXml folder = new FolderXml { id = id.ToString(), version = 4 };
            Guid folderId = Guid.Empty;
            long version = 0;
            bool deleted = false;
            Guid? parentFolderId = null;
            string name = null, description = null, addUser = null, message = null;

            Assert.False(DataConverter.FromFolderXml(folder, ref folderId, ref version, ref deleted, ref name, ref parentFolderId, ref description, ref addUser, ref message));
            Assert.NotNull(message);

            folder.folderDetail = new FolderDetailXml { name = "Errors", parentFolderId = "not an id" };
            Assert.False(DataConverter.FromFolderXml(folder, ref folderId, ref version, ref deleted, ref name, ref parentFolderId, ref description, ref addUser, ref message));

            folder.folderDetail = new FolderDetailXml { name = "Errors", parentFolderId = parentId.ToString(), folderType = FolderTypeXml.Dynamic, updateUser = "someone" };
            Assert.True(DataConverter.FromFolderXml(folder, ref folderId, ref version, ref deleted, ref name, ref parentFolderId, ref description, ref addUser, ref message));
            Assert.Equal(id, folderId);
            Assert.Equal(4, version);
            Assert.Equal("Errors", name);
            Assert.Equal(parentId, parentFolderId);
            Assert.Equal(DataConverter.ToFolderType(description), FolderTypeXml.Dynamic);
            Assert.Equal("someone", addUser);
            Assert.Null(message);
        }

        [Fact]
        public void SubmissionMetricsTheHubWritesAreReadInTheRepositoryNamespace()
        {
            DateTime day = new DateTime(2026, 3, 14);
            byte[] document = WriteAsTheHubDoes(new RepositorySubmissionMetricsXml
            {
                metric = new[] { new RepositorySubmissionMetricXml { id = "1", date = day, sessions = 5, bytesReceived = 1L << 40 } }
            });

            XmlSerializer serializer = new XmlSerializer(typeof(RepositorySubmissionMetricsXml), "http://schemas.vendor.example/Repository.xsd");
            RepositorySubmissionMetricsXml read = (RepositorySubmissionMetricsXml)serializer.Deserialize(new MemoryStream(document));

            RepositorySubmissionMetricXml metric = read.metric.Single();
            Assert.Equal(day, metric.date);
            Assert.Equal(5, metric.sessions);
            Assert.Equal(1L << 40, metric.bytesReceived);
        }

        /// <summary>
        /// Serializes a document the way the Hub writes its responses: UTF-8, without namespace declarations.
        /// </summary>
        private static byte[] WriteAsTheHubDoes<T>(T document)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlTextWriter writer = new XmlTextWriter(new StreamWriter(stream, Encoding.UTF8)))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, document, new XmlSerializerNamespaces());
                    writer.Flush();
                }

                return stream.ToArray();
            }
        }
    }
}
