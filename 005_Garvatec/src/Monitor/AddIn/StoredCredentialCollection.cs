/*
 * Keeps named account/password pairs in a dictionary and persists them as XML that is encrypted on
 * save and decrypted on load. Save runs Export, which serializes the entries to UTF-8 XML, and
 * then encrypts the bytes through a freshly built Encryption object. Load and Decrypt run the
 * reverse path and end in Import, which replaces the whole contents. The Modified flag is set by
 * SetCredentials and cleared by Export and Import. Reads and writes of entries lock on the
 * collection itself, while the cached public key uses a separate lock object.
 */
namespace Garvatec.Monitor.AddIn {
    using Data;
    using Server.Data;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// A collection of credentials stored in XML.
    /// </summary>
    public class StoredCredentialCollection
        : Dictionary<String, StoredCredentialXml> {
        private readonly Object m_Lock = new Object();
        private readonly String m_Container;
        private String m_PublicKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoredCredentialCollection"/> class.
        /// </summary>
        public StoredCredentialCollection(StoredCredentialScope scope) {
            Scope = scope;

            // The container name includes the enum name of the scope, so a Machine scope yields
            // "Garvatec_Credentials_Machine" and each scope uses its own container.
            m_Container = "Garvatec_Credentials_" + scope;
        }

        /// <summary>
        /// The scope of this collection.
        /// </summary>
        public StoredCredentialScope Scope { get; private set; }

        /// <summary>
        /// The key is built once on first read, by creating an encryptor and copying its public
        /// key, and is then cached for later reads.
        /// </summary>
        public String PublicKey {
            get {
                lock (m_Lock) {
                    if (String.IsNullOrEmpty(m_PublicKey)) {
                        Encryption encryption = GetEncryptor();
                        m_PublicKey = encryption.PublicKey;
                    }
                }

                return m_PublicKey;
            }
        }

        public Boolean Modified { get; private set; }


        /// <summary>
        /// Returns false and sets both outputs to null when the key is absent.
        /// </summary>
        public Boolean GetCredentials(String key, out String account, out String password) {
            lock (this) {
                StoredCredentialXml xml;
                Boolean result = TryGetValue(key, out xml);

                if (result) {
                    account = xml.account;
                    password = xml.password;
                }
                else {
                    account = null;
                    password = null;
                }

                return result;
            }
        }

        /// <summary>
        /// Returns true when an existing entry was overwritten in place, and false when a new entry
        /// was added. Modified is set in both cases.
        /// </summary>
        public Boolean SetCredentials(String key, String account, String password) {
            lock (this) {
                StoredCredentialXml xml;
                Boolean result = TryGetValue(key, out xml);

                if (result) {
                    xml.account = account;
                    xml.password = password;
                }
                else {
                    xml = new StoredCredentialXml {
                        account = account,
                        password = password
                    };
                    Add(key, xml);
                }

                Modified = true;

                return result;
            }
        }

        /// <summary>
        /// A missing file is not an error: the method returns and leaves the current entries
        /// untouched.
        /// </summary>
        public void Load(String fileNamePath) {
            if (!File.Exists(fileNamePath)) {
                return;
            }

            Byte[] encryptedData = File.ReadAllBytes(fileNamePath);

            Encryption encryption = GetEncryptor();

            Byte[] rawData = encryption.Decrypt(encryptedData);

            Import(rawData);
        }

        public void Save(String fileNamePath) {
            FileSystemTools.EnsurePathExists(fileNamePath);

            Byte[] rawData = Export();

            Encryption encryption = GetEncryptor();

            rawData = encryption.Encrypt(rawData);

            File.WriteAllBytes(fileNamePath, rawData);
        }

        /// <summary>
        /// Entries are copied into new objects with the dictionary key written into each copy,
        /// because entries created by SetCredentials do not carry their key. The copy is made under
        /// the lock, and serialization runs outside it.
        /// </summary>
        public Byte[] Export() {
            List<StoredCredentialXml> credentials = new List<StoredCredentialXml>();

            lock (this) {
                foreach (KeyValuePair<String, StoredCredentialXml> pair in this) {
                    StoredCredentialXml credential = new StoredCredentialXml {
                        key = pair.Key,
                        account = pair.Value.account,
                        password = pair.Value.password
                    };
                    credentials.Add(credential);
                }

                // Modified is cleared here, before any caller has written the bytes anywhere.
                Modified = false;
            }

            StoredCredentialsListXml xmlList = new StoredCredentialsListXml();
            xmlList.credential = credentials.ToArray();

            Byte[] result = null;

            using (MemoryStream stream = new MemoryStream(2048)) {
                using (TextWriter literalStreamWriter = new StreamWriter(stream, Encoding.UTF8)) {
                    XmlTextWriter xmlTextWriter = new XmlTextWriter(literalStreamWriter);
                    XmlSerializer serializer =
                        new XmlSerializer(typeof(StoredCredentialsListXml));
                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    serializer.Serialize(xmlTextWriter, xmlList, namespaces);
                    xmlTextWriter.Flush();
                }

                // Disposing the StreamWriter also closes the MemoryStream, but ToArray still works
                // on a closed MemoryStream, so the bytes are read after the writer has flushed.
                result = stream.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Does the same as Load, but takes bytes the caller already holds instead of reading a
        /// file.
        /// </summary>
        public void Decrypt(Byte[] encryptedData) {
            Encryption encryption = GetEncryptor();

            Byte[] rawData = encryption.Decrypt(encryptedData);

            Import(rawData);
        }

        /// <summary>
        /// Null input, or XML with no credential array, leaves the entries unchanged. Otherwise the
        /// collection is cleared and refilled from the XML.
        /// </summary>
        public void Import(byte[] rawData) {
            StoredCredentialsListXml xmlList = null;

            if (rawData != null) {
                using (MemoryStream stream = new MemoryStream(rawData)) {
                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    namespaces.Add("", "http://www.garvatecsoftware.com/Garvatec/Repository.xsd");
                    XmlTextReader xmlTextReader = new XmlTextReader(stream);
                    // With no resolver set, the reader does not fetch external resources that the
                    // XML refers to.
                    xmlTextReader.XmlResolver = null;
                    XmlSerializer deserializer = new XmlSerializer(typeof(StoredCredentialsListXml), "http://www.garvatecsoftware.com/Garvatec/Repository.xsd");
                    xmlList = (StoredCredentialsListXml)deserializer.Deserialize(xmlTextReader);
                }
            }

            if ((xmlList != null) && (xmlList.credential != null)) {
                lock (this) {
                    // The clear happens before the adds. A duplicate or null key in the data makes
                    // Add throw partway through, which leaves only the entries added before the
                    // failure.
                    Clear();
                    foreach (StoredCredentialXml xml in xmlList.credential) {
                        Add(xml.key, xml);
                    }
                    Modified = false;
                }
            }
        }

        /// <summary>
        /// Maps User and Remote to CurrentUser and Machine to LocalMachine, and throws for any
        /// other scope value.
        /// </summary>
        private DataProtectionScope DataProtectionScope {
            get {
                DataProtectionScope result = DataProtectionScope.CurrentUser;

                switch (Scope) {
                    case StoredCredentialScope.User:
                        result =  DataProtectionScope.CurrentUser;
                        break;
                    case StoredCredentialScope.Machine:
                        result = DataProtectionScope.LocalMachine;
                        break;
                    case StoredCredentialScope.Remote:
                        result = DataProtectionScope.CurrentUser;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                return result;
            }
        }

        private Encryption GetEncryptor() {
            // The flag passed to the encryptor is false only for User scope, and true for Machine
            // and Remote.
            return new Encryption(m_Container, (Scope != StoredCredentialScope.User));
        }
    }
}
