using System;
using System.Collections.Generic;
using System.Net;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;
using System.Threading;

namespace Garvatec.Windows.UI.Internal
{
    /// <summary>
    /// Represents a news item entry as parsed out of an RSS feed
    /// </summary>
    /// <remarks>
    /// Unlike a classic RSS feed item this class does not include pubDate, author, guid, category, comments, enclosure or source.
    /// </remarks>
    public class RssFeedItem
    {
        /// <summary>
        /// Create a new RssFeedItem
        /// </summary>
        /// <param name="title">The title element of the news item</param>
        /// <param name="link">The link element of the news item</param>
        /// <param name="description">The description element of the news item</param>
        internal RssFeedItem(string title, string link, string description)
        {
            Title = title;
            Link = link;
            Description = description;
        }

        /// <summary>
        /// The title of this news item
        /// </summary>
        public string Title { get; protected set; }

        /// <summary>
        /// The URL that this news item refers to.
        /// </summary>
        public string Link { get; protected set; }

        /// <summary>
        /// A string with more detail about this news item.
        /// </summary>
        public string Description { get; protected set; }
    }

    /// <summary>
    /// Parses an RSS feed and returns its items.
    /// </summary>
    /// <remarks>
    /// This class does not currently support media RSS extensions, etc.
    /// This class currently provides limited error handling for malformed RSS feeds.
    /// Feed items are limited to 'title', 'description', 'link'
    /// Feeds are limited to 'title', 'description', 'link', 'language'
    /// </remarks>
    public class RssReader
    {
        /// <summary>
        /// Fired when RSS processing is beginning to allow consumers to clear the 
        /// previous RSS feed items.
        /// </summary>
        public event EventHandler BeginReadFeed;

        /// <summary>
        /// Fired when RSS feed processing has finished.
        /// </summary>
        public event EventHandler EndReadFeed;

        private string m_FeedUrl;

        // Explicitly named thread-safe items 
        private volatile List<RssFeedItem> m_FeedItems = new List<RssFeedItem>();

        /// <summary>
        /// Create a new RSS reader using the specified RSS feed URL.
        /// </summary>
        /// <param name="rssFeedUrl">The URL of the RSS feed to read</param>
        public RssReader(string rssFeedUrl)
        {
            m_FeedUrl = rssFeedUrl;
        }

        /// <summary>
        /// The URL of the RSS feed to be read.
        /// </summary>
        public string FeedUrl
        {
            get { return m_FeedUrl; }
            set { m_FeedUrl = value; }
        }

        /// <summary>
        /// Read items out of the RSS feed and populate the list of Items in this RssReader.
        /// </summary>
        /// <remarks>Populates the RssReader feed items property.</remarks>
        public void ReadItems()
        {
            // A null or empty URL does nothing: no events fire and Items keep the previous list.
            // Otherwise the download runs on a thread-pool thread, so the caller returns at once.
            if (string.IsNullOrEmpty(m_FeedUrl))
            {
                return;
            }

            //do our reading asynchronously so that the UI isn't waiting for the web connection
            ThreadPool.QueueUserWorkItem(AsyncReadFeed);
        }

        /// <summary>
        /// The feed items available in this feed - populated by ReadItems().
        /// </summary>
        public List<RssFeedItem> Items { get { return m_FeedItems; } }

