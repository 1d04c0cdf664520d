/*
 * Builds the email for one session-event notification: a single MailMessage with a plain-text body
 * and, when HTML is requested, an HTML alternate view. CalculateMessages is the entry point and
 * calls GenerateCaption, GenerateBody and GenerateHtmlBody in that order. Each of them reads the
 * request's SessionEvent and that event's LastLogEvent. The caption and both bodies branch on
 * request.NotificationEvent, where only SessionEventNew and SessionEventReview are accepted.
 * Helpers such as AppendDivider, AppendFooter, WriteTableRow and WriteFooterMessage are inherited
 * from NotificationMessage, and every timestamp is converted with the request's TimeZoneInfo.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using System.Web;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using NotificationEvent = Garvatec.Server.Data.NotificationEvent;

namespace Garvatec.Server.Notifications.Internal
{
    /// <summary>
    /// A summary of a single new/updated session event for notification purposes.
    /// </summary>
    /// <remarks>Does NOT span a single session.</remarks>
    internal class SessionEventNotificationMessage : NotificationMessage
    {
        #region Public Methods

        /// <summary>
        /// The caption is generated before either body, so a request with an unsupported
        /// NotificationEvent throws ArgumentOutOfRangeException here before any body text is built.
        /// </summary>
        protected override MailMessage[] CalculateMessages(NotificationRequest request, bool useHtml)
        {
            var message = new MailMessage();
            message.Subject = GenerateCaption(request);
            message.Body = GenerateBody(request);
            // The plain-text body is encoded as UTF-8, and the HTML view below is also created
            // with UTF-8, so non-ASCII captions, messages and stack traces come through in both
            // parts.
            message.BodyEncoding = Encoding.UTF8;

            // Body is always set, and the HTML is only added as an alternate view. A mail client
            // that cannot show HTML therefore still has the text version.
            if (useHtml)
            {
                message.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(GenerateHtmlBody(request),
                                                                                       Encoding.UTF8,
                                                                                       MediaTypeNames.Text.Html));
            }

            // Exactly one message is returned for each request, and it is never null.
            return new[] { message };
        }

        #endregion

        #region Private Methods

        #region Captions

        private string GenerateCaption(NotificationRequest request)
        {
            string action;
            string caption;

            // Both format strings take the same four arguments: {0} product application caption,
            // {1} action, {2} event caption, {3} severity caption. With "App", "Error" and "Disk
            // full", New gives "App New Error: Disk full" and Review gives "App New Error Event
            // For Review: Disk full".
            switch (request.NotificationEvent)
            {
                case NotificationEvent.SessionEventNew:
                    action = "New";
                    caption = "{0} {1} {3}: {2}";
                    break;
                case NotificationEvent.SessionEventReview:
                    action = "For Review";
                    caption = "{0} New {3} Event {1}: {2}";
                    break;
                default:
                    // Any other event value is rejected, including SessionData, which the
                    // analysis-based NotificationRequest constructor sets. Such requests carry no
                    // SessionEvent, so this class can only handle requests built from a
                    // SessionEvent.
                    throw new ArgumentOutOfRangeException("request", "The notification event isn't for an application event");
            }

            // The subject is not shortened here, so its length grows with the application and
            // event captions.
            string subject = string.Format(caption, request.SessionEvent.Application.ProductApplicationCaption, action,
                                           request.SessionEvent.Caption, request.SessionEvent.Severity.Caption);

            return subject;
        }

        #endregion

        #region Text Bodies

        private string GenerateBody(NotificationRequest request)
        {
            //3.0: We now support logging exceptions separately from the log message, so the log message combiner
            //		collapses all log messages with the same logical catpion regardless of exception types. However,
            //		we show all the details of the last exception found on the log message (they should all have the
            //		same details except for the actual exception data) and tell folks there were more relevant
            //		messages.

            var sb = new StringBuilder(1024);

            SessionEvent sessionEvent = request.SessionEvent;
            // The most recent log event supplies the description, category, source location,
            // exceptions and detail XML. Occurrence times and the session count come from the
            // SessionEvent itself.
            LogEvent lastLogEvent = sessionEvent.LastLogEvent;

            // Any value other than SessionEventNew gets the review wording. Other event values
            // never reach this point through CalculateMessages, because GenerateCaption has
            // already thrown for them.
            if (request.NotificationEvent == NotificationEvent.SessionEventNew)
            {
                sb.AppendFormat("New {0} {1} Event Recorded\r\n", request.SessionEvent.Application.ProductApplicationCaption, sessionEvent.Severity.Caption);
                sb.AppendLine("This is the first time this event has been found for this application.");
            }
            else
            {
                sb.AppendFormat("New {0} {1} Event Waiting For Review\r\n", request.SessionEvent.Application.ProductApplicationCaption, sessionEvent.Severity.Caption);
                sb.AppendLine("This event was added to the review list for the application.");
            }
            sb.AppendLine();
            sb.AppendLine("View This Event:");
            // AbsoluteUri writes the full address built from BaseUrl, so the link still works when
            // the text is read outside the site.
            sb.AppendLine(sessionEvent.Link(request.BaseUrl).AbsoluteUri);
            sb.AppendLine();

            sb.AppendFormat("{0}: {1}\r\n", sessionEvent.Severity.Caption, sessionEvent.Caption);
            if (!String.IsNullOrEmpty(lastLogEvent.Description))
            {
                sb.AppendLine(lastLogEvent.Description);
            }
            
            sb.AppendLine();
            sb.AppendLine("Details:");
            AppendDivider(sb);
            // The {0:g} pattern writes the short date and time of the current culture, after
            // FirstOccurredOn has been converted to the request's time zone.
            sb.AppendFormat("First Event:     {0:g}\r\nCategory:        {1}\r\n", sessionEvent.FirstOccurredOn.ToDateTimeOffset(request.TimeZoneInfo), lastLogEvent.Category);
            MethodSourceInfo sourceInfo = lastLogEvent.MethodSourceInfo;
            // When MethodSourceInfo is null, both the Class and the File lines are left out. Each
            // of them is also skipped on its own when its string is empty.
            if (sourceInfo != null)
            {
                if (!String.IsNullOrEmpty(sourceInfo.Class))
                {
                    sb.AppendFormat("Class:           {0} Method: {1}\r\n", sourceInfo.Class, sourceInfo.Method);
                }
                if (!String.IsNullOrEmpty(sourceInfo.FileName))
                {
                    sb.AppendFormat("File:            {0} Line: {1}\r\n", sourceInfo.FileName, sourceInfo.LineNumber);
                }
            }
            
            // Exceptions are written in collection order. When there is more than one, the first
            // is tagged "Outer " and every later one "Inner ", so three exceptions give Outer,
            // Inner, Inner. A single exception gets no tag.
            string outerTag = (lastLogEvent.Exceptions.Count > 1 ? "Outer " : string.Empty);
            foreach (ExceptionInfo exception in lastLogEvent.Exceptions)
            {
                AppendDivider(sb);
                sb.AppendFormat("{4}Exception Type: {0}\r\nMessage:         {1}\r\nSource:          {2}\r\nStack Trace:     \r\n{3}\r\n", exception.TypeName, exception.Message, exception.Source, exception.StackTrace, outerTag);
                outerTag = (!(String.IsNullOrEmpty(outerTag))) ? "Inner " : string.Empty;
                // Every exception block gets a divider before it and after it, so two dividers
                // stand between consecutive blocks.
                AppendDivider(sb);
            }

            // The detail XML is written into the plain-text body exactly as stored.
            if (!String.IsNullOrEmpty(lastLogEvent.DetailXml))
            {
                sb.AppendLine("\r\nMessage Details:");
                AppendDivider(sb);
                sb.AppendLine(lastLogEvent.DetailXml);
                AppendDivider(sb);
            }

            // The text reports SessionCount minus one. A count of 5 gives "There are 4 more
            // sessions", a count of 2 gives the singular sentence, and a count of 1 or less adds
            // nothing.
            if (sessionEvent.SessionCount > 2)
            {
                sb.AppendFormat("\r\nThere are {0} more sessions with the same event.\r\n",
                                (sessionEvent.SessionCount - 1));
            }
            else if (sessionEvent.SessionCount > 1)
            {
                sb.Append("\r\nThere is one more session with the same event.\r\n");
            }

            sb.AppendLine();
            sb.AppendLine();
            // Like the other notification messages, the text ends with the shared footer for this
            // request.
            AppendFooter(sb, request);

            return sb.ToString();
        }

        #endregion

        #region Html Body

        /// <summary>
        /// The layout is an outer 96%-wide table holding one cell, which in turn holds an inner
        /// table. Every row written by the helpers goes into the inner table, and the four tags
        /// that close both tables are appended at the end.
        /// </summary>
        private string GenerateHtmlBody(NotificationRequest request)
        {
            //3.0: We now support logging exceptions separately from the log message, so the log message combiner
            //		collapses all log messages with the same logical catpion regardless of exception types. However,
            //		we show all the details of the last exception found on the log message (they should all have the
            //		same details except for the actual exception data) and tell folks there were more relevant
            //		messages.

            var sb = new StringBuilder(8192);

            SessionEvent sessionEvent = request.SessionEvent;
            LogEvent lastLogEvent = sessionEvent.LastLogEvent;

            sb.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" width=\"96%\" style=\"font-family: 'Segoe UI', Tahoma, Verdana, sans-serif; font-size: 12px;\">");
            //summary data box
            sb.AppendLine("<tr>");
            sb.AppendLine("<td>");
            sb.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" style=\"font-family: 'Segoe UI', Tahoma, Verdana, sans-serif; font-size: 12px;\">");
            
            //event
            if (request.NotificationEvent == NotificationEvent.SessionEventNew)
            {
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan=\"2\" style=\"font-size: 16px;color:#df8604;\">");
                // Captions are HTML-encoded here because they are inserted straight into the
                // markup.
                sb.AppendFormat("New {0} {1} Event Recorded\r\n", HttpUtility.HtmlEncode(request.SessionEvent.Application.ProductApplicationCaption), HttpUtility.HtmlEncode(sessionEvent.Severity.Caption));
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan=\"2\" style=\"font-size: 12px;\">");
                sb.AppendLine("This is the first time this event has been found for this application.");
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
            }
            else
            {
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan=\"2\" style=\"font-size: 16px;color:#df8604;\">");
                sb.AppendFormat("New {0} {1} Event Waiting For Review\r\n", HttpUtility.HtmlEncode(request.SessionEvent.Application.ProductApplicationCaption), HttpUtility.HtmlEncode(sessionEvent.Severity.Caption));
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan=\"2\" style=\"font-size: 12px;\">");
                sb.AppendLine("This event was added to the review list for the application.");
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("<tr>");
            sb.AppendLine("<td colspan=\"2\" style=\"font-size: 16px;text-align:center;\">");
            // The link's Uri is formatted straight into the href attribute.
            sb.AppendFormat("<br /><a href=\"{0}\">View This Event</a>\r\n<br />\r\n", sessionEvent.Link(request.BaseUrl));
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");

            WriteTableRowSpacer(sb);
            WriteTableRowHeader(sb, "Event");
            // The caption and the description are joined with a bare carriage return. A
            // description that is null or whitespace only becomes empty, which leaves the caption
            // followed by "\r".
            string eventMessage = lastLogEvent.Caption  + "\r" +
                                  ((String.IsNullOrWhiteSpace(lastLogEvent.Description)) ? String.Empty : (string)lastLogEvent.Description);
            WriteMultilineContent(sb, eventMessage);
            WriteTableRowSpacer(sb);

            WriteTableRowHeader(sb, "Details");

            // This HTML Details block leaves out the First Event line of the text body. The first
            // and last occurrence rows further down take its place.
            WriteTableRow(sb, "Category:", HttpUtility.HtmlEncode(lastLogEvent.Category));

            // The class shown here comes from the log event's Class property, while the text body
            // takes it from MethodSourceInfo.Class.
            if (!string.IsNullOrEmpty(lastLogEvent.Class))
            {
                WriteTableRow(sb, "Class:", HttpUtility.HtmlEncode(lastLogEvent.Class));
            }

            MethodSourceInfo sourceInfo = lastLogEvent.MethodSourceInfo;
            if (sourceInfo != null)
            {
                if (!string.IsNullOrEmpty(sourceInfo.Method))
                {
                    WriteTableRow(sb, "Method:", HttpUtility.HtmlEncode(sourceInfo.Method));
                }
                if (!string.IsNullOrEmpty(sourceInfo.FileName))
                {
                    WriteTableRow(sb, "File:",
                                  HttpUtility.HtmlEncode(String.Format("{0} Line: {1}", sourceInfo.FileName,
                                                                       sourceInfo.LineNumber)));
                }
            }

            // Both occurrences use the culture's short "g" pattern in the request's time zone, the
            // same as the text body.
            WriteTableRow(sb, "First Occurrence:", sessionEvent.FirstOccurredOn.ToDateTimeOffset(request.TimeZoneInfo).ToString("g"));
            WriteTableRow(sb, "Last Occurrence:", sessionEvent.LastOccurredOn.ToDateTimeOffset(request.TimeZoneInfo).ToString("g"));
            // Version ids are compared, and when they are equal only FirstVersion is shown, under
            // a single "Version:" label.
            if (sessionEvent.FirstVersionId == sessionEvent.LastVersionId) //if the version is the same for all - show just one row
            {
                WriteTableRow(sb, "Version:", FormatVersionWithReleaseType(sessionEvent.FirstVersion), false, true, false);
            }
            else
            {
                WriteTableRow(sb, "First Version:", FormatVersionWithReleaseType(sessionEvent.FirstVersion));
                WriteTableRow(sb, "Last Version:", FormatVersionWithReleaseType(sessionEvent.LastVersion), false, true, false);
            }

            // The Outer/Inner tagging follows the same rule as in the text body: untagged when
            // there is one exception, otherwise Outer, then Inner for the rest.
            if (lastLogEvent.Exceptions.Count > 0)
            {
                string outerTag = (lastLogEvent.Exceptions.Count > 1 ? "Outer " : string.Empty);
                foreach (ExceptionInfo exception in lastLogEvent.Exceptions)
                {
                    WriteTableRow(sb, string.Format("{0}Exception Type:",  outerTag), HttpUtility.HtmlEncode(exception.TypeName));
                    WriteTableRow(sb, "Message:", HttpUtility.HtmlEncode(exception.Message));
                    WriteTableRow(sb, "Source:", HttpUtility.HtmlEncode(exception.Source));
                    WriteTableRow(sb, "Stack Trace:", exception.StackTrace, false, true, false);

                    outerTag = (!(String.IsNullOrEmpty(outerTag))) ? "Inner " : string.Empty;
                }
            }

            if (!string.IsNullOrEmpty(lastLogEvent.DetailXml))
            {
                WriteTableRow(sb, "Xml Details:", lastLogEvent.DetailXml, false, true, false);
            }

            // The count rule matches the text body: the row is added only when SessionCount is
            // above 1, and the number shown is SessionCount minus one.
            if (sessionEvent.SessionCount > 1)
            {
                WriteTableRowSpacer(sb);
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan=\"2\" align=\"left\" style=\"font-size: 12px;\">");
                if (sessionEvent.SessionCount > 2)
                {
                    sb.AppendFormat("There are {0} more sessions with the same event.\r\n", (sessionEvent.SessionCount - 1));
                }
                else
                {
                    sb.Append("There is one more session with the same event.\r\n");
                }
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
            }

            WriteTableRowSpacer(sb);
            WriteTableRowSpacer(sb);
            WriteFooterMessage(sb, request);

            // These tags close, in order, the inner table, the cell and row that hold it, and
            // finally the outer table.
            sb.AppendLine("</table>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");

            return sb.ToString();
        }

        #endregion

        #endregion
    }
}
