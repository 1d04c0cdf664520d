using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using System.Web;

using Garvatec.Analyst.Data;

namespace Garvatec.Server.Notifications.Internal
{
    /// <summary>
    /// A summary of a log messages for notification purposes
    /// </summary>
    /// <remarks>Does NOT span a single session.</remarks>
    internal class LogMessageNotificationMessage : NotificationMessage
    {

        #region Constants and Fields

        /// <summary>
        /// Subject lines longer than this are cut to 158 characters plus "..", so a truncated
        /// subject is exactly 160 characters long.
        /// </summary>
        private const int MaxCaptionLength = 160;

        #endregion

        #region NotificationMessage Overrides

        /// <summary>
        /// One message is produced per qualifying log event in the analysis. An analysis with no
        /// qualifying events yields an empty array, never null.
        /// </summary>
        protected override MailMessage[] CalculateMessages(NotificationRequest request, bool useHtml)
        {
            var messages = new List<MailMessage>();

            foreach (ILogEvent logEvent in request.Analysis.LogEvents)
            {
                //NOTE: We absolutely can potentially have multiple outbound messages for a given request - one for each LogEvent in the analysis!
                if (logEvent.Severity <= request.Severity) //and only if it's the right severity or higher!
                {
                    MailMessage message = GenerateMessage(request, logEvent, useHtml);
                    if (message != null) //if we couldn't actually generate a message then don't add it to the list.
                    {
                        messages.Add(message);
                    }
                }
            }

            //NOTE: It is not our responsibility to dispose of the MailMessages once we return them, the notification engine will take care of that for us

            return messages.ToArray();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The plain-text body is always set. The HTML body is attached only as an alternate view,
        /// so text-only clients still get the full content.
        /// </summary>
        private MailMessage GenerateMessage(NotificationRequest request, ILogEvent logEvent, bool useHtml)
        {
            var message = new MailMessage();
            message.Subject = GenerateCaption(request, logEvent);
            message.Body = GenerateBody(request, logEvent);
            message.BodyEncoding = Encoding.UTF8;

            if (useHtml)
            {
                message.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(GenerateHtmlBody(request, logEvent), Encoding.UTF8, MediaTypeNames.Text.Html));
            }

            // Both conditions must hold to raise the priority: the session crashed and this event
            // is Error or more severe. A crash alone, or an error in a session that ended
            // normally, keeps the default priority.
            if ((request.Analysis.Session.Status == SessionStatus.Crashed) && (logEvent.Severity <= LogMessageSeverity.Error)) //if this is bad enough that it killed the monitored application
            {
                message.Priority = MailPriority.High; //highlight this message.
            }

            return message;
        }

        #region Captions

        private string GenerateCaption(NotificationRequest request, ILogEvent logEvent)
        {
            string summaryText;

            switch (logEvent.Severity)
            {
                case LogMessageSeverity.Error:
                case LogMessageSeverity.Critical:
                    summaryText = "Error";
                    break;
                case LogMessageSeverity.Warning:
                    summaryText = "Warning";
                    break;
                default:
                    summaryText = "Message";
                    break;
            }

            // Example: application "Billing", an Error event with caption "Timeout" gives "Billing
            // Error: Timeout". Critical also maps to "Error", and anything else that is not
            // Warning maps to "Message".
            string subject = String.Format("{0} {1}: {2}", request.Analysis.Session.Summary.Application, summaryText, logEvent.Caption);
            if(subject.Length > MaxCaptionLength)
            {
                // The subject is cut to 158 characters before the two dots are added. TrimEnd with
                // an empty array strips trailing whitespace, so the result can come out shorter
                // than 160 when the cut lands on spaces.
                subject = subject.Substring(0, MaxCaptionLength - 2).TrimEnd(new char[0]) + "..";
            }

            return subject;
        }

        #endregion

        #region Text Bodies

