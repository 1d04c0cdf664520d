/*
 * Polls one configured POP3 mailbox, downloads each waiting message, and queues every attachment
 * that is a valid package for import through the engine's package queue, tagged with the tenant's
 * id when a tenant was given. CheckAndProcess drives a pass: it authenticates, lists the messages,
 * hands each retrieved message to ProcessMessage, and deletes it from the server only after that
 * call returns. ProcessMessage spills each attachment to a temporary file so that
 * Package.IsPackage can test it by path. Progress and failures are recorded on the Mailbox through
 * SetTracking and SetTrackingError as well as in the log. Refresh lets the owner learn when the
 * mailbox has been deleted and the client should be closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.IO;
using System.Net.Security;

using Ionic.Zip;
using Net.Mail;
using Garvatec.Monitor;
using Garvatec.Data;
using Garvatec.Analyst.Data;

using Garvatec.Server.Data;

namespace Garvatec.Server.Mail
{
    /// <summary>
    /// Utility class to POP3 a server and process packages sent by clients
    /// </summary>
    public class RepositoryMailClient : IDisposable
    {
        #region Private Members

        /// <summary>
        /// Supplies the PackageQueue into which package attachments are handed.
        /// </summary>
        private readonly RepositoryMailEngine m_Engine;
        /// <summary>
        /// May be null, since the two-argument constructor passes null; when it is null, packages
        /// are enqueued without a tenant id.
        /// </summary>
        private readonly Management.Tenant m_Customer;
        /// <summary>
        /// Source of the connection settings and the target of every tracking status written during
        /// a pass.
        /// </summary>
        private readonly Mailbox m_Mailbox;

        #endregion

        #region Public Constructor

        public RepositoryMailClient(RepositoryMailEngine engine, Mailbox mailbox)
            : this(engine, null, mailbox)
        {}

        /// <summary>
        /// Engine and mailbox are required, while customer is optional and only selects which
        /// Enqueue overload ProcessMessage uses.
        /// </summary>
        public RepositoryMailClient(RepositoryMailEngine engine, Management.Tenant customer, Mailbox mailbox)
        {
            if (engine == null)
                throw new ArgumentNullException("engine");

            if (mailbox == null)
                throw new ArgumentNullException("mailbox");

            m_Engine = engine;
            m_Mailbox = mailbox;
            m_Customer = customer;
        }

        #endregion

        #region Public Properties and Methods

        /// <summary>
        /// Identifies this client by its mailbox's id.
        /// </summary>
        public Guid Id
        {
            get { return m_Mailbox.Id; }
        }

        /// <summary>
        /// Refresh the mailbox definition and establish whether it has been deleted
        /// </summary>
        /// <returns>true if the mailbox still exists, if false it has been deleted and should be closed</returns>
        public bool Refresh()
        {
            //update all the mailbox info
            m_Mailbox.Refresh();
            
            return !m_Mailbox.IsDeleted;
        }

        /// <summary>
        /// Process any eligible messages found in the mailbox
        /// </summary>
        public void CheckAndProcess()
        {
            // Stays false if Authenticate throws, which skips all message work but still lets the
            // quit attempt below run.
            bool authenticated = false;

            // A port of 0 means no port was configured, and the POP3 default is used: 995 over SSL, else 110.
            using (Pop3Client client = new Pop3Client(m_Mailbox.Server, m_Mailbox.Port == 0 ? (m_Mailbox.UseSsl ? 995 : 110) : m_Mailbox.Port, m_Mailbox.UseSsl, m_Mailbox.UserName, m_Mailbox.Password))
            {
                try
                {
                    client.Authenticate();

                    authenticated = true;
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Mail", "Unable to successfully check mailbox", "We were unable to succesfully authenticate to the mail server.  Mailbox details:\r\n{0}", m_Mailbox);
                    
                    m_Mailbox.SetTrackingError("Unable to authenticate to the mail server");
                }

                if (authenticated)
                {
                    // STAT gives the message count, so an empty mailbox is handled without issuing
                    // LIST.
                    Stat stat = client.Stat();

                    if (stat.MessageCount == 0)
                    {
                        //no messages to process
                        m_Mailbox.SetTracking("Connected to server");
                    }
                    else
                    {
                        //crap, messages to process!
                        List<Pop3ListItem> messages = client.List();

                        // Each message is handled in its own try block, so a failure is logged and
                        // the loop moves on to the next message.
                        foreach (Pop3ListItem message in messages)
                        {
                            try
                            {
                                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail.Client", "Getting Message from Mailbox", "Retrieving Message with index {0} ({1} bytes).  Mailbox details:\r\n{2}", 
                                    message.MessageId, message.Octets, m_Mailbox);

                                MailMessageEx receivedMessage = client.RetrMailMessageEx(message);

                                ProcessMessage(receivedMessage);

                                // Deletion runs only after retrieval and ProcessMessage both
                                // return; if either throws, the message stays on the server and is
                                // picked up again on a later pass. Attachment errors are caught
                                // inside ProcessMessage, so they do not stop this deletion.
                                client.Dele(message);
                            }
                            catch(Exception ex)
                            {
                                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Mail.Client", "Exception while retrieving a log message", "While attempting to retrieve a log message from the server an exception was thrown.  We'll assume that it's a transient error and will keep trying it on another pass.  Mailbox details:\r\n{0}\r\nException: {1}", 
                                    m_Mailbox, ex.Message);

                                m_Mailbox.SetTrackingError("Error retrieving log message:\r\n" + ex.Message);
                            }
                        }

                        // The count is the number of messages LIST returned, e.g. 3 listed yields
                        // "Retrieved 3 messages".
                        m_Mailbox.SetTracking(String.Format("Retrieved {0} messages", messages.Count));
                    }
                }

                //smash the connection shut
                try
                {
                    // Quit is skipped when the client's state is Unknown; a failure here is only
                    // logged, and the using block still disposes the client.
                    if (client.CurrentState != Pop3State.Unknown)
                        client.Quit();
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Mail.Client", "Unable to close the connection cleanly", "While attempting to execute a quit on the POP3 connection to the mailbox an exception was thrown.  We'll assume that it's a transient error and will keep trying it on another pass.  Mailbox details:\r\n{0}\r\nException: {1}",
                        m_Mailbox, ex.Message);
                }
            }
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        public void Dispose()
        {
            // The POP3 client is created and disposed within each CheckAndProcess call, so no
            // connection outlives a pass and Dispose has nothing else to release.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Process a single message for attachments
        /// </summary>
        /// <param name="message"></param>
        private void ProcessMessage(MailMessageEx message)
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail.Client", "Starting to Process Mail Message", 
                "Message Id: {0}\r\nFrom: {1}\r\nTo: {2}\r\nMailbox:\r\n{3}", message.MessageId, message.From, message.To, m_Mailbox);

            //gather attachments, process any that are packages into our queue

            foreach (Attachment attachment in message.Attachments)
            {
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail.Client", "Message has an attachment for us to check", 
                    "We will decode it and see if it is a package or some other sort of attachment.\r\nMessage Id:{0}\r\nMailbox:\r\n{1}", message.MessageId, m_Mailbox);

                // On success the temp file path is handed to the package queue and is not deleted
                // here, so the queue then owns the file. In every other case it is removed here.
                string tempFileName = Path.GetTempFileName();

                // Any exception from the copy, the package check or the enqueue lands in the catch
                // below, which logs it and deletes the temporary file so one bad attachment does
                // not stop the others.
                try
                {
                    //to test if the file is a valid ZIP file we have to copy the attachment into a temporary buffer
                    using (FileStream tempFile = new FileStream(tempFileName, FileMode.OpenOrCreate))
                    {
                        // The attachment stream is copied into the temporary file in 1 KB chunks.
                        const int bufferSize = 1024; //1k buffer size for temp file
                        int bytesRead = 0;
                        byte[] buffer = new byte[bufferSize];

                        do
                        {
                            bytesRead = attachment.ContentStream.Read(buffer, 0, bufferSize);

                            tempFile.Write(buffer, 0, bytesRead);

                        } while (bytesRead == bufferSize);
                    }


                    // The check runs only after the using block has closed the FileStream, so the
                    // copied bytes are flushed to disk when IsPackage opens the file by path.
                    if (Package.IsPackage(tempFileName))
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail.Client", "Message attachment is a package, will queue for import",
                            "Message Id:{0}\r\nTemporary file: {1}\r\nMailbox:\r\n{2}", message.MessageId, tempFileName, m_Mailbox);

                        //valid package, queue it for import
                        if (m_Customer == null)
                            m_Engine.PackageQueue.Enqueue(tempFileName);
                        else
                            m_Engine.PackageQueue.Enqueue(m_Customer.Id, tempFileName);
                    }
                    else
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail.Client", "Message attachment is not a package, will be ignored.",
                            "Message Id:{0}\r\nTemporary file: {1}\r\nMailbox:\r\n{2}", message.MessageId, tempFileName, m_Mailbox);

                        // Non-package attachments are dropped, and the message itself is still
                        // deleted from the server by CheckAndProcess afterwards.
                        File.Delete(tempFileName);
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Mail.Client", "Unable to process attachment", 
                        "While attempting to process an attachment on the current message an exception was thrown.  The attachment will be presumed invalid and ignored.\r\nException: {0}",
                        ex.Message);

                    //delete the temp file, it's waste space...
                    try
                    {
                        // Cleanup has its own try, so a failed delete only logs a warning and does
                        // not escape to CheckAndProcess, where it would keep the message from
                        // being deleted.
                        File.Delete(tempFileName);
                    }
                    catch (Exception ex2)
                    {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex2, "Loupe.Server.Mail.Client", "Unable to clean up temporary attachment file",
                            "While attempting to clean up the temporary attachment file an exception was thrown, so we'll likely leak the temporary file.\r\nFile: {0}\r\nException: {1}",
                            tempFileName, ex2.Message);
                    }
                }
            }
        }

        #endregion
    }
}
