using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Web;

using Garvatec.Analyst.Data;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using ProcessorArchitecture = System.Reflection.ProcessorArchitecture;

namespace Garvatec.Server.Notifications.Internal
{
    /// <summary>
    /// A base class for encapsulating the methods for generating the fully formed e-mail message for sending for a notification.
    /// </summary>
    /// <seealso cref="NotificationRequest"/>
    internal abstract class NotificationMessage
    {
        /// <summary>
        /// Calculate an array of messages that should be send for this event.  The recipients
        /// are not expected to be filled in.  All messages should be the appropriate format
        /// as specified by the indicator.
        /// </summary>
        /// <param name="request">The request being processed.</param>
        /// <param name="useHtml">Indicates if HTML should be returned.  When false, plain text is returned.</param>
        /// <returns>A set of unique e-mail messages to be send for recipients in the specified user format.</returns>
        protected abstract MailMessage[] CalculateMessages(NotificationRequest request, bool useHtml);

        /// <summary>
        /// Generate the messages that should be send for a particular notification event.
        /// </summary>
        public MailMessage[] GenerateMessages(NotificationRequest request)
        {
            // This may end up empty when there are no addresses, since neither format is then
            // generated.
            List<MailMessage> messages = new List<MailMessage>();

            //this allows us to keep it simple - we just calculate a pair of messages.  We don't have to bother 
            //with targeting different messages to different user preferences.
            bool anyPlainText = false;
            bool anyRichText = false;

            // Scanning all recipients first means each format is built at most once, however many
            // recipients share it.
            foreach (UserProfile profile in request.Addresses.Values)
            {
                if (profile.UseHtmlEmail)
                {
                    anyRichText = true;
                }
                else
                {
                    anyPlainText = true;
                }
            }

            if (anyPlainText)
            {
                MailMessage[] plainMessages = CalculateMessages(request, false);
                // A subclass may return null or an empty array to send nothing in this format;
                // that case is skipped quietly.
                if ((plainMessages != null) && (plainMessages.Length > 0)) //OK, we got one or more...
                {
                    //and now mark up the appropriate destinations:
                    foreach (MailMessage plainMessage in plainMessages)
                    {
                        // Each message receives only the recipients whose preference matches its
                        // format, so nobody gets both versions.
                        SetDestinationAddresses(request, plainMessage, false);
                    }

                    //OK, they check out, so they can be added to our return list.
                    messages.AddRange(plainMessages);
                }
            }

            if (anyRichText)
            {
                MailMessage[] htmlMesssages = CalculateMessages(request, true);
                if ((htmlMesssages != null) && (htmlMesssages.Length > 0)) //OK, we got one or more...
                {
                    //and now mark up the appropriate destinations:
                    foreach (MailMessage htmlMessage in htmlMesssages)
                    {
                        SetDestinationAddresses(request, htmlMessage, true);
                    }

                    //OK, they check out, so they can be added to our return list.
                    messages.AddRange(htmlMesssages);
                }
            }

            return messages.ToArray();
        }

        /// <summary>
        /// Place the right set of destinations in as To addresses for the indicated message.  No addresses are placed in Cc or Bcc.
        /// </summary>
        /// <param name="request">The request being processed.</param>
        /// <param name="message">The message to set the destinations for.  That message will be updated.</param>
        /// <param name="useHtml">True if this message is in HTML, false if it is in plain text.</param>
        protected virtual void SetDestinationAddresses(NotificationRequest request, MailMessage message, bool useHtml)
        {
            foreach (UserProfile profile in request.Addresses.Values)
            {
                // A recipient whose preference does not match this message's format is skipped,
                // because that recipient gets the message in the other format.
                if (profile.UseHtmlEmail != useHtml)
                {
                    continue;
                }

                // The MailAddress constructor throws FormatException on a malformed address, which
                // stops the whole message from being generated.
                message.To.Add(new MailAddress(profile.EmailAddress, profile.UserCaption));
            }
        }

        #region Helper methods for the specific notification event pieces

