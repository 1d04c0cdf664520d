using System;
using Garvatec.Monitor;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Represents the request to upload a credentials file to the server.
    /// </summary>
    public class AddInCredentialsUploadRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Construct an instance of this request with the specified parameters.
        /// </summary>
        /// <param name="addInName">The name of the Add-In.
        /// You can obtain the Add-In name using <see cref="AddInNameConverter.ToName"/> or from the Add-In attribute of the Add-In class.
        /// This parameter cannot be null or an empty string.</param>
        /// <param name="rawData">The raw credentials data to upload.</param>
        public AddInCredentialsUploadRequest(string addInName, byte[] rawData)
            : base(true, true)
        {
            if (String.IsNullOrEmpty(addInName))
            {
                throw new ArgumentNullException("addInName");
            }

            // The data must be non-null, but an empty array is accepted and uploaded as is.
            if (rawData == null)
            {
                throw new ArgumentNullException("rawData");
            }

            AddInName = addInName;
            RawData = rawData;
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
        /// The raw data to upload to the server.
        /// </summary>
        public byte[] RawData
        {
            get;
            private set;
        }

        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            // The bytes are sent exactly as given and replace Credentials.bin for this add-in, the
            // same path the get request reads.
            connection.UploadData(GenerateResourceUri(), "PUT", "text/xml", RawData, null, -1);
        }

        private string GenerateResourceUri()
        {
            string credentialFileName = "Credentials.bin";

            return String.Format("AddIns/{0}/{1}", AddInName, credentialFileName);
        }
    }
}
