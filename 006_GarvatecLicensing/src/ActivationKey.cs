using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Garvatec.Licensing.Internal;

namespace Garvatec.Licensing
{
    /// <summary>
    /// A license activation as the license service issues it (online, or as a .gla file for manual
    /// activation): the activated key, the computer and terms it was activated for, and the
    /// service's signature over them.
    /// </summary>
    /// <remarks>
    /// <para>The data is a 32-bit length (most significant byte first), that many bytes of terms
    /// written by <see cref="BinarySerializer"/>, and the signature over the terms in the bytes
    /// after them. The terms are: license key, machine key (null for an OEM activation), owner
    /// caption, licensed instances, generated, refresh, expiration (none when
    /// <see cref="DateTimeOffset.MaxValue"/>) and maintenance expiration dates, activated version,
    /// latest released version (null when unknown) and flags (1 = OEM).</para>
    /// <para>Reading the data says nothing of whether it is genuine; <see cref="IsSignedBy"/> checks
    /// the signature against the public key of the feature's license definition.</para>
    /// </remarks>
    internal class ActivationKey
    {
        private const int OemFlag = 0x01;
        private const string RequestNamespace = "http://www.licensing-vendor.example/WebServices/ReleaseManager";

        private readonly byte[] m_Terms;
        private readonly byte[] m_Signature;

        /// <summary>
        /// Reads an activation. Data that is not an activation gives one whose IsValid is false.
        /// </summary>
        public ActivationKey(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            try
            {
                using (MemoryStream stream = new MemoryStream(data, false))
                {
                    int termsLength;
                    BinarySerializer.DeserializeValue(stream, out termsLength);
                    if (termsLength <= 0 || termsLength >= data.Length - stream.Position)
                        throw new InvalidDataException("The terms length does not fit the data.");

                    m_Terms = new byte[termsLength];
                    stream.Read(m_Terms, 0, termsLength);
                    m_Signature = new byte[data.Length - stream.Position];
                    stream.Read(m_Signature, 0, m_Signature.Length);
                }

                using (MemoryStream terms = new MemoryStream(m_Terms, false))
                {
                    string text;
                    int number;
                    DateTimeOffset date = DateTimeOffset.MinValue;

                    BinarySerializer.DeserializeValue(terms, out text);
                    LicenseKey = text;
                    BinarySerializer.DeserializeValue(terms, out text);
                    MachineKey = text;
                    BinarySerializer.DeserializeValue(terms, out text);
                    OwnerCaption = text;
                    BinarySerializer.DeserializeValue(terms, out number);
                    LicensedInstances = number;
                    BinarySerializer.DeserializeValue(terms, ref date);
                    GeneratedDt = date;
                    BinarySerializer.DeserializeValue(terms, ref date);
                    RefreshDt = date;
                    BinarySerializer.DeserializeValue(terms, ref date);
                    ExpirationDt = (date == DateTimeOffset.MaxValue) ? (DateTimeOffset?)null : date;
                    BinarySerializer.DeserializeValue(terms, ref date);
                    MaintenanceExpirationDt = date;
                    BinarySerializer.DeserializeValue(terms, out text);
                    ActivatedVersion = new Version(text);
                    BinarySerializer.DeserializeValue(terms, out text);
                    LatestVersion = string.IsNullOrEmpty(text) ? null : new Version(text);
                    BinarySerializer.DeserializeValue(terms, out number);
                    IsOem = (number & OemFlag) == OemFlag;
                }

                IsValid = !string.IsNullOrEmpty(LicenseKey) && m_Signature.Length > 0;
            }
            catch (Exception ex)
            {
                // Anything that does not read as an activation is simply not one.
                if (ex is OutOfMemoryException)
                    throw;

                IsValid = false;
            }
        }

        /// <summary>
        /// True when the data read as a whole activation with a signature.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// The license key that was activated.
        /// </summary>
        public string LicenseKey { get; private set; }

        /// <summary>
        /// The machine key of the computer activated for; null for an OEM activation, which is not
        /// bound to a computer.
        /// </summary>
        public string MachineKey { get; private set; }

        /// <summary>
        /// Who the license was issued to.
        /// </summary>
        public string OwnerCaption { get; private set; }

        /// <summary>
        /// How many instances (or users) the license covers.
        /// </summary>
        public int LicensedInstances { get; private set; }

        /// <summary>
        /// When the service issued the activation.
        /// </summary>
        public DateTimeOffset GeneratedDt { get; private set; }

        /// <summary>
        /// When the activation should next be refreshed with the service.
        /// </summary>
        public DateTimeOffset RefreshDt { get; private set; }

        /// <summary>
        /// When the license ends, or null when it does not.
        /// </summary>
        public DateTimeOffset? ExpirationDt { get; private set; }

        /// <summary>
        /// When upgrades and support under the license end.
        /// </summary>
        public DateTimeOffset MaintenanceExpirationDt { get; private set; }

        /// <summary>
        /// The application version the activation was issued for.
        /// </summary>
        public Version ActivatedVersion { get; private set; }

        /// <summary>
        /// The newest released version the service knew of, or null.
        /// </summary>
        public Version LatestVersion { get; private set; }

        /// <summary>
        /// True for an activation a distributor ships with its product (not bound to a computer).
        /// </summary>
        public bool IsOem { get; private set; }

        /// <summary>
        /// True when the signature over the terms verifies (RSA, SHA-1) with the given public key,
        /// a CSP key blob.
        /// </summary>
        public bool IsSignedBy(byte[] publicKey)
        {
            if (IsValid == false || publicKey == null || publicKey.Length == 0)
                return false;

            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.PersistKeyInCsp = false;
                    rsa.ImportCspBlob(publicKey);
                    byte[] hash = LicensingContext.ComputeSha1Hash(m_Terms);
                    return rsa.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA1"), m_Signature);
                }
            }
            catch (CryptographicException)
            {
                // A key or signature the provider cannot use verifies nothing.
                return false;
            }
        }

        /// <summary>
        /// The text of a manual activation request (.glr): the key to activate with the application
        /// and computer asking, as XML the license service's manual activation page reads.
        /// </summary>
        public static string GenerateManualActivationRequest(ApplicationInfo application, string licenseKey, ComputerInfo computer)
        {
            if (application == null)
                throw new ArgumentNullException("application");
            if (computer == null)
                throw new ArgumentNullException("computer");
            if (ApplicationFeatureKey.IsValidKey(licenseKey) == false)
                throw new ArgumentException("The text is not a license key.", "licenseKey");

            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, RequestNamespace);

            StringBuilder request = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(request, settings))
            {
                writer.WriteStartElement("ActivationRequest", RequestNamespace);
                writer.WriteElementString("LicenseKey", RequestNamespace, new ApplicationFeatureKey(licenseKey).Key);
                new XmlSerializer(typeof(ApplicationInfo), new XmlRootAttribute("Application") { Namespace = RequestNamespace })
                    .Serialize(writer, application, namespaces);
                new XmlSerializer(typeof(ComputerInfo), new XmlRootAttribute("Computer") { Namespace = RequestNamespace })
                    .Serialize(writer, computer, namespaces);
                writer.WriteEndElement();
            }

            return request.ToString();
        }
    }
}