        /// <summary>
        /// Generate summary text for a session
        /// </summary>
        /// <param name="session">The session being described.</param>
        /// <param name="content">A stringbuilder to add the section to.</param>
        protected virtual void GenerateSessionSummary(ISession session, StringBuilder content)
        {
            content.AppendFormat("Application:   {0} {1} v{2}\r\n", session.Summary.Product, session.Summary.Application, session.Summary.ApplicationVersion);
            content.AppendFormat("Status:        {0}\r\n", session.Summary.Status);
            if (!string.IsNullOrWhiteSpace(session.Summary.Environment))
            {
                content.AppendFormat("Environment:   {0}\r\n", session.Summary.Environment);
            }
            if (!string.IsNullOrWhiteSpace(session.Summary.PromotionLevel))
            {
                content.AppendFormat("Promotion Lvl: {0}\r\n", session.Summary.PromotionLevel);
            }

            // The computer name is fully qualified only when a DNS domain is present. Example:
            // host "pc1" and domain "corp.local" give "pc1.corp.local".
            if (string.IsNullOrEmpty(session.Summary.DnsDomainName))
            {
                content.AppendFormat("Computer:      {0}\r\n", session.Summary.HostName);
            }
            else
            {
                content.AppendFormat("Computer:      {0}.{1}\r\n", session.Summary.HostName, session.Summary.DnsDomainName);
            }

            content.AppendFormat("Username:      {0}\r\n", session.Summary.FullyQualifiedUserName);
            content.AppendFormat("Start time:    {0} {1}\r\n", session.Summary.StartDateTime.ToString("g"), session.Summary.TimeZoneCaption);
            content.AppendFormat("Culture info:  OS: {0}  Current: {1}   UI: {2}\r\n", session.Summary.OSCultureName, session.Summary.CurrentCultureName, session.Summary.CurrentUICultureName);
        }

        /// <summary>
        /// Generate formatted text details for a session
        /// </summary>
        /// <param name="session">The session being described.</param>
        /// <param name="content">A stringbuilder to add the section to.</param>
        protected virtual void GenerateSessionDetails(ISession session, StringBuilder content)
        {
            GenerateSessionSummary(session, content);

            content.AppendFormat("OS:            {0}\r\n", session.Summary.OSFullNameWithServicePack);
            // These architecture values are stored as numbers and cast to ProcessorArchitecture,
            // so they print as enum names; an undefined value prints as its number.
            content.AppendFormat("Architecture:  OS: {0}     Process: {1}\r\n", (ProcessorArchitecture)session.Summary.OSArchitecture, (ProcessorArchitecture)session.Summary.RuntimeArchitecture);
            content.AppendFormat("Framework:     .NET: v{0}   Garvatec Agent v{1}\r\n", session.Summary.RuntimeVersion, session.Summary.AgentVersion);
            content.AppendFormat("Hardware:      {0} cores with {1} MB memory\r\n", session.Summary.ProcessorCores, session.Summary.MemoryMB);
            content.AppendFormat("Screen:        {0} x {1} x {2}bits\r\n", session.Summary.ScreenWidth, session.Summary.ScreenHeight, session.Summary.ColorDepth);
            // Critical, error and warning counts appear only when they are non-zero, while the
            // message count is always shown.
            if (session.Summary.CriticalCount > 0)
            {
                content.AppendFormat("Critical:      {0:n0}\r\n", session.Summary.CriticalCount);
            }
            if (session.Summary.ErrorCount > 0)
            {
                content.AppendFormat("Errors:        {0:n0}\r\n", session.Summary.ErrorCount);
            }
            if (session.Summary.WarningCount > 0)
            {
                content.AppendFormat("Warnings:      {0:n0}\r\n", session.Summary.WarningCount);
            }
            content.AppendFormat("Messages:      {0:n0}\r\n", session.Summary.MessageCount);
        }

        /// <summary>
        /// Generate summary HTML for a session
        /// </summary>
        /// <param name="session">The session being described.</param>
        /// <param name="content">A stringbuilder to add the section to.</param>
        protected virtual void GenerateSessionHtmlSummary(ISession session, StringBuilder content)
        {
            WriteTableRow(content, "Application:", String.Format("{0} {1} v{2}", session.Summary.Product, session.Summary.Application, session.Summary.ApplicationVersion));
            WriteTableRow(content, "Status:", session.Summary.Status.ToString());
            if (!string.IsNullOrWhiteSpace(session.Summary.Environment))
            {
                WriteTableRow(content, "Environment:", session.Summary.Environment);
            }
            if (!string.IsNullOrWhiteSpace(session.Summary.PromotionLevel))
            {
                WriteTableRow(content, "Promotion Level:", session.Summary.PromotionLevel);
            }

            if (string.IsNullOrEmpty(session.Summary.DnsDomainName))
            {
                WriteTableRow(content, "Computer:", session.Summary.HostName);
            }
            else
            {
                WriteTableRow(content, "Computer:", string.Format("{0}.{1}", session.Summary.HostName, session.Summary.DnsDomainName));
            }

            WriteTableRow(content, "Username:", session.Summary.FullyQualifiedUserName);
            WriteTableRow(content, "Start time:", String.Format("{0} {1}", session.Summary.StartDateTime.ToString("g"), session.Summary.TimeZoneCaption));
            WriteTableRow(content, "Culture info:", String.Format("OS: {0}  Current: {1}  UI: {2}", session.Summary.OSCultureName, session.Summary.CurrentCultureName, session.Summary.CurrentUICultureName));
        }

