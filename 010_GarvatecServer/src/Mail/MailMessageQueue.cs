using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Mail
{
    /// <summary>
    /// A dedicated message queue for mail delivery.  Will use at most one thread at a time
    /// </summary>
    public class MailMessageQueue : IDisposable
    {
        #region Private Fields

        private static string LogCategory = "Loupe.Server.Mail";

        private readonly EmailConfiguration m_Configuration;
        private readonly object m_Lock = new object();
        private readonly object m_SmtpLock = new object();
        private readonly Queue<MailMessage> m_MessageQueue = new Queue<MailMessage>();

        private SmtpClient m_SmtpClient;
        private bool m_BackgroundClientActive;
        private volatile bool m_ShutDown;

        #endregion

        /// <summary>
        /// Create a new MailQueue with the specified SMTP config.
        /// </summary>
        public MailMessageQueue(EmailConfiguration configuration)
        {
            m_Configuration = configuration;
        }

        #region Public Methods


        /// <summary>
        /// Compose a mail message and add it to the queue.
        /// </summary>
        public void EnqueueMessage(string toAddress, string fromAddress, string subject, string plainTextBody, bool isBodyHtml)
        {
            var message = new MailMessage();
            message.From = new MailAddress(fromAddress);
            // This value is replaced a few lines below by isBodyHtml.
            message.IsBodyHtml = true;
            message.To.Add(toAddress);
            message.Subject = subject;
            message.Body = plainTextBody;
            message.IsBodyHtml = isBodyHtml;
            message.Priority = MailPriority.Normal;
            message.BodyEncoding = Encoding.UTF8;

            EnqueueMessage(message);
        }


        /// <summary>
        /// Add a mail message to the queue.
        /// </summary>
        public void EnqueueMessage(MailMessage message)
        {
            if (message == null) return;

            lock (m_Lock)
            {
                m_MessageQueue.Enqueue(message);
                // Called inside m_Lock so a new message cannot be missed between the worker's last
                // empty-queue check and its exit.
                EnsureBackgroundClientActive();
            }
        }

        /// <summary>
        /// Add a group of mail messages to the queue.
        /// </summary>
        public void EnqueueMessages(MailMessage[] messages)
        {
            if ((messages == null) || (messages.Length <= 0)) return;

            lock (m_Lock)
            {
                foreach (MailMessage message in messages)
                {
                    m_MessageQueue.Enqueue(message);
                }
                EnsureBackgroundClientActive();
            }
        }

        /// <summary>
        /// The number of messages in the queue.
        /// </summary>
        /// <remarks>Any message that has already been sent is removed from the queue.
        /// However, messages are removed from the queue before we've attempted to send them,
        /// so any value &gt; 0 may be processing that message currently.</remarks>
        public int Count
        {
            get
            {
                lock (m_Lock) { return m_MessageQueue.Count; }
            }
        }

        /// <summary>
        /// Request that the queue stop processing.
        /// </summary>
        /// <remarks>This stops the thread as soon as the current message finishes processing.
        /// Messages remaining in the queue are unaffected and processing can be resumed by 
        /// calling EnqueueMessage or EnqueueMessages even if Dispose has been called.</remarks>
        public void Stop()
        {
            m_ShutDown = true;
        }

        #endregion

        /// <summary>
        /// Starts at most one pool thread; the flag is cleared by the worker when it finds the
        /// queue empty or when it stops. Queuing messages resumes processing after a stop.
        /// </summary>
        private void EnsureBackgroundClientActive()
        {
            m_ShutDown = false;
            lock (m_SmtpLock)
            {
                if (m_BackgroundClientActive == false)
                {
                    m_BackgroundClientActive = true;
                    ThreadPool.QueueUserWorkItem(AsyncSendMessageQueue);
                }
            }
        }

        private void AsyncSendMessageQueue(object state)
        {
            try
            {
                SmtpClient smtp;
                // The SMTP client is built lazily, and built again after Dispose has cleared it.
                lock (m_SmtpLock) { if (m_SmtpClient == null) { m_SmtpClient = GetSmtpClient(); } smtp = m_SmtpClient; }

                MailMessage message;
                do
                {
                    message = null;

                    lock (m_Lock)
                    {
                        if (m_MessageQueue.Count > 0) 
                        {
                            message = m_MessageQueue.Dequeue();
                        }

                        // The flag is cleared under the same lock as the empty-queue check, so an
                        // enqueue that follows always starts a new worker.
                        m_BackgroundClientActive = (message != null);
                    }

                    if (message != null)
                    {
                        try
                        {
                            //if no from is specified on the message, use the one in the configuration.
                            if ((message.From == null) && (string.IsNullOrEmpty(m_Configuration.FromAddress) == false))
                                message.From = new MailAddress(m_Configuration.FromAddress);

                            // A failed send is logged and the loop moves on, so one bad message
                            // does not block the rest.
                            smtp.Send(message);
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to send mail message due to exception", ex.Message);
                        }

                        // Each message is disposed whether or not sending worked, releasing its
                        // attachments.
                        message.Dispose();  //cleans up any open attachments.
                    }
                } while ((message != null) && (m_ShutDown == false));

                // A worker leaving because of a stop still holds the flag; release it so a later enqueue starts a worker.
                if (message != null)
                {
                    lock (m_Lock)
                    {
                        m_BackgroundClientActive = false;
                        if ((m_ShutDown == false) && (m_MessageQueue.Count > 0)) EnsureBackgroundClientActive();
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "General failure sending message queue", "While processing the mail message queue an exception was thrown.  One or more messages may not be sent correctly.\r\nException: {0}", ex.Message);
            }
        }

        private SmtpClient GetSmtpClient()
        {
            SmtpClient client;

            // With no server, SmtpClient falls back to its application configuration; a port of 0
            // keeps the default port.
            if (string.IsNullOrEmpty(m_Configuration.Server))
            {
                client = new SmtpClient();
            }
            else if (m_Configuration.Port == 0)
            {
                client = new SmtpClient(m_Configuration.Server);
            }
            else
            {
                client = new SmtpClient(m_Configuration.Server, m_Configuration.Port);
            }

            // With no password, the process's default network credentials are used and the User
            // setting is ignored.
            if (string.IsNullOrEmpty(m_Configuration.Password))
            {
                client.Credentials = CredentialCache.DefaultNetworkCredentials;
            }
            else
            {
                client.Credentials = new NetworkCredential(m_Configuration.User, m_Configuration.Password);
            }

            client.EnableSsl = m_Configuration.UseSsl;
            // 10 * 60 * 1000 = 600000 ms, ten minutes.
            client.Timeout = 10 * 60 * 1000;  //upping the default of 30 seconds to 10 minutes given slow connections.

            return client;
        }


        #region IDisposable Members

        /// <summary>
        /// Call this to release the SMTP client on this queue.
        /// </summary>
        /// <remarks>If you attempt to add any messages to the queue after calling Dispose, a new client
        /// will be created.
        /// This method handles all messages currently in the queue, meaning any attachments they held are disposed
        /// so improper use of this queue could result in attempts to use disposed objects.</remarks>
        public void Dispose()
        {
            m_ShutDown = true;

            try
            {
                MailMessage[] queued;
                // The queue is copied under the lock, and the messages are disposed outside it, so
                // enqueuers are not held up.
                lock (m_Lock) { queued = m_MessageQueue.ToArray(); }

                foreach (MailMessage message in queued)
                {
                    message.Dispose();
                }
            }
            catch
            {
                //Squash ANY exceptions on Dispose (this is normal).
            }
            finally
            {
                // Clearing the client makes the next worker build a new one.
                lock (m_SmtpLock) { m_SmtpClient = null; }

                GC.SuppressFinalize(this);	//prevent the object's finalizer from being called,
                //since we've been explicitly requested to dispose
                //of the object
            }
        }

        #endregion
    }
}
