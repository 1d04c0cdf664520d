using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using System.Web;
using Garvatec.Analyst.Data;

namespace Garvatec.Server.Notifications.Internal
{
    /// <summary>
    /// Generates messages for new session notifications.
    /// </summary>
    internal class SessionNotificationMessage : NotificationMessage
    {
        /// <summary>
        /// Caps how many issues each body lists in full; both the text and HTML bodies stop at this
        /// count so the two versions stay the same length.
        /// </summary>
        private const int MaxIssuesInMessage = 10;

        /// <summary>
        /// Always returns exactly one message; the plain text goes in Body and HTML, when
        /// requested, rides along as an alternate view of the same message.
        /// </summary>
        protected override MailMessage[] CalculateMessages(NotificationRequest request, bool useHtml)
        {
            var newMessage = new MailMessage();

            newMessage.Subject = GenerateCaption(request);

            newMessage.Body = GenerateBody(request);
            newMessage.BodyEncoding = Encoding.UTF8;

            if (useHtml)
            {
                // The HTML view is added on top of the plain body rather than replacing it, so
                // clients that cannot show HTML still get the text version.
                newMessage.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(GenerateHtmlBody(request), Encoding.UTF8, "text/html"));
            }

            // Only crashed sessions are flagged high priority; every other status keeps the
            // default priority.
            if (request.Analysis.Session.Status == SessionStatus.Crashed)
            {
                newMessage.Priority = MailPriority.High;
            }

            return new[] { newMessage };
        }

        /// <summary>
        /// Formats a one-line summary for this notification message.
        /// </summary>
        /// <param name="request"></param>
        private string GenerateCaption(NotificationRequest request)
        {
            // The caption reads like "New Crashed Shop Checkout session with Errors Available",
            // built up piece by piece in this order.
            var result = request.Analysis.IsNewSession ? "New " : "Updated ";

            var summary = request.Analysis.Session.Summary;

            // Crash status is read from the summary here, while priority in CalculateMessages
            // reads it from the session itself.
            if (summary.Status == SessionStatus.Crashed)
            {
                result += "Crashed ";
            }

            result += string.Format("{0} {1} session", summary.Product, summary.Application);

            // Severities not listed add nothing, so a session whose top severity is below Warning
            // gets a caption with no severity clause.
            switch (request.Analysis.Session.TopSeverity)
            {
                case LogMessageSeverity.Critical:
                    result += " with Critical Errors";
                    break;
                case LogMessageSeverity.Error:
                    result += " with Errors";
                    break;
                case LogMessageSeverity.Warning:
                    result += " with Warnings";
                    break;
                //do not explicitly include other statuses
            }
            result += " Available";

            return result;
        }

        /// <summary>
        /// Formats the text version of the email message message.
        /// </summary>
        /// <param name="request"></param>
        private string GenerateBody(NotificationRequest request)
        {
            var result = new StringBuilder(1024);

            result.AppendLine("Session Summary:");
            AppendDivider(result);

            GenerateSessionDetails(request.Analysis.Session, result);

            result.AppendLine();
            result.AppendLine();

            //Now the class issue list
            var classLogEvents = request.Analysis.LogEvents;

            // With no log events the whole issue section, heading and divider included, is left
            // out rather than shown empty.
            if ((classLogEvents.Count > 0))
            {
                result.AppendLine(request.Analysis.IsNewSession ? "New Issues by Class:" : "Issues by Class:");
                AppendDivider(result);
                //we push into an array so we can sort using the custom comparer. We don't do this in the query, since it would be in-memory anyway and
                //we don't want to hoist the sorting code into a different file every time the UI changes.
                ILogEvent[] classLogEventsSorted = new ILogEvent[classLogEvents.Count];
                classLogEvents.CopyTo(classLogEventsSorted, 0);

                // Sorting a copy leaves the request's own collection in its original order.
                Array.Sort(classLogEventsSorted, new ClassLogMessageComparer());

                int issueCount = 0;

                foreach (ILogEvent classLogMessage in classLogEventsSorted)
                {
                    // Format slots are out of order on purpose: slot 2 is the caption on the first
                    // line and slot 1 the class name on the indented second line.
                    result.AppendFormat("{0}:  {2}\r\n        Class: {1}\r\n", classLogMessage.Severity, classLogMessage.ClassName, classLogMessage.Caption);
                    // A single occurrence is implied, so the count line only appears when there
                    // are two or more.
                    if (classLogMessage.Occurrences > 1)
                    {
                        result.AppendFormat("        ({0} {1}occurrences)\r\n", classLogMessage.Occurrences, request.Analysis.IsNewSession ? "new " : string.Empty);
                    }
                    result.AppendLine();

                    issueCount++;
                    if (issueCount == MaxIssuesInMessage) //limit how many we output to match our goal of keeping text and HTML versions the same 
                    {
                        break;
                    }
                }

                // With 13 events, MaxIssuesInMessage (10) are listed and this reports 3 more.
                if (classLogEventsSorted.Length > MaxIssuesInMessage) //and summarize any we missed.
                {
                    int remaining = classLogEventsSorted.Length - MaxIssuesInMessage;
                    // Exactly one leftover issue gets singular wording; the check is never reached
                    // with zero because the outer test needs more than MaxIssuesInMessage.
                    if (remaining > 1) //message grammar
                    {
                        result.AppendFormat("There are {0} more issues in the session log.\r\n", remaining);
                    }
                    else
                    {
                        result.Append("There is one more issue in the session log.\r\n");
                    }
                }
                result.AppendLine();
                result.AppendLine();
            }

            AppendFooter(result, request);

            return result.ToString();
        }