        /// <summary>
        /// Generate formatted HTML details for a session
        /// </summary>
        /// <param name="session">The session being described.</param>
        /// <param name="content">A stringbuilder to add the section to.</param>
        protected virtual void GenerateSessionHtmlDetails(ISession session, StringBuilder content)
        {
            GenerateSessionHtmlSummary(session, content);

            WriteTableRow(content, "OS:", session.Summary.OSFullNameWithServicePack);
            WriteTableRow(content, "Architecture:", string.Format("OS: {0}  Process: {1}", (ProcessorArchitecture)session.Summary.OSArchitecture, (ProcessorArchitecture)session.Summary.RuntimeArchitecture));
            WriteTableRow(content, "Framework:", string.Format(".NET: v{0}  Garvatec Agent v{1}", session.Summary.RuntimeVersion, session.Summary.AgentVersion));
            WriteTableRow(content, "Hardware:", String.Format("{0} cores with {1} MB memory", session.Summary.ProcessorCores, session.Summary.MemoryMB));
            WriteTableRow(content, "Screen:", string.Format("{0} x {1} x {2}bits", session.Summary.ScreenWidth, session.Summary.ScreenHeight, session.Summary.ColorDepth));
            if (session.Summary.CriticalCount > 0)
            {
                WriteTableRow(content, "Critical:", session.Summary.CriticalCount.ToString("n0"));
            }
            if (session.Summary.ErrorCount > 0)
            {
                WriteTableRow(content, "Errors:", session.Summary.ErrorCount.ToString("n0"));
            }
            if (session.Summary.WarningCount > 0)
            {
                WriteTableRow(content, "Warnings:", session.Summary.WarningCount.ToString("n0"));
            }
            // The last row has a bottom border that closes off the details block.
            WriteTableRow(content, "Messages:", session.Summary.MessageCount.ToString("n0"), false, true, false);
        }

        #endregion

        #region Helper methods for the base formatting elements

        protected static string FormatVersionWithReleaseType(ApplicationVersion version)
        {
            return string.Format("{0} ({1})", version.DisplayVersion, version.ReleaseType.Caption);
        }

        protected static void AppendDivider(StringBuilder builder)
        {
            // The divider is a fixed-width rule for plain-text bodies, sized to suit monospace
            // readers.
            builder.AppendFormat("------------------------------------------------------------------------------\r\n");
        }

        protected static void WriteTableRowSpacer(StringBuilder bodyText)
        {
            // The height attribute's value includes a trailing semicolon.
            bodyText.AppendLine("<tr><td colspan=\"2\" height=\"12px;\">&nbsp;</td></tr>");
        }

        protected static void WriteTableRowHeader(StringBuilder bodyText, string header)
        {
            bodyText.AppendLine("<tr>");
            bodyText.AppendFormat("<td colspan=\"2\" height=\"26px\" style=\"font-size:14px;font-weight:bold;border-bottom-width:1px;border-bottom-color:#999999;border-bottom-style:solid;vertical-align:bottom;padding: 0px;\">{0}</td>\r\n",
                                  HttpUtility.HtmlEncode(header));
            bodyText.AppendLine("</tr>");
        }

        protected static void WriteTableRow(StringBuilder bodyText, string label, string content)
        {
            WriteTableRow(bodyText, label, content, false, false, false);
        }

