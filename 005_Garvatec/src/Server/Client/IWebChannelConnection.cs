using System.Collections.Generic;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// The connection a request uses to exchange data with the Hub.
    /// </summary>
    /// <remarks>Urls are relative to the Hub's root and may start with a slash. A timeout of -1 uses the
    /// default timeout.</remarks>
    public interface IWebChannelConnection
    {
        /// <summary>
        /// Download the resource at a url.
        /// </summary>
        /// <param name="relativeUrl">The url of the resource, relative to the Hub.</param>
        /// <param name="timeout">The timeout in milliseconds, or -1 for the default.</param>
        byte[] DownloadData(string relativeUrl, int timeout);

        /// <summary>
        /// Download the resource at a url, sending additional headers.
        /// </summary>
        /// <param name="relativeUrl">The url of the resource, relative to the Hub.</param>
        /// <param name="additionalHeaders">Headers to send with the request, or null.</param>
        /// <param name="timeout">The timeout in milliseconds, or -1 for the default.</param>
        byte[] DownloadData(string relativeUrl, IList<NameValuePair<string>> additionalHeaders, int timeout);

        /// <summary>
        /// Download the resource at a url into a file, replacing the file if it exists.
        /// </summary>
        /// <param name="relativeUrl">The url of the resource, relative to the Hub.</param>
        /// <param name="destinationFileName">The full path of the file to write.</param>
        /// <param name="timeout">The timeout in milliseconds, or -1 for the default.</param>
        void DownloadFile(string relativeUrl, string destinationFileName, int timeout);

        /// <summary>
        /// Send data to a url.
        /// </summary>
        /// <param name="relativeUrl">The url to send to, relative to the Hub.</param>
        /// <param name="method">The HTTP method, such as PUT or POST.</param>
        /// <param name="contentType">The content type of the data.</param>
        /// <param name="data">The data to send.</param>
        /// <param name="additionalHeaders">Headers to send with the request, or null.</param>
        /// <param name="timeout">The timeout in milliseconds, or -1 for the default.</param>
        /// <returns>The body of the response.</returns>
        byte[] UploadData(string relativeUrl, string method, string contentType, byte[] data, IList<NameValuePair<string>> additionalHeaders, int timeout);
    }
}
