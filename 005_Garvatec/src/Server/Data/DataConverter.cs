using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// Converts between the values the repositories hold and the XML transfer objects the Hub and its
    /// clients exchange.
    /// </summary>
    public static class DataConverter
    {
        /// <summary>
        /// The XML namespace of the Hub's documents.
        /// </summary>
        internal const string RepositoryNamespace = "http://schemas.vendor.example/Repository.xsd";

        /// <summary>
        /// The XML namespace stored credential lists are read in.
        /// </summary>
        internal const string CredentialNamespace = "http://www.garvatecsoftware.com/Garvatec/Repository.xsd";

        /// <summary>
        /// Converts a point in time to its XML form.
        /// </summary>
        public static DateTimeOffsetXml ToDateTimeOffsetXml(DateTimeOffset value)
        {
            // The clock time is kept unspecified so the serializer writes it without a zone of its own;
            // the offset carries the zone.
            return new DateTimeOffsetXml
            {
                DateTime = DateTime.SpecifyKind(value.DateTime, DateTimeKind.Unspecified),
                Offset = (int)value.Offset.TotalMinutes
            };
        }

        /// <summary>
        /// Converts the XML form of a point in time back, giving DateTimeOffset.MinValue for a missing value.
        /// </summary>
        public static DateTimeOffset FromDateTimeOffsetXml(DateTimeOffsetXml value)
        {
            if (value == null)
            {
                return DateTimeOffset.MinValue;
            }

            return new DateTimeOffset(DateTime.SpecifyKind(value.DateTime, DateTimeKind.Unspecified), TimeSpan.FromMinutes(value.Offset));
        }

        /// <summary>
        /// Creates a session transfer object with only its id, version and deleted flag, as sent for
        /// deleted sessions and session lists without detail.
        /// </summary>
        public static SessionXml ToSessionXml(Guid id, long version, bool deleted)
        {
            return new SessionXml { id = id.ToString(), version = version, deleted = deleted };
        }

        /// <summary>
        /// Creates a complete session transfer object from the values a repository holds for a session.
        /// </summary>
        /// <remarks>Enumerated values arrive as their names; a name the contract doesn't know becomes its
        /// first (unknown) value.</remarks>
        public static SessionXml ToSessionXml(Guid id, long version, bool deleted, bool isComplete, bool isProcessed,
            DateTimeOffset addedDt, DateTimeOffset updatedDt, string updateUser, string productName, string applicationName,
            string environmentName, string promotionLevelName, string applicationVersion, string applicationType,
            string applicationDescription, string caption, string status, string timeZoneCaption,
            DateTimeOffset startDt, DateTimeOffset endDt, int durationSec, string agentVersion, string userName,
            string userDomainName, string hostName, string dnsDomainName, int messageCount, int criticalMessageCount,
            int errorMessageCount, int warningMessageCount, int osPlatformCode, string osVersion, string osServicePack,
            string osCultureName, string osArchitecture, string osBootMode, int osSuiteMaskCode, int osProductTypeCode,
            string runtimeVersion, string runtimeArchitecture, string currentCultureName, string currentUiCultureName,
            int memoryMb, int processors, int processorCores, bool userInteractive, bool terminalServer,
            int screenWidth, int screenHeight, int colorDepth, string commandLine, bool fileAvailable, int fileSize,
            IDictionary<string, string> properties)
        {
            SessionXml session = ToSessionXml(id, version, deleted);
            session.isComplete = isComplete;
            session.isCompleteSpecified = true;

            SessionDetailXml detail = new SessionDetailXml();
            session.sessionDetail = detail;

            detail.isComplete = isComplete;
            detail.isProcessed = isProcessed;
            detail.addedDt = ToDateTimeOffsetXml(addedDt);
            detail.updatedDt = ToDateTimeOffsetXml(updatedDt);
            detail.updateUser = updateUser;
            detail.productName = productName;
            detail.applicationName = applicationName;
            detail.environmentName = environmentName;
            detail.promotionLevelName = promotionLevelName;
            detail.applicationVersion = applicationVersion;
            detail.applicationType = ParseName(applicationType, ApplicationTypeXml.Unknown);
            detail.applicationDescription = applicationDescription;
            detail.caption = caption;
            detail.status = ParseName(status, SessionStatusXml.Unknown);
            detail.timeZoneCaption = timeZoneCaption;
            detail.startDt = ToDateTimeOffsetXml(startDt);
            detail.endDt = ToDateTimeOffsetXml(endDt);
            detail.durationSec = durationSec;
            detail.agentVersion = agentVersion;
            detail.userName = userName;
            detail.userDomainName = userDomainName;
            detail.hostName = hostName;
            detail.dnsDomainName = dnsDomainName;
            detail.messageCount = messageCount;
            detail.criticalMessageCount = criticalMessageCount;
            detail.errorMessageCount = errorMessageCount;
            detail.warningMessageCount = warningMessageCount;
            detail.osPlatformCode = osPlatformCode;
            detail.osVersion = osVersion;
            detail.osServicePack = osServicePack;
            detail.osCultureName = osCultureName;
            detail.osArchitecture = ParseName(osArchitecture, ProcessorArchitectureXml.None);
            detail.osBootMode = ParseName(osBootMode, BootModeXml.Normal);
            detail.osSuiteMaskCode = osSuiteMaskCode;
            detail.osProductTypeCode = osProductTypeCode;
            detail.runtimeVersion = runtimeVersion;
            detail.runtimeArchitecture = ParseName(runtimeArchitecture, ProcessorArchitectureXml.None);
            detail.currentCultureName = currentCultureName;
            detail.currentUiCultureName = currentUiCultureName;
            detail.memoryMb = memoryMb;
            detail.processors = processors;
            detail.processorCores = processorCores;
            detail.userInteractive = userInteractive;
            detail.terminalServer = terminalServer;
            detail.screenWidth = screenWidth;
            detail.screenHeight = screenHeight;
            detail.colorDepth = colorDepth;
            detail.commandLine = commandLine;
            detail.fileAvailable = fileAvailable;
            detail.fileSize = fileSize;

            if ((properties != null) && (properties.Count > 0))
            {
                List<SessionPropertyXml> propertyList = new List<SessionPropertyXml>(properties.Count);
                foreach (KeyValuePair<string, string> pair in properties)
                {
                    propertyList.Add(ToSessionPropertyXml(Guid.NewGuid(), pair.Key, pair.Value));
                }

                detail.properties = propertyList.ToArray();
            }

            return session;
        }

        /// <summary>
        /// Creates a session file transfer object.
        /// </summary>
        public static SessionFileXml ToSessionFileXml(Guid id, int sequence, long version)
        {
            return new SessionFileXml { id = id.ToString(), sequence = sequence, version = version };
        }

        /// <summary>
        /// Creates a session property transfer object.
        /// </summary>
        public static SessionPropertyXml ToSessionPropertyXml(Guid id, string name, string value)
        {
            return new SessionPropertyXml { id = id.ToString(), name = name, value = value };
        }

        /// <summary>
        /// Creates a client repository transfer object; the status arrives as its name.
        /// </summary>
        public static ClientRepositoryXml ToClientRepositoryXml(Guid id, string hostName, string computerKey, string status,
            DateTimeOffset addedDt, long currentSessionsVersion, string publicKey, DateTimeOffset lastContactDt)
        {
            return new ClientRepositoryXml
            {
                id = id.ToString(),
                hostName = hostName,
                computerKey = computerKey,
                status = ParseName(status, ClientRepositoryStatusXml.Unknown),
                addedDt = ToDateTimeOffsetXml(addedDt),
                currentSessionsVersion = currentSessionsVersion,
                publicKey = publicKey,
                lastContactDt = ToDateTimeOffsetXml(lastContactDt)
            };
        }

        /// <summary>
        /// Converts a folder type name to its XML value; an unknown or missing name gives a manual folder.
        /// </summary>
        /// <remarks>The names are those of <see cref="Garvatec.Data.RepositoryFolderType"/>, including the
        /// other names it gives its values.</remarks>
        public static FolderTypeXml ToFolderType(string folderTypeName)
        {
            Garvatec.Data.RepositoryFolderType folderType;
            if (string.IsNullOrEmpty(folderTypeName) || (Enum.TryParse(folderTypeName, true, out folderType) == false))
            {
                return FolderTypeXml.Manual;
            }

            switch (folderType)
            {
                case Garvatec.Data.RepositoryFolderType.Search:
                    return FolderTypeXml.Search;
                case Garvatec.Data.RepositoryFolderType.Dynamic:
                    return FolderTypeXml.Dynamic;
                default:
                    return FolderTypeXml.Manual;
            }
        }

        /// <summary>
        /// Reads the values of a folder out of its transfer object.
        /// </summary>
        /// <returns>False, with the reason in serverMessage, when the folder can't be stored.</returns>
        /// <remarks>The folder type is handed back in description, the column the Hub keeps it in.</remarks>
        public static bool FromFolderXml(FolderXml folder, ref Guid folderId, ref long version, ref bool deleted, ref string folderName,
            ref Guid? parentFolderId, ref string description, ref string addUserName, ref string serverMessage)
        {
            if (folder == null)
            {
                serverMessage = "No folder was provided.";
                return false;
            }

            Guid id;
            if (Guid.TryParse(folder.id, out id) == false)
            {
                serverMessage = "The folder id is not a valid id.";
                return false;
            }

            folderId = id;
            version = folder.version;
            deleted = folder.deleted;

            FolderDetailXml detail = folder.folderDetail;
            if (detail == null)
            {
                serverMessage = "The folder details were not provided.";
                return false;
            }

            if (string.IsNullOrEmpty(detail.name))
            {
                serverMessage = "A folder must have a name.";
                return false;
            }

            Guid? parentId = null;
            if (string.IsNullOrEmpty(detail.parentFolderId) == false)
            {
                Guid parsedParentId;
                if (Guid.TryParse(detail.parentFolderId, out parsedParentId) == false)
                {
                    serverMessage = "The parent folder id is not a valid id.";
                    return false;
                }

                if (parsedParentId == id)
                {
                    serverMessage = "A folder can't be its own parent.";
                    return false;
                }

                parentId = parsedParentId;
            }

            folderName = detail.name;
            parentFolderId = parentId;
            description = detail.folderType.ToString();
            addUserName = detail.updateUser;
            serverMessage = null;
            return true;
        }

        /// <summary>
        /// Converts a processor architecture from its XML value.
        /// </summary>
        public static System.Reflection.ProcessorArchitecture FromProcessorArchitectureXml(ProcessorArchitectureXml value)
        {
            return (System.Reflection.ProcessorArchitecture)Enum.Parse(typeof(System.Reflection.ProcessorArchitecture), value.ToString());
        }

        /// <summary>
        /// Converts a boot mode from its XML value.
        /// </summary>
        public static System.Windows.Forms.BootMode FromBootModeXml(BootModeXml value)
        {
            return (System.Windows.Forms.BootMode)Enum.Parse(typeof(System.Windows.Forms.BootMode), value.ToString());
        }

        /// <summary>
        /// Reads a sessions list document.
        /// </summary>
        public static SessionsListXml ByteArrayToSessionsListXml(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            using (MemoryStream stream = new MemoryStream(data))
            using (XmlTextReader reader = new XmlTextReader(stream))
            {
                // The document comes from the network, so it may not pull in outside content.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;

                XmlSerializer serializer = new XmlSerializer(typeof(SessionsListXml));
                return (SessionsListXml)serializer.Deserialize(reader);
            }
        }

        private static T ParseName<T>(string name, T defaultValue) where T : struct
        {
            T value;
            if ((string.IsNullOrEmpty(name) == false) && Enum.TryParse(name, true, out value) && Enum.IsDefined(typeof(T), value))
            {
                return value;
            }

            return defaultValue;
        }
    }
}
