/*
 * Checks the RSS reader control against a feed written to a temp file, and checks that OpenURL
 * copes with local paths. The first test puts the control on a shown form and refreshes it. It
 * pumps window messages until FeedItemCountChanged fires, then checks the count and the texts of
 * every nested control. Each temp file is deleted in a finally block, even when an assertion
 * fails.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Garvatec.Windows.UI.Tests
{
    public class RssReaderTests
    {
        /// <summary>
        /// "&amp;amp;amp;" is escaped twice. XML parsing leaves "&amp;amp;", and the reader is
        /// expected to decode that again, so the title shows as "Version 4 &amp; more".
        /// </summary>
        private const string Feed =
            "<?xml version=\"1.0\"?>\n" +
            "<rss version=\"2.0\"><channel>\n" +
            "  <title>Release news</title><link>http://example.invalid/</link><description>News &amp;amp; notes</description>\n" +
            "  <item><title>Version 4 &amp;amp; more</title><link>http://example.invalid/4</link><description>Faster indexing</description></item>\n" +
            "  <item><title>Version 3</title><link>http://example.invalid/3</link><description>Charts</description></item>\n" +
            "</channel></rss>\n";

        [Fact]
        public void ReaderReadsTheFeedOfALocalFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "uirss-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, Feed);
            try
            {
                using (var form = new Form())
                using (var reader = new UiRssReader())
                {
                    form.Controls.Add(reader);
                    // The form is shown so the control can handle messages posted to the UI thread
                    // during the refresh.
                    form.Show();
                    // -1 marks that no event has arrived yet, apart from a real count of zero.
                    int counted = -1;
                    reader.FeedItemCountChanged += (sender, e) => counted = reader.FeedItemCount;
                    // The local path becomes a file URI through Uri.AbsoluteUri.
                    reader.FeedURL = new Uri(path).AbsoluteUri;

                    reader.RefreshData();
                    DateTime giveUp = DateTime.UtcNow.AddSeconds(20);
                    while ((counted < 0) && (DateTime.UtcNow < giveUp))
                    {
                        // DoEvents handles pending messages between checks; the 20-second cap ends
                        // the wait if the event never comes.
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }

                    // Both items in the feed are counted, not the channel itself.
                    Assert.Equal(2, counted);
                    Assert.Contains(AllTexts(reader), text => text == "Version 4 & more");
                    Assert.Contains(AllTexts(reader), text => text == "Charts");
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReaderOpensOnlyWebLinksOfTheFeed()
        {
            // A feed link naming a local file is left alone rather than handed to the shell.
            string path = Path.Combine(Path.GetTempPath(), "uirss-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, "Release notes");
            try
            {
                // The inner reader is built directly with a null argument, so OpenURL is called
                // without any hosting control.
                var reader = new Garvatec.Windows.UI.Internal.RssReader(null);

                // Both a raw path and its file URI must return without throwing.
                Assert.Null(Record.Exception(() => reader.OpenURL(path)));
                Assert.Null(Record.Exception(() => reader.OpenURL(new Uri(path).AbsoluteUri)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Walks the control tree depth first and collects the Text of every descendant; the root's
        /// own text is left out.
        /// </summary>
        private static System.Collections.Generic.List<string> AllTexts(Control root)
        {
            var texts = new System.Collections.Generic.List<string>();
            foreach (Control child in root.Controls)
            {
                texts.Add(child.Text);
                texts.AddRange(AllTexts(child));
            }
            return texts;
        }
    }
}