        protected static void WriteTableRow(StringBuilder bodyText, string label, string content, bool addHeader, bool addFooter, bool emphasis)
        {
            // Emphasised rows use black text and others grey; the optional borders are appended to
            // the same style so they apply to both cells.
            string style = (emphasis)?("color:#000000;"):("color:#666666;");
            if (addHeader)
            {
                style += "border-top-width:1px;border-top-style:solid;border-top-color:#999999;";
            }
            if (addFooter)
            {
                style += "border-bottom-width:1px;border-bottom-style:solid;border-bottom-color:#999999;";
            }

            bodyText.AppendLine("<tr>");
            bodyText.AppendFormat("<td width=\"100px\" valign=\"top\" align=\"right\" style=\"color:#000066;{1}\">{0}</td>\r\n",
                                  HttpUtility.HtmlEncode(label),
                                  style);

            // An empty or null value still writes a cell containing a non-breaking space, so the
            // row keeps its height and borders.
            if (string.IsNullOrEmpty(content))
            {
                bodyText.AppendFormat("<td valign=\"top\" style=\"color:#666666;{0}\">&nbsp;</td>\r\n", style);
            }
            else
            {
                // Encoding comes first, so the <br /> tags added next are not escaped. Only CR is
                // expanded; text with bare LF line endings keeps no visible breaks, unlike
                // WriteMultilineContent.
                string encoded = HttpUtility.HtmlEncode(content);
                string adjusted = encoded.Replace("\r", "<br />\r"); //adjust line breaks

                bodyText.AppendFormat("<td valign=\"top\" style=\"color:#666666;{1}\">{0}</td>\r\n",
                    adjusted,
                    style);
            }
            bodyText.AppendLine("</tr>");
        }

        protected static void WriteMultilineContent(StringBuilder bodyText, string content)
        {
            bodyText.AppendLine("<tr>");
            bodyText.AppendLine("<td colspan=\"2\" style=\"font-size: 12px;\">");

            string encoded = HttpUtility.HtmlEncode(content);
            // Normalizing before the CR replacement makes LF-only and CR-only text break the same
            // way. Example: "a\nb" becomes "a\r\nb" and then "a<br />\r\nb".
            string normalized = NormalizeLineBreaks(encoded); //clean up line breaks as appropriate.
            string adjusted = normalized.Replace("\r", "<br />\r"); //adjust line breaks

            bodyText.AppendLine(adjusted);

            bodyText.AppendLine("</td>");
            bodyText.AppendLine("</tr>");
        }

        protected static void AppendFooter(StringBuilder builder, NotificationRequest request)
        {
            // The timestamp is shown in the recipient's time zone, using DateTimeOffset's default
            // format.
            builder.AppendFormat("This is an automated message generated at {0} by Loupe.\r\nYou can use Loupe Server to change when you get notified and where to send these messages.\r\n{1}",
                                 TimeZoneInfo.ConvertTime(DateTimeOffset.Now, request.TimeZoneInfo),
                                 request.BaseUrl);
        }

        protected static void WriteFooterMessage(StringBuilder bodyText, NotificationRequest request)
        {
            bodyText.AppendLine("<tr>");
            bodyText.AppendFormat("<td colspan=\"2\" align=\"center\" style=\"font-style: italic; color: #999999\">This is an automated message generated at {0} by Loupe.<br />You can use <a href=\"{1}\">Loupe Server</a> to change when you get notified and where to send these messages.</td>\r\n",
                                  TimeZoneInfo.ConvertTime(DateTimeOffset.Now, request.TimeZoneInfo),
                                  request.BaseUrl);
            bodyText.AppendLine("</tr>");
        }

        /// <summary>
        /// Takes a string that contains CRs, LFs, or CRLFs and normailizes them all to CRLF.
        /// </summary>
        /// <param name="input">The string to encode</param>
        /// <returns>An encoded instance with all line breaks represented as CRLF.  Instances that were not line breaks are not changed.</returns>
        protected static string NormalizeLineBreaks(string input)
        {
            //our answer is probably bigger than our input.
            StringBuilder builder = new StringBuilder((int)(input.Length*1.1)); 

            bool lfIgnore = false;

            foreach (char c in input)
            {
                // lfIgnore is set only right after a CR, so a CRLF pair yields a single CRLF and
                // not two.
                if (lfIgnore)
                {
                    lfIgnore = false;
                    if (c == '\n')
                    {
                        continue; //if the previous character was a \r and this one is a \n, skip this one, we already handled it.
                    }
                }

                switch (c)
                {
                    // A bare LF is widened to CRLF. Example: "x\ny" becomes "x\r\ny".
                    case '\n': //this was just a well-placed \n, we replace this with a CRLF to make messages with just LFs OK.
                        builder.Append("\r\n"); 
                        break;
                    case '\r':
                        builder.Append("\r\n"); //we replace it with a CRLF
                        // A CR at the end of the input still produces a full CRLF, because the
                        // flag only ever suppresses a following LF.
                        lfIgnore = true; //UNLESS the next character is a LF!
                        break;
                    default:
                        builder.Append(c);
                        break;
                }
            }

            return builder.ToString();
        }

        #endregion
    }
}
