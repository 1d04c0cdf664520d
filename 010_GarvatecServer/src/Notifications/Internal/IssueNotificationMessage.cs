/*
 * Builds the e-mail for an issue being opened, closed or updated. The base GenerateMessages calls
 * CalculateMessages once for each text format some recipient wants, and afterwards fills in the
 * recipients. Each call returns one message: GenerateCaption supplies the subject, GenerateBody
 * the plain body, and GenerateHtmlBody an HTML view when one is requested. Both bodies read the
 * same NotificationRequest and build the same sections in the same order: header, event line,
 * link, recent notes, latest occurrence (opens only), issue summary and footer. They use the base
 * class's divider, table-row and footer helpers, and no state is kept between calls.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web;

using Garvatec.Server.Data;

namespace Garvatec.Server.Notifications.Internal
{
    /// <summary>
    /// Encapsulates the methods for generating the fully formed e-mail message for sending for a particular notification event relating to an Issue.
    /// </summary>
    /// <seealso cref="NotificationRequest">NotificationRequest</seealso>
    internal class IssueNotificationMessage : NotificationMessage
    {
        /// <summary>
        /// Calculate an array of messages that should be send for this event.  The recipients
        /// are not expected to be filled in.  All messages should be the appropriate format
        /// as specified by the indicator.
        /// </summary>
        /// <param name="request">The request being processed.</param>
        /// <param name="useHtml">Indicates if HTML should be returned.  When false, plain text is returned.</param>
        protected override MailMessage[] CalculateMessages(NotificationRequest request, bool useHtml)
        {
            MailMessage message = new MailMessage();
            // The caption is built first, so a request whose event is not an issue event throws
            // here before any body is built.
            message.Subject = GenerateCaption(request);
            message.Body = GenerateBody(request);
            // The plain text body is always set, even for HTML, so clients that cannot show the
            // HTML alternate view still have readable content.
            message.BodyEncoding = Encoding.UTF8;

            if (useHtml)
            {
                // The HTML is added as a text/html alternate view rather than as the body, so the
                // message carries both forms of the same content.
                message.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(GenerateHtmlBody(request), Encoding.UTF8, "text/html"));
            }

            // Only one message is produced per format; the recipients are left empty for the base
            // class to add.
            return new[] { message };
        }

        private string GenerateCaption(NotificationRequest request)
        {
            string eventText;
            // Only the three issue events are valid; every other event falls to the default branch
            // and throws.
            switch (request.NotificationEvent)
            {
                case Data.NotificationEvent.IssueClose:
                    eventText = "Closed";
                    break;
                case NotificationEvent.IssueOpen:
                    eventText = "Opened";
                    break;
                case NotificationEvent.IssueUpdate:
                    eventText = "Updated";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("request", "The notification event isn't for an issue");
            }

            // For example, product caption "Shop Web", issue name "I-42", a close event and
            // caption "Crash on save" give "Shop Web Issue I-42 Closed: Crash on save".
            return string.Format("{0} Issue {1} {2}: {3}", request.Issue.Application.ProductApplicationCaption, request.Issue.Name, eventText, request.Issue.Caption);
        }

        private string GenerateBody(NotificationRequest request)
        {
            // The plain text body uses explicit \r\n line endings in its formatted lines, matching
            // the CRLF that AppendLine writes on Windows.
            StringBuilder builder = new StringBuilder(1024);

            builder.AppendFormat("{0} Issue {1} ({2})\r\n", request.Issue.Application.ProductApplicationCaption, request.Issue.Name, request.Issue.Status.Caption);
            
            if (request.NotificationEvent == NotificationEvent.IssueOpen)
            {
                builder.AppendLine("This issue has been opened or reopened.");
            }
            else if (request.NotificationEvent == NotificationEvent.IssueClose) 
            {
                builder.AppendLine("This issue has been closed.");
            } 
            else if (request.NotificationEvent == NotificationEvent.IssueUpdate)
            {
                builder.AppendLine("This issue has been updated.");
            }
            builder.AppendLine();

            builder.AppendLine(request.Issue.Caption);
            // The description line is skipped when it is null or only whitespace, so the caption
            // stands alone in that case.
            if (!string.IsNullOrWhiteSpace(request.Issue.Description))
            {
                builder.AppendLine(request.Issue.Description);
            }
            builder.AppendLine();

            builder.AppendLine("View This Issue:");
            // AbsoluteUri gives the full link built from the request's base URL, printed on its
            // own line.
            builder.AppendLine(request.Issue.Link(request.BaseUrl).AbsoluteUri);
            builder.AppendLine();

            // Date drops the time of day, so at 14:00 a note from 08:00 yesterday (date =
            // yesterday 00:00) is older than the cutoff of yesterday 14:00 and is left out, while
            // any note from today is kept. At most five notes are listed, newest day first.
            Data.Entity.IssueNote[] notes = request.Issue.Notes.Where(n => (n.AddedOn.Date > DateTime.Now.AddDays(-1))).OrderByDescending(n => n.AddedOn.Date).Take(5).ToArray();
            if (notes.Any())
            {
                builder.AppendLine("Recent Notes");
                AppendDivider(builder);
                foreach (Data.Entity.IssueNote note in notes)
                {
                    // Each note time is converted to the request's time zone and printed in the
                    // short "g" date and time pattern, followed by the author and the note text.
                    builder.AppendFormat("{0:g} by {1}:\r\n{2}\r\n", note.AddedOn.ToDateTimeOffset(request.TimeZoneInfo), note.AddedBy.UserCaption, note.Note);
                }
                builder.AppendLine();
            }

            if (request.NotificationEvent == NotificationEvent.IssueOpen)
            {
                // Picks the event with the latest LastOccurredOn as the example of the issue's
                // occurrences.
                Data.Entity.SessionEvent example = request.Issue.Events.OrderByDescending(e => e.LastOccurredOn).FirstOrDefault();

                builder.AppendLine(string.Format("Last Occurred at {0:g}", example.LastOccurredOn.ToDateTimeOffset(request.TimeZoneInfo)));
                AppendDivider(builder);

                builder.AppendFormat("Computer:      {0}\r\n", example.LastClientHost.DisplayCaption);
                builder.AppendFormat("User:          {0}\r\n", example.LastUserName);
                builder.AppendFormat("Category:      {0}\r\n", example.LastLogEvent.Category);
                builder.AppendFormat("Class:         {0}\r\n", example.LastLogEvent.Class);
                string content = example.LastLogEvent.Caption + "\r\n" + example.LastLogEvent.Description ?? string.Empty;
                builder.AppendLine(content);
                builder.AppendLine();
            }

            builder.AppendLine("Issue Summary:");
            AppendDivider(builder);

            builder.AppendFormat("Status:        {0}\r\n", request.Issue.Status.Caption);
            if (request.Issue.FixedIn != null)
            {
                // Shown only when a fixed-in version is set, as "caption (release type)".
                builder.AppendFormat("Fixed In:      {0}\r\n", string.Format("{0} ({1})", request.Issue.FixedIn.Caption, request.Issue.FixedIn.ReleaseType.Caption));
            }
            // An issue with no assignee shows "(Nobody)" rather than a blank.
            builder.AppendFormat("Assigned To:   {0}\r\n", request.Issue.AssignedTo == null ? "(Nobody)" : request.Issue.AssignedTo.UserCaption);
            builder.AppendFormat("Last Updated:  {0:g} by {1}\r\n", request.Issue.UpdatedOn.ToDateTimeOffset(request.TimeZoneInfo), request.Issue.UpdatedBy.UserCaption);
            builder.AppendFormat("Opened:        {0:g} by {1}\r\n", request.Issue.AddedOn.ToDateTimeOffset(request.TimeZoneInfo), request.Issue.AddedBy.UserCaption);

            builder.AppendLine();
            builder.AppendLine();

            // The footer adds the current time in the request's time zone and the server base URL.
            AppendFooter(builder, request);

            return builder.ToString();
        }

        private string GenerateHtmlBody(NotificationRequest request)
        {
            StringBuilder bodyText = new StringBuilder(8192);

            // The outer table sets the width and font. The nested table opened below holds the
            // two-column rows that the base class's WriteTableRow helpers write, and the closing
            // tags at the end must match these opens.
            bodyText.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" width=\"96%\" style=\"font-family: 'Segoe UI', Tahoma, Verdana, sans-serif; font-size: 12px;\">");

            bodyText.AppendLine("<tr>");
            bodyText.AppendLine("<td>");
            bodyText.AppendLine("<table cellpadding=\"4px\" cellspacing=\"0\" style=\"font-family: 'Segoe UI', Tahoma, Verdana, sans-serif; font-size: 12px;\">");

            // The header row spans both columns of the nested table.
            bodyText.AppendLine("<tr><td colspan=\"2\" style=\"font-size: 16px;color:#df8604;\">");
            bodyText.AppendLine(HttpUtility.HtmlEncode(request.Issue.Application.ProductApplicationCaption) + " Issue " + request.Issue.Name + string.Format(" ({0})", request.Issue.Status.Caption));
            bodyText.AppendLine("</td></tr>");

            if (request.NotificationEvent == NotificationEvent.IssueOpen)
            {
                bodyText.AppendLine("<tr>");
                bodyText.AppendLine("<td colspan=\"2\" style=\"font-size: 12px;\">");
                bodyText.AppendLine("This issue has been opened or reopened.");
                bodyText.AppendLine("</td>");
                bodyText.AppendLine("</tr>");
            }
            else if (request.NotificationEvent == NotificationEvent.IssueClose)
            {
                bodyText.AppendLine("<tr>");
                bodyText.AppendLine("<td colspan=\"2\" style=\"font-size: 12px;\">");
                // Only the HTML version of the close message adds the sentence about automatic
                // reopening; the plain text body does not include it.
                bodyText.AppendLine("This issue has been closed.  If it reoccurs in a later version it will be automatically reopened.");
                bodyText.AppendLine("</td>");
                bodyText.AppendLine("</tr>");
            }
            else if (request.NotificationEvent == NotificationEvent.IssueUpdate)
            {
                bodyText.AppendLine("<tr>");
                bodyText.AppendLine("<td colspan=\"2\" style=\"font-size: 12px;\">");
                bodyText.AppendLine("This issue has been updated.");
                bodyText.AppendLine("</td>");
                bodyText.AppendLine("</tr>");
            }

            bodyText.AppendLine("<tr>");
            bodyText.AppendLine("<td colspan=\"2\" style=\"font-size: 16px;text-align:center;\">");
            bodyText.AppendFormat("<br /><a href=\"{0}\">View This Issue</a>\r\n<br />\r\n",
                                  request.Issue.Link(request.BaseUrl));
            bodyText.AppendLine("</td>");
            bodyText.AppendLine("</tr>");

            string description = (request.Issue.Caption ?? string.Empty) + "\r\n" + (request.Issue.Description ?? string.Empty);
            if (!string.IsNullOrEmpty(description))
            {
                WriteTableRowHeader(bodyText, "Description");
                // The caption and description are HTML-encoded and their line breaks normalized,
                // with <br /> placed before each CR. For example, "Crash\nsave" becomes "Crash<br
                // />\r\nsave".
                WriteMultilineContent(bodyText, description);
            }

            // The same note selection as in the plain body: notes from today only, at most five.
            Data.Entity.IssueNote[] notes = request.Issue.Notes.Where(n => (n.AddedOn.Date > DateTime.Now.AddDays(-1))).OrderByDescending(n => n.AddedOn.Date).Take(5).ToArray();
            if (notes.Any())
            {
                WriteTableRowSpacer(bodyText);
                WriteTableRowHeader(bodyText, "Recent Notes");
                foreach (Data.Entity.IssueNote note in notes)
                {
                    string noteText = note.Note;
                    if (noteText.Length > 2048)
                    {
                        // A 3000-character note becomes its first 2048 characters plus "...", 2051
                        // in all.
                        noteText = noteText.Substring(0, 2048) + "...";
                    }

                    // System notes are written without an author. Other notes name their author,
                    // and their emphasis flag switches the row text from grey to black.
                    if (note.Category.Value == IssueNoteCategory.System)
                    {
                        WriteTableRow(bodyText, string.Format("{0:g}:", note.AddedOn.ToDateTimeOffset(request.TimeZoneInfo)), noteText);
                    }
                    else
                    {
                        WriteTableRow(bodyText, string.Format("{0:g} by {1}:", note.AddedOn.ToDateTimeOffset(request.TimeZoneInfo), note.AddedBy.UserCaption), noteText, false, false, true);
                    }
                }
            }

            if (request.NotificationEvent == NotificationEvent.IssueOpen)
            {
                Data.Entity.SessionEvent example = request.Issue.Events.OrderByDescending(e => e.LastOccurredOn).FirstOrDefault();

                WriteTableRowSpacer(bodyText);
                WriteTableRowHeader(bodyText, string.Format("Last Occurred at {0:g}", example.LastOccurredOn.ToDateTimeOffset(request.TimeZoneInfo)));
                WriteTableRow(bodyText, "Computer:", example.LastClientHost.DisplayCaption);
                WriteTableRow(bodyText, "User:", example.LastUserName);
                // The "n0" format adds group separators and no decimals, so 12345 prints as
                // "12,345" under an en-US culture. This row appears only in the HTML body.
                WriteTableRow(bodyText, "Occurrences:", example.LastLogEvent.OccurrenceCount.ToString("n0"));
                WriteTableRow(bodyText, "Category:", example.LastLogEvent.Category);
                WriteTableRow(bodyText, "Class:", example.LastLogEvent.Class);
                string content = example.LastLogEvent.Caption + "\r\n" + example.LastLogEvent.Description ?? string.Empty;
                // addFooter draws a bottom border under the description, closing the occurrence
                // section.
                WriteTableRow(bodyText, "Description:", content, false, true, false);
            }

            WriteTableRowSpacer(bodyText);
            WriteTableRowHeader(bodyText, "Issue Summary");
            WriteTableRow(bodyText, "Status:", request.Issue.Status.Caption);
            if (request.Issue.FixedIn != null)
            {
                WriteTableRow(bodyText, "Fixed In:", string.Format("{0} ({1})", request.Issue.FixedIn.Caption, request.Issue.FixedIn.ReleaseType.Caption));
            }
            // The assignee row is emphasized in black.
            WriteTableRow(bodyText, "Assigned To:", (request.Issue.AssignedTo == null) ? "(Nobody)" : request.Issue.AssignedTo.UserCaption, false, false, true);
            WriteTableRow(bodyText, "Updated:", string.Format("{0:g} by {1}", request.Issue.UpdatedOn.ToDateTimeOffset(request.TimeZoneInfo), request.Issue.UpdatedBy.UserCaption));
            // The bottom border under the added row closes the summary section.
            WriteTableRow(bodyText, "Added:", string.Format("{0:g} by {1}", request.Issue.AddedOn.ToDateTimeOffset(request.TimeZoneInfo), request.Issue.AddedBy.UserCaption), false, true, false);
            
            // Two spacer rows put extra space between the summary and the footer.
            WriteTableRowSpacer(bodyText);
            WriteTableRowSpacer(bodyText);
            
            WriteFooterMessage(bodyText, request);

            // Closes the nested table and the outer table's cell and row opened at the top,
            // followed by the outer table itself.
            bodyText.AppendLine("</table>");
            bodyText.AppendLine("</td>");
            bodyText.AppendLine("</tr>");

            bodyText.AppendLine("</table>");

            return bodyText.ToString();
        }
    }
}
