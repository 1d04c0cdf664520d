using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// Used to manage all the registered repositories for the current user.
    /// </summary>
    public static class RepositoryManager
    {
        /// <summary>
        /// Invoked before any upgrades take place -- useful to display as such to the user.
        /// </summary>
        public static event EventHandler UpgradeStart;

        /// <summary>
        /// Invoked when upgrades of any registered repositories are complete -- indicating if the upgrade was successful.
        /// </summary>
        public static event DatabaseUpgradeEventHandler UpgradeEnd;

        /// <summary>
        /// The collection of repositories as a list.
        /// </summary>
        public static RepositoryCollection Repositories
        {
            get { return s_RepositoryCollection; }
        }

        /// <summary>
        /// Gets or sets the options that govern user data preferences in log file viewers.
        /// </summary>
        /// <value>The user data preferences.</value>
        public static UserDataPreferences UserDataPreferences
        {
            get
            {
                return s_UserDataPreferences;
            }
            set
            {
                s_UserDataPreferences = value;
            }
        }

        /// <summary>
        /// If true, we should apply the filter to the log file viewer which filters out Garvatec sessions.
        /// </summary>
        public static bool ShowGarvatecSessions
        {
            get { return s_ShowGarvatecSessions; }
            set
            {
                if (s_ShowGarvatecSessions != value)
                {
                    s_ShowGarvatecSessions = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ShowGarvatecSessions"));
                }
            }
        }

        /// <summary>
        /// Invoked whenever this manager changes state (collection added, removed or updated).
        /// </summary>
        public static event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the user repository -- that is, the built-in user repository based on the running user's profile.
        /// </summary>
        public static Repository User
        {
            get
            {
                Repository dynamicRepository;

                // The lock makes sure that only one user repository is found or created, even when
                // several threads ask at once.
                lock (s_Lock)
                {
                    if(s_UserRepository == null)
                    {
                        //find an existing parent repository
                        foreach (IPersistentRepository repository in s_RepositoryCollection)
                        {
                            dynamicRepository = repository as Repository;

                            // The first registered Repository with a user path is reused, so no
                            // second store is mounted for the same profile.
                            if ((dynamicRepository != null) && (dynamicRepository.PathType == PathType.User))
                            {
                                s_UserRepository = dynamicRepository;
                                break;
                            }
                        }

                        //If we don't have one, create one.
                        if (s_UserRepository == null)
                        {
                            dynamicRepository = new Repository(PathType.User);
                            // MountRepository takes s_Lock again. This is allowed because Monitor
                            // is re-entrant on the same thread.
                            MountRepository(dynamicRepository);

                            s_UserRepository = dynamicRepository;
                        }
                    }
                }

                return s_UserRepository;
            }
        }

        /// <summary>
        /// Adds a repository to this manager (normally done by the repository itself when opening). Throws an ArgumentNullException if the repository is null.
        /// </summary>
        /// <param name="newRepository">The new repository to register with this manager</param>
        /// <param name="compactAndRepair">Whether the repository should be compacted and repaired prior to mounting.</param>
        public static void MountRepository(IAnalystRepository newRepository, bool compactAndRepair = false)
        {
            if (newRepository == null)
                throw new ArgumentNullException("newRepository");

            lock (s_Lock)
            {
                // Preferences are pushed even to a repository that is already registered, so a
                // repeated mount refreshes them.
                newRepository.UserDataPreferences = s_UserDataPreferences;

                // Registering the same repository twice does nothing more, so it is not repaired
                // or initialized again.
                if (!s_RepositoryCollection.Contains(newRepository))
                {
                    IPersistentRepository persistentRepository = newRepository as IPersistentRepository;
                    if (persistentRepository != null)
                    {
                        // Repair casts to RepositoryBase, so an IPersistentRepository that is not
                        // a RepositoryBase throws InvalidCastException when compactAndRepair is
                        // true.
                        if(compactAndRepair)
                            ((RepositoryBase)persistentRepository).Repair();

                        // The handlers stay attached only for Initialize, so upgrade events raised
                        // during it reach the manager's static events. The finally block detaches
                        // them even if Initialize throws.
                        persistentRepository.UpgradeStart += Repository_UpgradeStart;
                        persistentRepository.UpgradeEnd += Repository_UpgradeEnd;
                        try
                        {
                            persistentRepository.Initialize();
                        }
                        finally
                        {
                            persistentRepository.UpgradeStart -= Repository_UpgradeStart;
                            persistentRepository.UpgradeEnd -= Repository_UpgradeEnd;
                        }
                    }
                    // Reached only after Initialize succeeds. A failed initialize leaves the
                    // repository unregistered.
                    s_RepositoryCollection.Add(newRepository);
                }
            }
        }

        private static void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(null, e);
        }

        private static void OnUpgradeStart(IPersistentRepository repository)
        {
            if (UpgradeStart != null)
            {
                try
                {
                    // Handler exceptions are logged and swallowed so that UI code cannot abort an
                    // upgrade that is in progress.
                    UpgradeStart(repository, new EventArgs());
                }
                catch (Exception ex)
                {
                    if (Log.SilentMode == false)
                        Log.RecordException(LogMessageSeverity.None, ex, null, "Loupe.Repository", true);
                }
            }
        }

        private static void OnUpgradeEnd(IPersistentRepository repository, DatabaseUpgradeEventArgs e)
        {
            if (UpgradeEnd != null)
            {
                try
                {
                    UpgradeEnd(repository, e);
                }
                catch (Exception ex)
                {
                    if (Log.SilentMode == false)
                        Log.RecordException(LogMessageSeverity.None, ex, null, "Loupe.Repository", true);
                }
            }
        }

        private static void Repository_UpgradeEnd(object sender, DatabaseUpgradeEventArgs e)
        {
            OnUpgradeEnd((IPersistentRepository)sender, e);
        }

        private static void Repository_UpgradeStart(object sender, EventArgs e)
        {
            OnUpgradeStart((IPersistentRepository)sender);
        }
     
        private static readonly RepositoryCollection s_RepositoryCollection = new RepositoryCollection();
        private static readonly object s_Lock = new object();

        private static Repository s_UserRepository;
        private static bool s_ShowGarvatecSessions = false;
        private static UserDataPreferences s_UserDataPreferences = null;
    }
}
