using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.SolvaLix.Internal
{
    /// <summary>
    /// Publishes log messages and sessions in a manner appropriate for the various HTML message fields they're includes and for the formatting they'd get in a 
    /// web browser.  Supports additional overrides to generate full details of sessions for emails or other full reports.
    /// </summary>
    /// <remarks>
    /// If you're overriding things here, you're likely better off using the LogMessagePublisher object as your base and
    /// having your own document generation engine to shared with this one.  LogMessagePublisher is not tied to HTML and follows a different API.
    /// </remarks>
    internal class LogMessageFormatter
    {
        /// <summary>
        /// Create a new instance using the given message.
        /// </summary>
        /// <param name="message"></param>
        public LogMessageFormatter(ILogMessage message)
        {
            // Every instance method reads from this message, so each formatter describes exactly
            // one message.
            Message = message;
        }

        /// <summary>
        /// The message being published
        /// </summary>
        public ILogMessage Message { get; private set; }

        /// <summary>
        /// Builds the description for a new issue: details of the first message, a count of the
        /// rest, then session details in a Gemini-styled table nested inside one cell.
        /// </summary>
        public string GetNewEvent(ErrorInfo error)
        {
            var messageText = new StringBuilder();

            //header (planning for responsive when done)
            messageText.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" width=\"auto\" style=\"font-size: 12px;\">");

            //quick summary / link for the most recent message in the issue
            messageText.AppendLine("<tr>");
            messageText.AppendLine("<td colspan=\"2\" >");
            messageText.Append(GetLogMessageDetails());
            messageText.AppendLine("</td>");
            messageText.AppendLine("</tr>");

            // With 5 messages the row reads 4 more occurrences. With exactly 2 it uses the
            // singular wording, and a single message gets no row.
            if (error.Messages.Count > 1)
            {
                messageText.AppendLine("<tr>");
                messageText.AppendLine("<td colspan=\"2\" align=\"center\" style=\"font-size: 12px;\">");
                if (error.Messages.Count > 2)
                {
                    messageText.AppendFormat("There are {0} more occurences in this session.\r\n", error.Messages.Count - 1);
                }
                else
                {
                    messageText.Append("There is one more message similar to this in the session.\r\n");
                }
                messageText.AppendLine("</td>");
                messageText.AppendLine("</tr>");
            }

            WriteTableRowSpacer(messageText);

            //Formatted to fit in with Gemini HTML messages.
            messageText.AppendLine("<tr>");
            messageText.AppendLine("<td colspan=\"2\" >");
            // The Gemini table opens here and is closed by the </table> below, before its
            // enclosing cell, so the tags stay nested in order.
            messageText.Append(GenerateGeminiTable());

            WriteGeminiTableRowHeader(messageText, "Session Details");

            messageText.Append(GetSessionDetails()); //we need to get this from the first message in the issue, we may not have the session itself available.

            messageText.AppendLine("</table>");
            messageText.AppendLine("</td>");
            messageText.AppendLine("</tr>");

            messageText.AppendLine("</table>");

            return messageText.ToString();
        }

        /// <summary>
        /// Builds the block appended to an existing issue when a newer version appears. It carries
        /// only the session summary, without the platform and hardware rows.
        /// </summary>
        public string GetRecurrenceLaterVersionEvent(ErrorInfo error)
        {
            var messageText = new StringBuilder();

            //header (planning for responsive when done)
            messageText.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" width=\"100%\" style=\"font-size: 12px;\">");

            //The spacer.
            WriteTableRowSpacer(messageText);

            messageText.AppendLine("<tr>");
            messageText.AppendLine("<td colspan=\"2\" align=\"center\" >");
            // Needs at least one message on the error to read its severity.
            messageText.AppendFormat("This same {0} has occurred on a session with a later version", error.Messages[0].Severity);
            messageText.AppendLine("</td>");
            messageText.AppendLine("</tr>");

            //Formatted to fit in with Gemini HTML messages.
            messageText.AppendLine("<tr>");
            messageText.AppendLine("<td colspan=\"2\" >");
            messageText.Append(GenerateGeminiTable());

            // The version shown comes from this formatter's message, not from the error argument.
            WriteGeminiTableRowHeader(messageText, string.Format("Version {0} Session Details", Message.Session.Summary.ApplicationVersion));

            messageText.Append(GetSessionSummary()); //No need for the full details here.

            messageText.AppendLine("</table>");
            messageText.AppendLine("</td>");
            messageText.AppendLine("</tr>");

            messageText.AppendLine("</table>");

            return messageText.ToString();
        }

        /// <summary>
        /// Generates a suitable HTML message for the summary of the issue for a log message instance when manually publishing an entire session.
        /// </summary>
        /// <returns></returns>
        public static string GetManualAddMessage(IList<ILogMessage> messages, ILogMessage primaryMessage, string additionalDescription)
        {
            var messageText = new StringBuilder();

            //header (planning for responsive)
            messageText.AppendLine("<table cellpadding=\"3px\" cellspacing=\"0\" width=\"auto\" style=\"font-size: 12px;\">");

            // additionalDescription is written without encoding, so callers must pass text that is
            // already HTML.
            if (string.IsNullOrEmpty(additionalDescription) == false)
            {
                messageText.AppendLine("<tr>");
                messageText.AppendLine("<td colspan=\"2\" style=\"font-size: 12px;\">");
                messageText.AppendLine(additionalDescription); //Already made HTML safe
                messageText.AppendLine("</td>");
                messageText.AppendLine("</tr>");

                WriteTableRowSpacer(messageText);
            }

            // All but the last entry are lead-up messages. The last entry is never listed here,
            // and the issue message is rendered from primaryMessage instead. An empty or
            // single-item list writes no lead-up section.
            var precursorMessages = messages.Count - 1;
            //are there any?
            if (precursorMessages > 0)
            {
                WriteTableRowHeader(messageText, "Lead Up Messages");

                messageText.AppendLine("<tr>");
                messageText.AppendLine("<td colspan=\"2\" style=\"border-bottom-width:1px;border-bottom-style:solid;border-bottom-color:#999999;\">");
                messageText.AppendLine("<table cellpadding=\"3px\" cellspacing=\"0\" width=\"auto\" style=\"font-size: 12px;\">");
                for (int idx = 0; idx < precursorMessages; idx++)
                {
                    // Each lead-up message renders as one or two summary rows in the inner table.
                    var formatter = new LogMessageFormatter(messages[idx]);

                    messageText.Append(formatter.GetLogMessageSummary());
                }
                messageText.AppendLine("</table>");
                messageText.AppendLine("</td>");
                messageText.AppendLine("</tr>");

                WriteTableRowSpacer(messageText); 
                
                // This header is written only when lead-up messages exist, to set them apart from
                // the issue message.
                WriteTableRowHeader(messageText, "Issue Message");
            }

            //OK, now we're going to generate the details table for the issue.
            messageText.AppendLine("<tr>");
            messageText.AppendLine("<td colspan=\"2\" >");
            var primaryMessageFormatter = new LogMessageFormatter(primaryMessage);
            messageText.Append(primaryMessageFormatter.GetLogMessageDetails());
            messageText.AppendLine("</td>");
            messageText.AppendLine("</tr>");

            WriteTableRowSpacer(messageText);

            //Formatted to fit in with Gemini HTML messages.
            messageText.AppendLine("<tr>");
            messageText.AppendLine("<td colspan=\"2\" >");
            messageText.Append(GenerateGeminiTable());

            WriteGeminiTableRowHeader(messageText, "Session Details");

            messageText.Append(primaryMessageFormatter.GetSessionDetails());

            messageText.AppendLine("</table>");
            messageText.AppendLine("</td>");
            messageText.AppendLine("</tr>");

            messageText.AppendLine("</table>");

            return messageText.ToString();
        }

        #region Constants and Configuration

        /// <summary>
        /// The maximum length of titles.
        /// </summary>
        public const int MaxTitleLength = 128;

        /// <summary>
        /// The color of headings in our HTML, if they need to be replaced by the product this property can be overridden by product specific functions
        /// </summary>
        private const string HeadingColor = "#df8604";

        #endregion

        #region Public Properties and Methods

        /// <summary>
        /// A short title that summarizes this message.  
        /// </summary>
        /// <remarks>Generally truncated to 128 characters or less.</remarks>
        public string GetTitle(int maximumLength)
        {
            // Severity is upper-cased to form the title prefix, e.g. ERROR.
            string prefix = Message.Severity.ToString().ToUpperInvariant();

            string caption = Message.Caption ?? string.Empty;

            //Use the Caption as our title if it's provided.
            //If the class name is provided, let's use that too.
            string className = Message.ClassName;
            if (string.IsNullOrEmpty(className))
            {
                //No class.
                string titleWithoutClass = string.Format("{0}: {1}", prefix, caption);
                if (titleWithoutClass.Length > maximumLength)
                {
                    // The 5 covers the ": " after the prefix and the trailing "...". With 128 and
                    // ERROR the body is 128-5-5 = 118, so the title is at most 7+118+3 = 128
                    // characters.
                    int maximumBodyLength = maximumLength - prefix.Length - 5;
                    caption = caption.Substring(0, maximumBodyLength).Trim();

                    titleWithoutClass = string.Format("{0}: {1}...", prefix, caption);
                }

                return titleWithoutClass;
            }

            string title = string.Format("{0}: {1} in {2}", prefix, caption, className); //in the TypeName

            if (title.Length <= maximumLength) 
            {
                return title;
            }
            
            //We'll trim off the beginning of the class path.
            string[] pathElements = className.Split('.');
            // Keeps only the last dotted segment. Split always yields at least one element, so
            // "A.B.C" gives "C" and a name without dots stays whole.
            className = pathElements[pathElements.GetUpperBound(0)];

            // A class name over half the limit (over 64 of 128) leaves too little room for the
            // caption, so the class is dropped from the title.
            if (className.Length > (maximumLength / 2))
            {
                //Simple truncation case.
                title = string.Format("{0}: {1}", prefix, caption);

                if (title.Length > maximumLength)
                {
                    int maximumBodyLength = maximumLength - prefix.Length - 5;
                    // Unlike the no-class branch, the caption is cut only when it is longer than
                    // the body limit.
                    if (caption.Length > maximumBodyLength)
                    {
                        caption = caption.Substring(0, maximumBodyLength).Trim();
                    }

                    title = string.Format("{0}: {1}...", prefix, caption);
                }
                return title;
            }

            //Otherwise, the actual caption is the thing we want to truncate
            int truncatedMaximumBodyLength = maximumLength - prefix.Length - className.Length - 9; //: ... in

            // The 9 covers ": " and "... in ". With 128, ERROR and class Foo the body is 128-5-3-9
            // = 111, giving at most 7+111+7+3 = 128 characters.
            if (caption.Length > truncatedMaximumBodyLength)
            {
                caption = caption.Substring(0, truncatedMaximumBodyLength).Trim();
            }

            // The ellipsis is written even when the caption was not cut, because this path is
            // reached only when the full class path did not fit.
            title = string.Format("{0}: {1}... in {2}", prefix, caption, className);
            
            return title;
        }

        /// <summary>
        /// A delimited list of tags which may be applied to this message, if any.
        /// </summary>
        public string GetTags()
        {
            // Always the single tag Garvatec, so no delimiter is ever added.
            var tags = new StringBuilder();
            tags.AppendFormat("Garvatec");
            return tags.ToString();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Generate a standard Garvatec HTML representation of the information in the session summary
        /// </summary>
        protected virtual void GenerateSessionHtmlSummary(ISession session, StringBuilder content)
        {
            // A subclass can override this to change the summary rows. GenerateSessionHtmlDetails
            // calls it, so an override changes both outputs.
            WriteGeminiTableRow(content, "Application:",
                                string.Format("{0} {1} v{2}", session.Summary.Product, session.Summary.Application,
                                              session.Summary.ApplicationVersion));

            WriteGeminiTableRow(content, "Status:", session.Summary.Status.ToString());

            // Without a DNS domain the host name is shown alone, with no trailing dot.
            if (string.IsNullOrEmpty(session.Summary.DnsDomainName))
            {
                WriteGeminiTableRow(content, "Computer:", session.Summary.HostName);
            }
            else
            {
                WriteGeminiTableRow(content, "Computer:",
                                    string.Format("{0}.{1}", session.Summary.HostName,
                                                  session.Summary.DnsDomainName));
            }

            // Environment and promotion rows are omitted when empty. The other rows always appear,
            // showing a blank cell if needed.
            if (string.IsNullOrEmpty(session.Summary.Environment) == false)
            {
                WriteGeminiTableRow(content, "Environment:", session.Summary.Environment);
            }
            if (string.IsNullOrEmpty(session.Summary.PromotionLevel) == false)
            {
                WriteGeminiTableRow(content, "Promotion:", session.Summary.PromotionLevel);
            }
            WriteGeminiTableRow(content, "Username:", session.Summary.FullyQualifiedUserName);
            WriteGeminiTableRow(content, "Start time:",
                                string.Format("{0:g} {1}", session.Summary.StartDateTime,
                                              session.Summary.TimeZoneCaption));
            WriteGeminiTableRow(content, "Culture info:",
                                string.Format("OS: {0}  Current: {1}  UI: {2}", session.Summary.OSCultureName,
                                              session.Summary.CurrentCultureName, session.Summary.CurrentUICultureName));
        }

        protected virtual void GenerateSessionHtmlDetails(ISession session, StringBuilder content)
        {
            // Details are the summary rows followed by platform and hardware rows, all written
            // inside the caller's open Gemini table.
            GenerateSessionHtmlSummary(session, content);

            WriteGeminiTableRow(content, "OS:", session.Summary.OSFullNameWithServicePack);
            WriteGeminiTableRow(content, "Architecture:",
                                string.Format("OS: {0}  Process: {1}", session.Summary.OSArchitecture,
                                              session.Summary.RuntimeArchitecture));
            WriteGeminiTableRow(content, "Framework:",
                                string.Format(".NET: v{0}  Garvatec Agent v{1}", session.Summary.RuntimeVersion,
                                              session.Summary.AgentVersion));
            WriteGeminiTableRow(content, "Hardware:",
                                string.Format("{0} cores with {1} MB memory", session.Summary.ProcessorCores,
                                              session.Summary.MemoryMB));
            WriteGeminiTableRow(content, "Screen:", string.Format("{0} x {1} x {2}bits", session.Summary.ScreenWidth, session.Summary.ScreenHeight, session.Summary.ColorDepth));
        }

        #endregion

        #region Internal Helper Methods

        /// <summary>
        /// Write a spacer row between HTML tables
        /// </summary>
        private static void WriteTableRowSpacer(StringBuilder bodyText)
        {
            // Spans both columns so it fits any of the two-column tables built here.
            bodyText.AppendLine(@"<tr><td colspan=""2"" height=""12px;"">&nbsp;</td></tr>");
        }

        /// <summary>
        /// Write a header within a table - note, this is a custom format specific to Publisher and will need to be subclassed to extend the style
        /// </summary>
        private static void WriteTableRowHeader(StringBuilder bodyText, string header)
        {
            bodyText.AppendLine("<tr>");

            // The header text is encoded here, so callers pass plain text.
            bodyText.AppendFormat(
                "<td colspan=\"2\" height=\"26px\" style=\"font-size:14px;font-weight:bold;border-bottom-width:2px;border-bottom-color:#999999;border-bottom-style:solid;vertical-align:bottom;padding: 0px;\">{0}</td>\r\n",
                HttpUtility.HtmlEncode(header));
            bodyText.AppendLine("</tr>");
        }

        private static void WriteTableRow(StringBuilder bodyText, string label, string content)
        {
            // Plain row with neither a top nor a bottom border.
            WriteTableRow(bodyText, label, content, false, false);
        }

        private static void WriteTableRow(StringBuilder bodyText, string label, string content, bool addHeader, bool addFooter)
        {
            //Additional Css for headers and footers
            string headerFooterCss = string.Empty;
            // Header adds a top border and footer adds a bottom border. Both may apply to the same
            // row.
            if (addHeader)
            {
                headerFooterCss += @"border-top-width:1px;border-top-style:solid;border-top-color:#999999;";
            }
            if (addFooter)
            {
                headerFooterCss += @"border-bottom-width:1px;border-bottom-style:solid;border-bottom-color:#999999;";
            }

            bodyText.AppendLine("<tr>");
            bodyText.AppendFormat("<td width=\"100px\" valign=\"top\" align=\"right\" style=\"color:#000066;{1}\">{0}</td>\r\n",
                              HttpUtility.HtmlEncode(label), headerFooterCss);

            // Empty content still writes a cell holding a non-breaking space, so the row keeps
            // both columns.
            if (string.IsNullOrEmpty(content))
            {
                bodyText.AppendFormat("<td valign=\"top\" style=\"color:#666666;{0}\">&nbsp;</td>\r\n", headerFooterCss);
            }
            else
            {
                //Note that we need to format this so it doesn't lose all the whitespace formatting, especially crucial for plain-text fields.
                string encodedHtml = HttpUtility.HtmlEncode(content);
                // Encoding comes first so the inserted <br /> tags are not themselves encoded.
                // Only \r triggers a break, so \r\n becomes <br />\r\n.
                string breakCompatibleHtml = encodedHtml.Replace("\r", "<br />\r");
                bodyText.AppendFormat("<td valign=\"top\" style=\"color:#666666;{1}\">{0}</td>\r\n", breakCompatibleHtml, headerFooterCss);
            }

            bodyText.AppendLine("</tr>");
        }

        private static void WriteGeminiTableRowHeader(StringBuilder bodyText, string header)
        {
            bodyText.AppendLine("<tr valign=\"top\">");

            // Styling comes from the class name and h3, which rely on Gemini's stylesheet. No
            // inline style is set.
            bodyText.AppendFormat("<td class=\"background3\" colspan=\"2\"><h3>{0}</h3></td>\r\n",
                                  HttpUtility.HtmlEncode(header));
            bodyText.AppendLine("</tr>");
        }

        private static void WriteGeminiTableRow(StringBuilder bodyText, string label, string content)
        {
            bodyText.AppendLine("<tr class=\"bordered\">");

            // noWrap keeps the label on one line. The label is encoded just like the content.
            bodyText.AppendFormat("<td class=\"webFormPrompt\" noWrap=\"nowrap\">{0}</td>\r\n",
                                  HttpUtility.HtmlEncode(label));

            if (string.IsNullOrEmpty(content))
            {
                bodyText.AppendFormat("<td class=\"bordered\">&nbsp;</td>\r\n");
            }
            else
            {
                //Note that we need to format this so it doesn't lose all the whitespace formatting, especially crucial for plain-text fields.
                string encodedHtml = HttpUtility.HtmlEncode(content);
                // Same encode-then-break order as WriteTableRow.
                string breakCompatibleHtml = encodedHtml.Replace("\r", "<br />\r");
                bodyText.AppendFormat("<td class=\"bordered\">{0}</td>\r\n", breakCompatibleHtml);
            }

            bodyText.AppendLine("</tr>");
        }

        /// <summary>
        /// Creates the opening tag of a table styled like Gemini's HTML forms.
        /// </summary>
        private static string GenerateGeminiTable()
        {
            // Returns only the opening tag, so every caller must append the matching </table>.
            return @"<table class=""webForm"" align=""center"" cellpadding=""3px"" cellspacing=""0"" width=""60%"" style=""font-size: 12px;"">";
        }

        /// <summary>
        /// A 1-2 line summary of a log message
        /// </summary>
        private string GetLogMessageSummary()
        {
            var messageText = new StringBuilder();

            messageText.AppendLine("<tr>");
            messageText.AppendLine("<td noWrap=\"nowrap\" style=\"font-size: 12px;color:#666666;\">");
            messageText.AppendLine(Message.Timestamp.ToString("G")); //Full standard sortable DateTime pattern
            messageText.AppendLine("</td>");
            messageText.AppendLine("<td style=\"font-size: 12px;\">");

            //OK, write the message.
            if (Message.Severity == LogMessageSeverity.Verbose)
            {
                // Verbose messages show the caption alone. Other severities are prefixed, e.g.
                // Error: caption.
                messageText.AppendLine(HttpUtility.HtmlEncode(Message.Caption ?? string.Empty).Replace("\r", "<br />\r"));
            }
            else
            {
                messageText.AppendFormat("{0}: {1}", Message.Severity, HttpUtility.HtmlEncode(Message.Caption ?? string.Empty).Replace("\r", "<br />\r"));
            }
            messageText.AppendLine("</td>");

            messageText.AppendLine("</tr>");

            string className = Message.ClassName;
            // The Location row appears only when a class name is known.
            if (string.IsNullOrEmpty(className) == false)
            {
                messageText.AppendLine("<tr>");
                messageText.AppendLine("<td valign=\"top\" align=\"right\" style=\"color:#000066;\">Location:</td>\r\n");
                messageText.AppendLine("<td style=\"font-size: 12px;color:#666666;\">");
                messageText.AppendFormat("{0}.{1}\r\n", HttpUtility.HtmlEncode(className), HttpUtility.HtmlEncode(Message.MethodName));
                messageText.AppendLine("</td>");
                messageText.AppendLine("</tr>");
            }

            return messageText.ToString();
        }

        /// <summary>
        /// Generate a standard Garvatec HTML table of the information in the context of the log message.
        /// </summary>
        private string GetLogMessageDetails()
        {
            var messageText = new StringBuilder();

            // This table is self-contained and is closed at the end of this method.
            messageText.AppendLine("<table cellpadding=\"3px\" cellspacing=\"0\" width=\"auto\" style=\"font-size: 12px;\">");
            messageText.AppendLine("<tr>");
            messageText.AppendLine("<td noWrap=\"nowrap\" style=\"font-size: 12px;color:#666666;\">");
            messageText.AppendLine(Message.Timestamp.ToString("G")); //Full standard sortable DateTime pattern
            messageText.AppendLine("</td>");
            messageText.AppendLine("<td style=\"font-size: 12px;\">");

            //OK, write the message.
            if (Message.Severity == LogMessageSeverity.Verbose)
            {
                messageText.AppendLine(HttpUtility.HtmlEncode(Message.Caption ?? string.Empty).Replace("\r", "<br />\r"));
            }
            else
            {
                messageText.AppendFormat("{0}: {1}", Message.Severity, HttpUtility.HtmlEncode(Message.Caption ?? string.Empty).Replace("\r", "<br />\r"));
            }
            messageText.AppendLine("</td>");

            messageText.AppendLine("</tr>");

            // The description row leaves the first column blank so the text lines up under the
            // caption.
            if (string.IsNullOrEmpty(Message.Description) == false)
            {
                messageText.AppendLine("<tr>");
                messageText.AppendLine("<td>&nbsp;</td>");
                messageText.AppendLine("<td style=\"font-size: 12px;\">");

                //Note that we need to format this so it doesn't lose all the whitespace formatting, especially crucial for plain-text fields.
                string encodedHtml = HttpUtility.HtmlEncode(Message.Description);
                string breakCompatibleHtml = encodedHtml.Replace("\r", "<br />\r");
                messageText.AppendLine(breakCompatibleHtml);

                messageText.AppendLine("</td>");
                messageText.AppendLine("</tr>");
            }

            //Source details
            WriteTableRowSpacer(messageText);

            WriteTableRowHeader(messageText, "Location");

            WriteTableRow(messageText, "Category:", HttpUtility.HtmlEncode(Message.CategoryName));

            if (string.IsNullOrEmpty(Message.ClassName) == false)
            {
                WriteTableRow(messageText, "Class:", HttpUtility.HtmlEncode(Message.ClassName));
                WriteTableRow(messageText, "Method:", HttpUtility.HtmlEncode(Message.MethodName));
            }

            if (string.IsNullOrEmpty(Message.FileName) == false)
            {
                // File and line share one row, e.g. Foo.cs Line: 42.
                WriteTableRow(messageText, "File:", HttpUtility.HtmlEncode(string.Format("{0} Line: {1}", Message.FileName, Message.LineNumber)));
            }

            var exceptionInfo = Message.Exception;
            // The header is singular for a lone exception and plural when any inner exception
            // exists.
            if (exceptionInfo != null)
            {
                //Exception Choices
                if (exceptionInfo.InnerException == null)
                {
                    WriteTableRowHeader(messageText, "Exception");
                }
                else
                {
                    WriteTableRowHeader(messageText, "Exceptions"); //Multiple Exceptions.
                }

                // Labels get no prefix for a lone exception. Otherwise the first is Outer and
                // every later one is Inner, e.g. Outer, Inner, Inner for three.
                string exceptionString = (exceptionInfo.InnerException != null) ? "Outer " : string.Empty;

                while (exceptionInfo != null)
                {
                    WriteTableRow(messageText, string.Format("{0}Exception Type:", exceptionString), exceptionInfo.TypeName);
                    WriteTableRow(messageText, "Message:", exceptionInfo.Message);
                    WriteTableRow(messageText, "Source:", exceptionInfo.Source);
                    // The bottom border on the stack trace row separates consecutive exceptions.
                    WriteTableRow(messageText, "Stack Trace:", exceptionInfo.StackTrace, false, true);

                    // Walks the whole inner chain until it reaches null.
                    exceptionInfo = exceptionInfo.InnerException;
                    exceptionString = (string.IsNullOrEmpty(exceptionString) == false) ? "Inner " : string.Empty;
                }
            }

            if (string.IsNullOrEmpty(Message.Details) == false)
            {
                // Details get a bottom border like a stack trace and keep their line breaks
                // through WriteTableRow.
                WriteTableRow(messageText, "Xml Details:", Message.Details, false, true);
            }

            //Close the main table
            messageText.AppendLine("</table>");

            return messageText.ToString();
        }

        /// <summary>
        /// Generate a standard Garvatec HTML table of the information in the context of the session
        /// </summary>
        private string GetSessionSummary()
        {
            var messageText = new StringBuilder();

            // Both session helpers read the session from Message, so no separate session object is
            // needed.
            ISession session = Message.Session;

            GenerateSessionHtmlSummary(session, messageText);

            return messageText.ToString();
        }

        /// <summary>
        /// Generate a standard Garvatec HTML table of the information in the context of the session
        /// </summary>
        private string GetSessionDetails()
        {
            var messageText = new StringBuilder();

            ISession session = Message.Session;

            GenerateSessionHtmlDetails(session, messageText);

            return messageText.ToString();
        }

        #endregion
    }
}