        /// <summary>
        /// Same as the standard message, but formatted in HTML.  The format should always be the same.
        /// </summary>
        /// <param name="request"></param>
        private string GenerateHtmlBody(NotificationRequest request)
        {
            // The larger starting capacity reflects the extra markup around each value.
            var result = new StringBuilder(8 * 1024); //HTML format notifications tend to be longer

            //start with the frame around the whole thing
            result.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" width=\"96%\" style=\"font-family: 'Segoe UI', Tahoma, Verdana, sans-serif; font-size: 12px;\">");

            result.AppendLine("<tr>");
            result.AppendLine("<td>");

            //now the main layout table
            result.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" style=\"font-family: 'Segoe UI', Tahoma, Verdana, sans-serif; font-size: 12px;\">");

            // The caption is HTML-encoded because product and application names come from session
            // data and may hold markup characters.
            result.AppendLine("<td colspan=\"2\" style=\"font-size: 16px;color:#df8604;\">");
            result.AppendLine(HttpUtility.HtmlEncode(GenerateCaption(request)));
            result.AppendLine("</td>");

            WriteTableRowSpacer(result);
            WriteTableRowHeader(result, "Session Summary");

            GenerateSessionHtmlDetails(request.Analysis.Session, result);

            WriteTableRowSpacer(result);

            //Now the class issue list
            var classLogEvents = request.Analysis.LogEvents;

            if (classLogEvents.Count > 0)
            {
                WriteTableRowHeader(result, request.Analysis.IsNewSession ? "New Issues by Class" : "Issues by Class");
                //we push into an array so we can sort using the custom comparer. We don't do this in the query, since it would be in-memory anyway and
                //we don't want to hoist the sorting code into a different file every time the UI changes.
                ILogEvent[] classLogEventsSorted = new ILogEvent[classLogEvents.Count];
                classLogEvents.CopyTo(classLogEventsSorted, 0);

                Array.Sort(classLogEventsSorted, new ClassLogMessageComparer());

                int issueCount = 0;

                foreach (ILogEvent classLogMessage in classLogEventsSorted)
                {
                    // Severity text gets a trailing colon so it lines up with the other label
                    // cells such as "Class:".
                    WriteTableRow(result, classLogMessage.Severity + ":", classLogMessage.Caption, false, false, true);
                    WriteTableRow(result, "Class:", classLogMessage.ClassName);
                    if (classLogMessage.Occurrences > 1)
                    {
                        WriteTableRow(result, string.Format("{0}Occurrences:", request.Analysis.IsNewSession ? "New " : string.Empty),
                                                                                   classLogMessage.Occurrences.ToString("n0"));
                    }
                    // Only the HTML version lists the first occurrence time, formatted with the
                    // server's current culture.
                    WriteTableRow(result, "First Ocurrence:", classLogMessage.FirstOccurrence.Timestamp.ToString(),
                                                                           false, true, false);

                    issueCount++;
                    if (issueCount == MaxIssuesInMessage) //limit how many we output to match our goal of keeping text and HTML versions the same 
                    {
                        break;
                    }
                }

                // Unlike the text body, this test uses MaxIssuesInMessage, so with 12 events it
                // reports 2 more.
                if (classLogEventsSorted.Length > MaxIssuesInMessage) //and summarize any we missed.
                {
                    WriteTableRowSpacer(result);

                    result.AppendLine("<tr>");
                    result.AppendLine("<td colspan=\"2\" align=\"left\" style=\"font-size: 12px;\">");

                    int remaining = classLogEventsSorted.Length - MaxIssuesInMessage;
                    if (remaining > 1) //message grammar
                    {
                        result.AppendFormat("There are {0} more issues in the session log.\r\n", remaining);
                    }
                    else
                    {
                        result.Append("There is one more issue in the session log.\r\n");
                    }

                    result.AppendLine("</td>");
                    result.AppendLine("</tr>");
                }
            }

            WriteTableRowSpacer(result);
            WriteTableRowSpacer(result);

            WriteFooterMessage(result, request);

            result.AppendLine("</table>");

            result.AppendLine("</td>");
            result.AppendLine("</tr>");

            result.AppendLine("</table>");

            return result.ToString();

        }

        /// <summary>
        /// Orders issues by severity, then most occurrences first, then class name, then caption,
        /// so equal-severity issues come out in a stable, repeatable order.
        /// </summary>
        private class ClassLogMessageComparer : IComparer<ILogEvent>
        {
            public int Compare(ILogEvent x, ILogEvent y)
            {
                // Ascending enum order decides which severity comes first, so the enum's numeric
                // values set the listing order.
                int result = x.Severity.CompareTo(y.Severity);
                if (result == 0)
                {
                    result = y.Occurrences.CompareTo(x.Occurrences); //descending order - most occurrences first
                }
                if (result == 0)
                {
                    // ClassName and Caption are compared with instance CompareTo, so a null in x
                    // throws; a null in y just sorts first.
                    result = x.ClassName.CompareTo(y.ClassName);
                }
                if (result == 0)
                {
                    result = x.Caption.CompareTo(y.Caption);
                }

                return result;
            }
        }
    }
}
