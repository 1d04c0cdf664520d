using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Mail
{
    /// <summary>
    /// A queue of packages we need to load into the repository
    /// </summary>
    public class PackageQueue
    {
        /// <summary>
        /// This in-memory queue is the lock object for all queue state and the monitor pulsed after
        /// each change.
        /// </summary>
        private readonly Queue<QueuedPackage> m_Queue = new Queue<QueuedPackage>();
        private readonly string m_QueuePath;
        private readonly string m_QueueFileNamePath;

        /// <summary>
        /// Creates a queue object using the specified data path
        /// </summary>
        public PackageQueue(string dataPath)
        {
            if (string.IsNullOrEmpty(dataPath))
                throw new ArgumentNullException("dataPath");

            // Queued package files and the queue index share one folder beneath the data path.
            m_QueuePath = Path.Combine(dataPath, "PackageQueue");
            m_QueueFileNamePath = Path.Combine(m_QueuePath, "queue.xml");
            // The folder must exist before Load reads the index or Enqueue moves files into it.
            FileSystemTools.EnsurePathExists(m_QueueFileNamePath);
            
            // Restores packages queued before the last shutdown; a missing or unreadable index
            // leaves the queue empty.
            Load();
        }

        /// <summary>
        /// Enqueue a new package for loading, copying it into our internal storage for safe keeping
        /// </summary>
        /// <param name="fileNamePath"></param>
        public void Enqueue(string fileNamePath)
        {
            Enqueue(fileNamePath, null);
        }

        /// <summary>
        /// Enqueue a new package for loading, copying it into our internal storage for safe keeping
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="fileNamePath"></param>
        public void Enqueue(Guid customerId, string fileNamePath)
        {
            Enqueue(fileNamePath, customerId);
        }

        /// <summary>
        /// Enqueue a new package for loading, copying it into our internal storage for safe keeping
        /// </summary>
        /// <param name="fileNamePath"></param>
        /// <param name="customerId"></param>
        private void Enqueue(string fileNamePath, Guid? customerId)
        {
            // Every queued file is renamed to a .glp extension; two sources with the same base
            // name map to the same queue file, so the second move throws.
            string fileName = Path.GetFileNameWithoutExtension(fileNamePath) + ".glp";
            string queuePathName = Path.Combine(m_QueuePath, fileName);

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "Queuing package file for import",
                "Customer Id:{0}\r\nSource File: {1}\r\nDestination File in Queue: {2}\r\n",
                ((customerId != null) ? customerId.ToString() : "(none)"), fileNamePath, queuePathName);

            //
            // First move the file so that we have full control of it (assuming we're able to move it).
            //
            File.Move(fileNamePath, queuePathName);

            //
            // OK that done, we now have the file (if it failed we gave an exception...).
            // When we write the new queue to disk we'll be adding the file to the files to load
            //
            QueuedPackage queuedPackage = new QueuedPackage();
            // Stored as a string so the package serializes to XML; null means no customer.
            queuedPackage.CustomerId = (customerId != null) ? customerId.ToString() : null;
            queuedPackage.FileName = fileName;

            // The move above has already taken the file, so if Save throws the file sits in the
            // queue folder without an index entry.
            lock (m_Queue)
            {
                m_Queue.Enqueue(queuedPackage);
                // The index is rewritten on every change so a restart sees exactly the current
                // queue.
                Save();

                System.Threading.Monitor.PulseAll(m_Queue);
            }
        }

        /// <summary>
        /// Non-destructively peek at the next queued package in our queue.  Returns null if there are none.
        /// </summary>
        /// <returns></returns>
        public QueuedPackage Peek()
        {
            QueuedPackage queuedPackage = null;

            lock (m_Queue)
            {
                if (m_Queue.Count > 0)
                {
                    queuedPackage = m_Queue.Peek();
                }

                System.Threading.Monitor.PulseAll(m_Queue); // let others peek
            }

            return queuedPackage;
        }

        /// <summary>
        /// Remove this package from the queue if it exists.  Queue will save itself.
        /// </summary>
        /// <param name="package"></param>
        public void Remove(QueuedPackage package)
        {
            if (package == null)
                return;

            lock (m_Queue)
            {
                if (m_Queue.Count == 0)
                    return;

                // The common case of removing the head avoids rebuilding the queue.
                if (m_Queue.Peek().Equals(package))
                {
                    m_Queue.Dequeue(); //the item to dequeue
                }
                else
                {
                    //rebuild the queue, removing this item
                    List<QueuedPackage> items = new List<QueuedPackage>(m_Queue.ToArray());
                    // Only the first matching item is removed; if none matches, the queue is
                    // rebuilt unchanged and still saved.
                    items.Remove(package);
                    m_Queue.Clear();
                    foreach (QueuedPackage item in items)
                    {
                        m_Queue.Enqueue(item);
                    }
                }

                // Remove does not delete the package file; callers handle the file via
                // PackageFileNamePath.
                Save();
                
                System.Threading.Monitor.PulseAll(m_Queue);
            }
        }

        /// <summary>
        /// Load our queue from our known location on disk
        /// </summary>
        public void Load()
        {
            lock (m_Queue)
            {
                if (!File.Exists(m_QueueFileNamePath))
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "No package queue on disk to restore");
                }
                else
                {
                    try
                    {
                        // ReSharper disable once AssignNullToNotNullAttribute
                        QueuedPackage[] queue;
                        using (TextReader reader = new StreamReader(m_QueueFileNamePath))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(QueuedPackage[]));
                            // The index is a plain array of packages in queue order, the same
                            // shape Save writes.
                            queue = (QueuedPackage[])serializer.Deserialize(reader);
                        }

                        if (queue != null && queue.Length > 0)
                        {
                            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Mail", "Loading package queue from disk",
                                "There are {0} packages in the queue being restored.\r\nQueue Path: {1}", queue.Length, m_QueuePath);

                            foreach (QueuedPackage queuedPackage in queue)
                            {
                                // Restored items are appended after any already in memory, so
                                // calling Load again duplicates entries.
                                m_Queue.Enqueue(queuedPackage);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A corrupt index is logged and skipped; the queue starts empty and files
                        // named in it stay on disk unprocessed.
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, 
                            "Loupe.Server.Mail", "Unable to reload package queue from disk",
                            "While attempting to load the package queue from disk we got an exception.  Most likely we'll end up stranding packages on disk.\r\nException: {0}", 
                            ex.Message);
                    }
                }

                System.Threading.Monitor.PulseAll(m_Queue); // let others peek
            }
        }

        /// <summary>
        /// Save our queue to disk in our queue folder.  We must always lock on our queue before calling
        /// </summary>
        public void Save()
        {
            lock (m_Queue)
            {
                QueuedPackage[] queue = m_Queue.ToArray();

                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Mail", "Saving package queue to disk",
                         "There are {0} packages in the queue being saved.\r\nQueue Path: {1}", queue.Length, m_QueuePath);

                // The whole index is overwritten each time, not appended.
                using (TextWriter writer = new StreamWriter(m_QueueFileNamePath, false))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof (QueuedPackage[]));
                    serializer.Serialize(writer, queue);
                }

                System.Threading.Monitor.PulseAll(m_Queue); // let others peek
            }
        }

        /// <summary>
        /// Returns the Full Path Name of the file associated with the specified QueuedPackage
        /// </summary>
        /// <param name="queuedPackage"></param>
        /// <returns></returns>
        public string PackageFileNamePath(QueuedPackage queuedPackage)
        {
            if (queuedPackage == null)
                throw new ArgumentNullException("queuedPackage");

            // Only the file name is stored in the queue, so the path follows wherever the queue
            // folder now lives.
            return Path.Combine(m_QueuePath, queuedPackage.FileName);
        }
    }
}