        private string GenerateBody(NotificationRequest request, ILogEvent logEvent)
        {
            //3.0: We now support logging exceptions separately from the log message, so the log message combiner
            //		collapses all log messages with the same logical catpion regardless of exception types. However,
            //		we show all the details of the first exception found on the log message (they should all have the
            //		same details except for the actual exception data) and tell folks there were more relevant
            //		messages.

            var sb = new StringBuilder(1024);

            // Only the first occurrence is shown in full. The other occurrences are reported only
            // as a count further down.
            var firstMessage = logEvent.FirstOccurrence;

            sb.AppendFormat("{0}: {1}\r\n", firstMessage.Severity, firstMessage.Caption);

            if (!String.IsNullOrEmpty(firstMessage.Description))
            {
                sb.AppendLine(firstMessage.Description);
            }

            sb.AppendLine();
            sb.AppendLine("Details:");
            AppendDivider(sb);

            sb.AppendFormat("First Event:     {0}\r\nCategory:        {1}\r\n", firstMessage.Timestamp, firstMessage.CategoryName);

            if (!String.IsNullOrEmpty(firstMessage.ClassName))
            {
                sb.AppendFormat("Class:           {0} Method: {1}\r\n", firstMessage.ClassName, firstMessage.MethodName);
            }

            if (!String.IsNullOrEmpty(firstMessage.FileName))
            {
                sb.AppendFormat("File:            {0} Line: {1}\r\n", firstMessage.FileName, firstMessage.LineNumber);
            }

            IExceptionInfo exception = firstMessage.Exception;
            if (exception != null)
            {
                // The "Outer " tag is used only when the exception has an inner exception. A lone
                // exception is printed with no tag.
                string outerTag = (exception.InnerException != null ? "Outer " : string.Empty);
                while (exception != null)
                {
                    AppendDivider(sb);
                    sb.AppendFormat("{4}Exception Type: {0}\r\nMessage:         {1}\r\nSource:          {2}\r\nStack Trace:     \r\n{3}\r\n", exception.TypeName, exception.Message, exception.Source, exception.StackTrace, outerTag);
                    exception = exception.InnerException;
                    // After the first pass the tag becomes "Inner " for every deeper level, or
                    // stays empty if it started empty.
                    outerTag = (!(String.IsNullOrEmpty(outerTag))) ? "Inner " : string.Empty;
                }
                AppendDivider(sb);
            }

            if (!String.IsNullOrEmpty(firstMessage.Details))
            {
                sb.AppendLine("\r\nMessage Details:");
                AppendDivider(sb);
                sb.AppendLine(firstMessage.Details);
                AppendDivider(sb);
            }

            // Occurrences counts the shown message as well, so the number reported is Occurrences
            // - 1. For example, 5 occurrences reads "4 more", and exactly 2 uses the singular
            // sentence.
            if (logEvent.Occurrences > 2)
            {
                sb.AppendFormat("\r\nThere are {0} more messages similar to this available from the session log.\r\n",
                                (logEvent.Occurrences - 1));
            }
            else if (logEvent.Occurrences > 1)
            {
                sb.Append("\r\nThere is one more message similar to this available from the session log.\r\n");
            }

            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine("Session Summary:");
            AppendDivider(sb);
            GenerateSessionDetails(request.Analysis.Session, sb);
            sb.AppendLine();
            sb.AppendLine();

            AppendFooter(sb, request);
            return sb.ToString();
        }

        #endregion

        #region Html Body

        /// <summary>
        /// Values taken from the event are HTML-encoded before they go into the markup. Stack
        /// traces and details are passed raw with extra flags to WriteTableRow.
        /// </summary>
        private string GenerateHtmlBody(NotificationRequest request, ILogEvent logEvent)
        {
            //3.0: We now support logging exceptions separately from the log message, so the log message combiner
            //		collapses all log messages with the same logical catpion regardless of exception types. However,
            //		we show all the details of the first exception found on the log message (they should all have the
            //		same details except for the actual exception data) and tell folks there were more relevant
            //		messages.

            var sb = new StringBuilder(8192);

            var firstMessage = logEvent.FirstOccurrence;

            sb.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" width=\"96%\" style=\"font-family: 'Segoe UI', Tahoma, Verdana, sans-serif; font-size: 12px;\">");