        /// <summary>
        /// Opens the specified web (http or https) URL with the shell's default handler.
        /// </summary>
        /// <param name="URL">The URL to navigate to</param>
        public void OpenURL(string URL)
        {
            // The link comes from the remote feed, so only absolute http or https URLs are handed
            // to the shell; local paths and other schemes are ignored.
            Uri uri;
            if (Uri.TryCreate(URL, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
        }

        /// <summary>
        /// RSS feeds may have Titles.  This is the title of the current feed.
        /// </summary>
        public string Title { get; protected set; }

        /// <summary>
        /// RSS feeds may have a language (for ATOM we'd expect this to be the lang attribute,
        /// which we are not currently interpreting).  Otherwise, the will be the language of the feed as received
        /// from the server.
        /// </summary>
        public string Language { get; protected set; }

        /// <summary>
        /// RSS feeds may have a link (for ATOM feeds we'd expect some kind of link element, which is not
        /// currently supported).
        /// </summary>
        public string Link { get; protected set; }

        /// <summary>
        /// RSS feeds may have a description.
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// Called when RSS processing at the point where it has just cleared the list of feed items but
        /// has not parsed the new ones out yet.  Allows clients to ensure that the previous feed items
        /// are cleared if there is any kind of error during parsing of this XML.
        /// </summary>
        protected void OnBeginReadFeed()
        {
            // The handler is copied first so an unsubscribe between the check and the call cannot
            // cause a null call. Both events are raised on the thread-pool thread, so UI handlers
            // must marshal to the UI thread.
            var callback = BeginReadFeed;
            if (callback != null)
            {
                callback(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called when RSS feed processing has finished.  This event should be caught by clients in order to be notified
        /// that new items may be available from the RSS feed.
        /// </summary>
        /// <remarks>Also sent if the RSS feed could not be parsed; the items are then left unchanged.</remarks>
        protected void OnEndReadFeed()
        {
            var callback = EndReadFeed;
            if (callback != null)
            {
                callback(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called on the threadpool to asynchronously read the RSS feed.
        /// </summary>
        /// <remarks>This function fires Start and Stop events when handling an RSS feed.</remarks>
        /// <param name="state">Required but unused</param>
        private void AsyncReadFeed(object state)
        {
            try
            {
                // This fires before the download, so clients clear old items even if loading then
                // fails.
                OnBeginReadFeed();

                //If we encounter major problems reading the XML we may have to skip to the end gracefully
                bool skipDueToException = false;

                XmlTextReader xmlRead = null;
                XmlDocument xmlDocument = null;
                try
                {
                    var client = new WebClient();

                    // The system proxy is used with the logged-on user's credentials, so feeds
                    // stay reachable behind an authenticating proxy.
                    client.Proxy = WebRequest.GetSystemWebProxy();
                    if (client.Proxy != null)
                    {
                        client.Proxy.Credentials = CredentialCache.DefaultCredentials;
                    }

                    using (var stream = client.OpenRead(m_FeedUrl))
                    {
                        using (xmlRead = new XmlTextReader(stream))
                        {
                            // With no resolver, the reader and document do not fetch external DTDs
                            // or entities referenced by the feed.
                            xmlRead.XmlResolver = null;
                            xmlDocument = new XmlDocument();
                            xmlDocument.XmlResolver = null;
                            xmlDocument.Load(xmlRead);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning("Unable to load RSS Feed due to an exception\r\nFeed URL: {0}\r\nException ({1}): {2}", m_FeedUrl, ex.GetType().FullName, ex.Message, ex);
                    skipDueToException = true;
                }

                //the rss node our root node is always named RSS and is the document node for RSS
                XmlNode rssNode = null;

                if (skipDueToException == false)
                {
                    try
                    {
                        // Document children can include the XML declaration and comments, so the
                        // name is checked. If several match, the last one wins.
                        for (int index = 0; index < xmlDocument.ChildNodes.Count; index++)
                        {
                            if (xmlDocument.ChildNodes[index].Name == "rss")
                            {
                                rssNode = xmlDocument.ChildNodes[index];
                            }
                        }

                        //if we can't find an rss node - we can't do anything
                        if (rssNode == null)
                        {
                            // A document without an rss element skips parsing. EndReadFeed still
                            // fires, and the items stay unchanged.
                            skipDueToException = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceWarning("Unable to load RSS Feed due to an exception\r\nError during rss tag parse.\r\nFeed URL: {0}\r\nException ({1}): {2}", m_FeedUrl, ex.GetType().FullName, ex.Message, ex);
                        skipDueToException = true;
                    }
                }

                XmlNode channelNode = null;

                //accessing channel node
                if (skipDueToException == false)
                {
                    //the channel node is a child of the document node (which is rss)
                    try
                    {
                        // Only direct children are searched. If there are several channel
                        // elements, the last one wins.
                        for (int index = 0; index < rssNode.ChildNodes.Count; index++)
                        {
                            if (rssNode.ChildNodes[index].Name == "channel")
                            {
                                channelNode = rssNode.ChildNodes[index];
                            }
                        }

                        //if we can't find a channel node - we can't do anything
                        if (channelNode == null)
                        {
                            skipDueToException = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceWarning("Unable to load RSS Feed due to an exception\r\nError during channel tag parse.\r\nFeed URL: {0}\r\nException ({1}): {2}", m_FeedUrl, ex.GetType().FullName, ex.Message, ex);
                        skipDueToException = true;
                    }
                }

                //Iterate all children in the Channel node looking for stuff to pull out and add into our RSS feed items
                if (skipDueToException == false)
                {
                    //parse out title, description, language and link
                    Title = GetAndDecodeContents(channelNode, "title");
                    // Missing elements become empty strings, never null.
                    Language = GetAndDecodeContents(channelNode, "language");
                    Link = GetAndDecodeContents(channelNode, "link");
                    Description = GetAndDecodeContents(channelNode, "description");

                    //Now parse out any feed items
                    var newFeedItems = new List<RssFeedItem>();
                    XmlNode itemNode = null;

                    // Only direct item children are read, in document order. Nested or unknown
                    // elements are ignored.
                    for (int index = 0; index < channelNode.ChildNodes.Count; index++)
                    {
                        if (channelNode.ChildNodes[index].Name == "item")
                        {
                            itemNode = channelNode.ChildNodes[index];

                            RssFeedItem item = new RssFeedItem(GetAndDecodeContents(itemNode, "title"),
                                                                GetAndDecodeContents(itemNode, "link"),
                                                                GetAndDecodeContents(itemNode, "description"));

                            newFeedItems.Add(item);
                        }
                    }

                    // The whole list is swapped in a single assignment, so a reader never sees a
                    // half-built list. Callers holding the old Items reference keep the old list,
                    // and volatile makes the new reference visible to other threads.
                    m_FeedItems = newFeedItems;
                }

                // This is also reached after any of the skips above, so clients always hear the
                // end unless something escapes to the outer catch.
                OnEndReadFeed();
            }
            catch (Exception ex)
            {
                // Exceptions from event handlers or from item parsing end here, and EndReadFeed is
                // not raised. Catching here also keeps an exception on the thread-pool thread from
                // ending the process.
                Trace.TraceWarning("Unable to read RSS feed due to an unexpected error\r\nException ({0}): {1}", ex.GetType().FullName, ex.Message, ex);
            }
        }

        /// <summary>
        /// XmlDecode an element
        /// </summary>
        /// <param name="node">Node from which element should be extracted</param>
        /// <param name="childTag">Tag to examine</param>
        /// <returns>String associated with tag</returns>
        private static string GetAndDecodeContents(XmlNode node, string childTag)
        {
            // The indexer returns the first child element with that name, or null if there is
            // none.
            if (node[childTag] == null)
            {
                return string.Empty;
            }

            // HtmlDecode turns entities into characters, for example "&amp;" becomes "&".
            // InnerText joins all nested text.
            return System.Web.HttpUtility.HtmlDecode(node[childTag].InnerText);
        }
    }
}
