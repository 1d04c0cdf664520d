// Stand-in for the embedded POP3 client library's received message; the client hands on to MailKit
// and MimeKit for parsing.
using System.IO;
using System.Net.Mail;
using MimeKit;

namespace Net.Mail
{
    /// <summary>
    /// A received message as a <see cref="MailMessage"/>, with the number it had in the mailbox.
    /// </summary>
    public class MailMessageEx : MailMessage
    {
        /// <summary>The message number in the mailbox it was read from.</summary>
        public int MessageId { get; private set; }

        /// <summary>
        /// Builds the message from a parsed MIME message: addresses, subject, text body and every
        /// attachment (its content copied into memory).
        /// </summary>
        internal static MailMessageEx FromMime(int messageId, MimeMessage mime)
        {
            MailMessageEx message = new MailMessageEx { MessageId = messageId };

            foreach (MailboxAddress address in mime.From.Mailboxes)
            {
                message.From = new MailAddress(address.Address, address.Name);
                break;
            }

            foreach (MailboxAddress address in mime.To.Mailboxes)
                message.To.Add(new MailAddress(address.Address, address.Name));

            message.Subject = mime.Subject;
            message.Body = mime.TextBody ?? mime.HtmlBody;
            message.IsBodyHtml = (mime.TextBody == null) && (mime.HtmlBody != null);

            foreach (MimeEntity entity in mime.Attachments)
            {
                MimePart part = entity as MimePart;
                if (part == null)
                    continue;

                MemoryStream content = new MemoryStream();
                part.Content.DecodeTo(content);
                content.Position = 0;
                message.Attachments.Add(new Attachment(content, part.FileName ?? "attachment", part.ContentType.MimeType));
            }

            return message;
        }
    }
}
