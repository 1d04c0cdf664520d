using System;
using System.Collections.Generic;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Represents the request to get a credentials file from the server.
    /// </summary>
    public class AddInCredentialsGetRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Construct an instance of this request with the specified parameters.
        /// </summary>
        /// <param name="addInName">The name of the Add-In.
        /// You can obtain the Add-In name using <see cref="AddInNameConverter.ToName"/> or from the Add-In attribute of the Add-In class.
        /// This parameter cannot be null or an empty string.</param>
        /// <param name="publicKey">The public key for the current client.</param>
        public AddInCredentialsGetRequest(string addInName, string publicKey)
            : base(true, true)
        {
            // Both the name and the key must be non-empty. Empty values throw
            // ArgumentNullException, just like null.
            if (String.IsNullOrEmpty(addInName))
            {
                throw new ArgumentNullException("addInName");
            }

            if (String.IsNullOrEmpty(publicKey))
            {
                throw new ArgumentNullException("publicKey");
            }

            AddInName = addInName;
            PublicKey = publicKey;
            IsValid = false;
        }

        /// <summary>
        /// The name of the Add-In. 
        /// You can obtain the Add-In name using <see cref="AddInNameConverter.ToName"/> or from the Add-In attribute of the Add-In class.
        /// </summary>
        public string AddInName
        {
            get;
            private set;
        }

        /// <summary>
        /// The public key used to download this credential file appropriate to this client.  If the data is encrypted, this key will be required to decrypt it.
        /// </summary>
        public string PublicKey
        {
            get;
            private set;
        }

        /// <summary>
        /// The binary data retrieved from the server for this add-in. Use this result if the IsValid flag is true.  This may be null even on a valid initial update request.
        /// </summary>
        public byte[] RawData
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates if the configuration was retrieved and is valid. For initial updates this only indicates that the request had no errors.
        /// </summary>
        public bool IsValid
        {
            get;
            private set;
        }

        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            string resourceUri = GenerateResourceUri();

            List<NameValuePair<string>> attributes = new List<NameValuePair<string>>();
            // The key is sent as the request attribute "Garvatec-Client-Public-Key", so the server
            // can return the credentials meant for this client.
            attributes.Add(new NameValuePair<string>("Garvatec-Client-Public-Key", PublicKey));

            // RawData may be null even when the request succeeds, so callers must handle null
            // after checking IsValid.
            RawData = connection.DownloadData(resourceUri, attributes, -1);

            // This is reached only if the download did not throw, so IsValid means "no error" and
            // not "data present".
            IsValid = true;
        }

        private string GenerateResourceUri()
        {
            string credentialFileName = "Credentials.bin";

            // This is the same path the upload request writes: "AddIns/{name}/Credentials.bin".
            return String.Format("AddIns/{0}/{1}", AddInName, credentialFileName);
        }
    }
}
