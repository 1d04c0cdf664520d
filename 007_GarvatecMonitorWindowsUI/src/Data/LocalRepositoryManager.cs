using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// Handles all of the state and management for the local repository for the entire application
    /// </summary>
    public class LocalRepositoryManager : IDynamicDataSource<LocalRepositoryTrackingCollection>, IDisposable
    {
        /// <summary>
        /// Shared with the list controller through the data source interface, so it also tags the
        /// controller's log messages for this list.
        /// </summary>
        private const string LogCategory = "Garvatec.Local Repository.Manager";
        private const string AnalystOptions = "Analyst";
        private const string OptionsFileName = @"Local Repository Options.xml";
        private const string RegistrationFileName = "Registration.xml";


        /// <summary>
        /// Both file paths sit in the same per-user local application data folder, built once in
        /// the constructor.
        /// </summary>
        private readonly string m_OptionsFileNamePath;
        private readonly string m_RegistrationFileNamePath;
        private readonly FileSystemWatcher m_DefaultDirectoryWatcher;
        private readonly BindingListController<LocalRepositoryTrackingCollection, LocalRepositoryTracking> m_RepositoryListController;
        private UserRegistration m_Registration;

        /// <summary>
        /// Create a new repository manager
        /// </summary>
        public LocalRepositoryManager(ISynchronizeInvoke syncObject)
        {
            // Registration and the options file live together under the per-user local application
            // data "Analyst" folder.
            var optionsPath = PathManager.CreatePath(Environment.SpecialFolder.LocalApplicationData, AnalystOptions);

            m_RegistrationFileNamePath = Path.Combine(optionsPath, RegistrationFileName);
            m_OptionsFileNamePath = Path.Combine(optionsPath, OptionsFileName);

            //we watch the local repository directory for changes so we can keep it revreshed with any changes
            m_DefaultDirectoryWatcher = new FileSystemWatcher(Monitor.LocalRepository.DefaultRepositoryPath);
            // ReSharper disable once RedundantNameQualifier
            m_DefaultDirectoryWatcher.IncludeSubdirectories = true;
            // ReSharper disable once RedundantNameQualifier
            m_DefaultDirectoryWatcher.NotifyFilter = NotifyFilters.DirectoryName;
            // Only directory names are watched, so file writes inside a repository raise no
            // events; creating, deleting or renaming any folder at any depth does.
            m_DefaultDirectoryWatcher.Created += DefaultRepositoryPath_Changed;
            m_DefaultDirectoryWatcher.Deleted += DefaultRepositoryPath_Changed;
            m_DefaultDirectoryWatcher.Renamed += DefaultRepositoryPath_Changed;
            m_DefaultDirectoryWatcher.EnableRaisingEvents = true;

            // The controller calls back into Synchronize through this data source and raises list
            // events on the thread of the given sync object.
            m_RepositoryListController = new BindingListController<LocalRepositoryTrackingCollection, LocalRepositoryTracking>(this, syncObject);
            // Subscribed before the first Refresh so repositories added during that load are
            // mounted through RepositoryList_ListChanged.
            m_RepositoryListController.RootList.ListChanged += RepositoryList_ListChanged;

            // Refresh() passes async as true, so the first load is queued and not finished when
            // the constructor returns.
            Refresh();
        }

        /// <summary>
        /// Gets or sets the current user's registration.
        /// </summary>
        public UserRegistration Registration
        {
            get
            {
                // The lock object is the path string held in a readonly field, so every caller on
                // this instance locks the same object.
                lock (m_RegistrationFileNamePath) //don't allow multiple opens on the file
                {
                    //if we don't have one yet, look for a registration XML file. We'll load whatever we have at this point, always.
                    if ((m_Registration == null) && File.Exists(m_RegistrationFileNamePath))
                    {
                        try
                        {
                            // FileShare.None makes a second open of the file fail while this one
                            // is reading, instead of reading a half-written file.
                            using (var stream = new FileStream(m_RegistrationFileNamePath, FileMode.Open, FileAccess.Read, FileShare.None))
                            {
                                using (var xmlReader = XmlDictionaryReader.CreateTextReader(stream, new XmlDictionaryReaderQuotas()))
                                {
                                    var serializer = new DataContractSerializer(typeof(UserRegistration));
                                    // The second argument makes the serializer check that the root
                                    // element name matches UserRegistration before reading.
                                    m_Registration = (UserRegistration)serializer.ReadObject(xmlReader, true);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Monitor.Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Registration", "Unable to load previously saved user registration due to exception", ex.Message);

                            //We can't load the first betas, so we'll create a dummy registration that does not allow us to get mail just for simplicity purposes.
                            m_Registration = new UserRegistration();
                            // A file that exists but can't be read is replaced in memory by an
                            // opted-out registration; the file itself is left as it was until the
                            // setter next writes.
                            m_Registration.OptedOut = true;
                        }
                    }

                    //if we didn't load one, create it now
                    if (m_Registration == null)
                    {
                        // Reached when no file exists, so the caller always gets a non-null
                        // registration, even though nothing is written to disk here.
                        m_Registration = new UserRegistration();
                    }

                    return m_Registration;
                }
            }
            set
            {
                // The field is assigned outside the lock, so a getter running at the same time can
                // see the new value before it is saved.
                m_Registration = value;

                lock (m_RegistrationFileNamePath) //don't allow multiple opens on the file
                {
                    //Since we often attempt to save before we ever load (to clean up legacy local repository crapola we no longer use) we won't save if we don't have a registration
                    //For the consumer, that's exactly what we want because the menus are hidden until their are more than one registration anyway.
                    if (m_Registration == null)
                    {
                        // Setting null deletes the saved file, and the next get then returns a new
                        // default registration.
                        Win32Helper.SafeDeleteFile(m_RegistrationFileNamePath);
                    }
                    else
                    {
                        try
                        {
                            // FileMode.Create truncates any existing file, so a write that fails
                            // part way can leave a partial file that the getter later treats as
                            // unreadable.
                            using (var stream = new FileStream(m_RegistrationFileNamePath, FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                using (var xmlWriter = XmlDictionaryWriter.CreateTextWriter(stream))
                                {
                                    var serializer = new DataContractSerializer(typeof(UserRegistration));
                                    serializer.WriteObject(xmlWriter, m_Registration);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Monitor.Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Registration", "Unable to save user registration due to exception", ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add a new repository directory
        /// </summary>
        public void Add(string path, string caption)
        {
            // User-added repositories always start unsuppressed and marked as outside the default
            // path, whatever folder they are in.
            var newRepository = new LocalRepositoryTracking(path, caption, false, false);

            // Adding to the root list raises ItemAdded, which mounts the repository before the
            // list is saved.
            m_RepositoryListController.RootList.Add(newRepository);
            Save();
        }

        /// <summary>
        /// Returns the collection containing our local repositories
        /// </summary>
        public LocalRepositoryTrackingCollection Repositories
        {
            get { return m_RepositoryListController.RootList; }
        }

        /// <summary>
        /// Synchronously reload the local repository list
        /// </summary>
        public void Refresh()
        {
            // Despite the summary, this passes async as true; force is also true.
            Refresh(true, true);
        }

        /// <summary>
        /// Reload the list, optionally asynchronously
        /// </summary>
        /// <param name="async"></param>
        /// <param name="force"></param>
        public void Refresh(bool async, bool force)
        {
            m_RepositoryListController.Refresh(async, force);
        }

        /// <summary>
        /// Saves the local repository list off to disk
        /// </summary>
        public void Save()
        {
            //we can't serialize the repositories as they exist, so we need to make a collection we CAN serialize
            var convertedList = m_RepositoryListController.RootList.ToList();
            // The count is taken once, so the array is sized to the list as it stood when copied.
            var xmlList = new List<LocalRepositoryXml>(convertedList.Count);
            foreach (var analystRepository in convertedList)
            {
                var xml = new LocalRepositoryXml();
                xml.caption = analystRepository.Caption;
                xml.path = analystRepository.Path;
                xml.suppressed = analystRepository.Suppressed;
                // Without the Specified flag set to true, XmlSerializer would leave the suppressed
                // attribute out of the file.
                xml.suppressedSpecified = true;
                xmlList.Add(xml);
            }


            //serialize to disk
            var outputList = new LocalRepositoryListXml();
            outputList.repository = xmlList.ToArray();
            // StreamWriter overwrites the whole options file; an exception from the writer or
            // serializer reaches the caller.
            using (var writer = new StreamWriter(m_OptionsFileNamePath))
            {
                var serializer = new XmlSerializer(typeof(LocalRepositoryListXml));
                serializer.Serialize(writer, outputList);
            }
        }

        /// <summary>
        /// Releases resources used by the Local Repository
        /// </summary>
        public void Dispose()
        {
            if (m_RepositoryListController != null)
            {
                m_RepositoryListController.RootList.ListChanged -= RepositoryList_ListChanged;
                // Clearing the sync object stops the controller from marshalling further events to
                // a form that may already be gone.
                m_RepositoryListController.SyncObject = null; //we disconnect from events on them because they're locals sure to disappear
            }

            if (m_DefaultDirectoryWatcher != null)
            {
                m_DefaultDirectoryWatcher.EnableRaisingEvents = false;
                // Raising events is turned off before Dispose so no change notification runs
                // against a manager that is being torn down.
                m_DefaultDirectoryWatcher.Dispose();

                m_DefaultDirectoryWatcher.Created -= DefaultRepositoryPath_Changed;
                m_DefaultDirectoryWatcher.Deleted -= DefaultRepositoryPath_Changed;
                m_DefaultDirectoryWatcher.Renamed -= DefaultRepositoryPath_Changed;
            }
        }

        #region IDynamicDataSource implementation
        void IDynamicDataSource<LocalRepositoryTrackingCollection>.Synchronize(LocalRepositoryTrackingCollection list, out IList<IDynamicData> deferredUpdates)
        {
            // No deferred updates are ever produced; every change is made directly on the list
            // passed in.
            deferredUpdates = null;

            //first the delta update of what we have and what the user has manually selected (their list had to have been updated when they added or deleted it)
            if (File.Exists(m_OptionsFileNamePath))
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(LocalRepositoryListXml));
                    
                    LocalRepositoryListXml repositoryList;
                    using (var reader = new StreamReader(m_OptionsFileNamePath))
                    {
                        repositoryList = (LocalRepositoryListXml)serializer.Deserialize(reader);
                    }

                    //we should trust that the list has been deleted from ourselves since what we have selected mean what we want.
                    foreach (var xmlRepository in repositoryList.repository)
                    {
                        // Trimmed to match LocalRepositoryTracking.Path, which trims too, so a
                        // padded path in the file is found by the case-insensitive lookup.
                        var xmlPath = (xmlRepository.path ?? string.Empty).Trim();
                        if (!list.Contains(xmlPath))
                        {
                            // This is a plain prefix test, so a sibling folder whose name starts
                            // with the default path text also counts as in the default path.
                            var inDefaultPath = xmlPath.StartsWith(LocalRepository.DefaultRepositoryPath, StringComparison.OrdinalIgnoreCase);
                            // Entries already in the list are left alone, so a saved caption or
                            // suppressed flag never overwrites one in memory.
                            list.Add(new LocalRepositoryTracking(xmlRepository, inDefaultPath));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A damaged options file only logs a warning; the scan of the default folder
                    // below still runs.
                    Monitor.Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, LogCategory, "Unable to load local repository settings from the local file", "While attempting to deserialize the local repository list from disk an exception was thrown.  We'll stop processing the local list and just look at what's available on the local system.\r\n{0} Exception: {1}", ex.GetType().Name, ex.Message);
                }
            }

            //Now we process any repositories in the default directory only - those we don't clear them from the list just
            //because they're not there.
            var directory = new DirectoryInfo(LocalRepository.DefaultRepositoryPath);
            {
                //we can't use "list" to check for contents because it's
                //not a dictionary.  But we can use it to safely build a dictionary we can use to check
                //memberships because we structured our list to trim duplicates as necessary.
                var processedPaths = list.Distinct().ToDictionary(r => r.Path, StringComparer.OrdinalIgnoreCase);
                // ToDictionary throws on duplicate keys, so after Distinct, which uses the same
                // case-insensitive path equality, the two counts are expected to match.
                if (processedPaths.Count != list.Count)
                {
                    Log.Write(LogMessageSeverity.Warning, LogCategory, "Local Repository collection contains duplicate repositories", "While updating the local repository collection at least one duplicate was found.\r\nFull collection: {0} repositories.\r\nIndexed collection: {1} repositories", list.Count, processedPaths.Count);
                    var sourceDupes = list.GroupBy(r => r.Path, StringComparer.OrdinalIgnoreCase).Where(g => g.Count() > 1).Select(g => g.Key);
                    foreach (var dupe in sourceDupes)
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogCategory, "Duplicate local repository in base collection", "{0}", dupe);
                    }
                }
                // Only the first level of folders under the default path counts as a repository,
                // even though the watcher reports changes at every depth.
                foreach (var dir in directory.EnumerateDirectories())
                {
                    LocalRepositoryTracking tracker;
                    if (list.TryGetValue(dir.FullName, out tracker))
                    {
                        // Whatever remains in processedPaths after this loop was not found as a
                        // folder directly under the default path.
                        processedPaths.Remove(tracker.Path);
                    }
                    else
                    {
                        //we're missing it, so we need to synthesize it
                        var newTracker = new LocalRepositoryTracking(dir.FullName, dir.Name, false, true);
                        // Found folders are added using the folder name as the caption and marked
                        // as in the default path.
                        list.Add(newTracker);
                    }
                }

                //remove any leftover default path repositories that don't actually exist
                foreach (var item in processedPaths)
                {
                    // Only default-path entries are pruned, and only when the folder is really
                    // gone, so an entry nested deeper that still exists is kept.
                    if (item.Value.InDefaultPath)
                    {
                        if (!Directory.Exists(item.Key))
                        {
                            // Removing by key raises ItemDeleted, which unmounts the matching
                            // repository.
                            list.Remove(item.Key);
                        }
                    }

                    //we don't remove the rest because we don't want to make the list read-only. The user hand added it, or we
                    //already deleted it from the list in processing the loaded list.
                }
            }
        }


        string IDynamicDataSource<LocalRepositoryTrackingCollection>.LogCategory
        {
            get { return LogCategory; }
        }

        #endregion

        /// <summary>
        /// Something happened to the local repository directory structure, so we need to mark it dirty for the next reload
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DefaultRepositoryPath_Changed(object sender, FileSystemEventArgs e)
        {
            //we don't do anything clever about it, we just mark the data source as dirty so we'll capture anything changed
            //the next time we are refreshed.
            m_RepositoryListController.MarkDirty();
        }

        private void RepositoryList_ListChanged(object sender, ListChangedEventArgs e)
        {
            var list = (LocalRepositoryTrackingCollection)sender;
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    //we need to find the new item and add it to our repository manager
                    var newItem = list[e.NewIndex];
                    // A path that is already mounted is not mounted again, so a list entry and an
                    // existing mount for the same path don't clash.
                    if (!RepositoryManager.Repositories.ContainsKey(newItem.Path))
                    {
                        //we validate that it's an actual directory first
                        try
                        {
                            // A missing folder leaves the entry in the list but unmounted; it is
                            // not removed.
                            if (Directory.Exists(newItem.Path) == false)
                                break;
                        }
                        catch (Exception)
                        {
                            //somebody gave us something really wacky that can't be interpreted as a path
                            //we'll just leave it alone
                            break;
                        }

                        try
                        {
                            //it's just that easy.
                            var repository = new CollectionRepository(newItem.Caption, newItem.Path);
                            // Mounting happens inside the list-change event, on whatever thread
                            // raised it.
                            RepositoryManager.Repositories.Add(repository);
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, LogCategory, "Unable to mount collection repository user opened due to " + ex.GetType().Name + " exception.", "This may be just a timing error with the repository already mounted by the time we processed the event.\r\nException {0}:\r\n{1}", ex.GetType(), ex.Message);
                        }
                    }
                    break;
                case ListChangedType.ItemDeleted:
                {
                    //we need to find and remove the repository matching the deleted item
                    var deletedItem = e as ListChangedEventArgsItemDeleted<LocalRepositoryTracking>;

                    if (deletedItem != null)
                    {
                        IAnalystRepository repository;
                        if (RepositoryManager.Repositories.TryGetValue(deletedItem.Item.Path, out repository))
                        {
                            RepositoryManager.Repositories.Remove(repository);
                        }
                    }
                    break;
                }
            }
        }

    }
}