            //summary data box
            sb.AppendLine("<tr>");
            sb.AppendLine("<td>");
            sb.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" style=\"font-family: 'Segoe UI', Tahoma, Verdana, sans-serif; font-size: 12px;\">");

            //event
            sb.AppendLine("<tr>");
            sb.AppendLine("<td colspan=\"2\" style=\"font-size: 16px;color:#df8604;\">");
            // Severity is an enum name and is written unencoded. The caption comes from the log
            // data and is encoded.
            sb.AppendFormat("{0}: {1}\r\n", firstMessage.Severity, HttpUtility.HtmlEncode(firstMessage.Caption));
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            if (!String.IsNullOrEmpty(firstMessage.Description))
            {
                WriteMultilineContent(sb, firstMessage.Description);
            }

            WriteTableRowSpacer(sb);
            WriteTableRowHeader(sb, "Details");

            WriteTableRow(sb, "First Event:", firstMessage.Timestamp.ToString());
            WriteTableRow(sb, "Category:", HttpUtility.HtmlEncode(firstMessage.CategoryName));

            if (!String.IsNullOrEmpty(firstMessage.ClassName))
            {
                WriteTableRow(sb, "Class:", HttpUtility.HtmlEncode(firstMessage.ClassName));
                WriteTableRow(sb, "Method:", HttpUtility.HtmlEncode(firstMessage.MethodName));
            }
            if (!String.IsNullOrEmpty(firstMessage.FileName))
            {
                WriteTableRow(sb, "File:",
                              HttpUtility.HtmlEncode(String.Format("{0} Line: {1}", firstMessage.FileName,
                                                                   firstMessage.LineNumber)));
            }

            IExceptionInfo exception = firstMessage.Exception;
            if (exception != null)
            {
                string outerTag = (exception.InnerException != null ? "Outer " : string.Empty);
                while (exception != null)
                {
                    WriteTableRow(sb, string.Format("{0}Exception Type:", outerTag), HttpUtility.HtmlEncode(exception.TypeName));
                    WriteTableRow(sb, "Message:", HttpUtility.HtmlEncode(exception.Message));
                    WriteTableRow(sb, "Source:", HttpUtility.HtmlEncode(exception.Source));
                    // The stack trace goes in raw. The flag arguments control how WriteTableRow
                    // renders it, so it must not be pre-encoded here as well.
                    WriteTableRow(sb, "Stack Trace:", exception.StackTrace, false, true, false);

                    exception = exception.InnerException;
                    outerTag = (!(String.IsNullOrEmpty(outerTag))) ? "Inner " : string.Empty;
                }
            }

            if (!String.IsNullOrEmpty(firstMessage.Details))
            {
                WriteTableRow(sb, "Xml Details:", firstMessage.Details, false, true, false);
            }

            if (logEvent.Occurrences > 1)
            {
                WriteTableRowSpacer(sb);
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan=\"2\" align=\"left\" style=\"font-size: 12px;\">");
                if (logEvent.Occurrences > 2)
                {
                    sb.AppendFormat("There are {0} more messages similar to this in the session log.\r\n",
                                   (logEvent.Occurrences - 1));
                }
                else
                {
                    sb.Append("There is one more message similar to this in the session log.\r\n");
                }
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
            }

            WriteTableRowSpacer(sb);

            WriteTableRowHeader(sb, "Session Summary");
            GenerateSessionHtmlDetails(request.Analysis.Session, sb);

            WriteTableRowSpacer(sb);
            WriteTableRowSpacer(sb);

            WriteFooterMessage(sb, request);

            // These four closing tags match the nested table, cell, row and outer table opened at
            // the top, in reverse order. Any early return would leave the markup unbalanced.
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
