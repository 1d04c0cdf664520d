namespace Garvatec.Server.Data
{
  using System;
  using System.ComponentModel;
  using System.Text;

  using Garvatec.Analyst.Data;
  using Garvatec.Data;
  using Garvatec.Monitor;
  using Garvatec.Server.Data.Internal;

  /// <summary>
  /// The core Loupe Central Repository configuration object.
  /// </summary>
  /// <remarks>
  /// This object is not safe to manipulate from a client (WPF) thread.  It raises events that are used
  /// by clients to update their UI but should not be manipulated from the client directly.  Instead perform
  /// operations on the session from a background thread and raise them back to the client via BeginInvoke
  /// or other cross-thread launch mechanisms.
  /// </remarks>
  public class CentralRepositorySettings : INotifyPropertyChanged
  {
    /// <summary>
    /// Guards the field snapshot so Save and OnLoad never interleave: one thread's reload cannot
    /// mix with another's write, and the dirty flag is cleared together with the values it
    /// describes.
    /// </summary>
    private readonly object m_Lock = new object();

    private Guid m_Id;
    private bool m_AutoPruneData;
    private Int64 m_MaximumSizeBytes;
    private Int32 m_MinimumAgeDays;
    private Int32 m_MaximumAgeDays;
    private Int32 m_ClientRepositoryLimit;
    private string m_DefaultTimeZoneCode;
    private Guid? m_DefaultEnvironmentId;
    private Guid? m_DefaultPromotionLevelId;

    /// <summary>
    /// Set through Field.SetValue by every property setter. Cleared only after a load or a
    /// successful save, both under m_Lock.
    /// </summary>
    private bool m_IsDirty;

    private readonly CentralRepository m_Repository;
    /// <summary>
    /// Kept as a delegate instead of a store instance, so each database access asks for the store
    /// at call time rather than holding one for the object's lifetime.
    /// </summary>
    private readonly DatabaseGetDelegate m_Database;

    /// <summary>
    /// Creates the repository as a manifestation of the provided Loupe Central Repository
    /// </summary>
    /// <remarks>This method is not exposed publically because the only way to get access to a Repository instance
    /// is through the CentralRepository object.
    /// </remarks>
    /// <param name="repository">An initialized Loupe Central Repository with an existing database.</param>
    /// <param name="database">A database get operation that will return a viable Repository Database when called.</param>
    internal CentralRepositorySettings(CentralRepository repository, DatabaseGetDelegate database)
    {
      // Both checks must run before OnLoad, which calls the database delegate straight away; a
      // null would otherwise fail later with a less useful error.
      if (repository == null)
        throw new ArgumentNullException("repository");
      if (database == null)
        throw new ArgumentNullException("database");

      //make sure we hold onto our repository.
      m_Repository = repository;

      //and our database accessor
      m_Database = database;

      //load metadata
      OnLoad();
    }

    /// <summary>
    /// Indicates whether this object has been modified since being last refreshed from or saved to the database.
    /// </summary>
    public bool IsDirty
    {
      get { return m_IsDirty; }
    }

    /// <summary>
    /// Gets the Id for The Loupe Central Repository.
    /// </summary>
    public Guid Id
    {
      get { return m_Id; }
    }

    /// <summary>
    /// Gets or sets whether this repository allows data to be automatically pruned.
    /// </summary>
    public bool AutoPruneData
    {
      get { return m_AutoPruneData; }
      set 
      { 
        // The change notification is raised only when SetValue reports that the stored value
        // changed, so assigning the current value again raises no event. The same pattern is used
        // by every setter below.
        if (Field<Boolean>.SetValue(ref m_AutoPruneData, value, ref m_IsDirty))
          OnPropertyChanged("AutoPruneData");
      }
    }

    /// <summary>
    /// Gets or sets the maximum size of this repository, in bytes.
    /// </summary>
    public Int64 MaximumSizeBytes
    {
      get { return m_MaximumSizeBytes; }
      set 
      { 
        if (Field<Int64>.SetValue(ref m_MaximumSizeBytes, value, ref m_IsDirty))
          OnPropertyChanged("MaximumSizeBytes");
      }
    }

    /// <summary>
    /// Gets or sets the minimum age of data, in whole days.
    /// </summary>
    public Int32 MinimumAgeDays
    {
      get { return m_MinimumAgeDays; }
      set 
      {
        if (Field<Int32>.SetValue(ref m_MinimumAgeDays, value, ref m_IsDirty))
          OnPropertyChanged("MinimumAgeDays");
      }
    }

    /// <summary>
    /// Gets or sets the maximum age of data, in whole days.
    /// </summary>
    public Int32 MaximumAgeDays
    {
      get { return m_MaximumAgeDays; }
      set 
      { 
        if (Field<Int32>.SetValue(ref m_MaximumAgeDays, value, ref m_IsDirty))
          OnPropertyChanged("MaximumAgeDays");
      }
    }

    /// <summary>
    /// Gets or sets the maximum number of client repositories that this repository will accept.  A value of 0 indicates unlimited.  If a value
    /// is already in use when set to a lower value then no data is lost but no new clients can be added.
    /// </summary>
    public Int32 ClientRepositoryLimit
    {
      get { return m_ClientRepositoryLimit; }
      set
      {
        // The value is stored as given; the meaning of 0 as unlimited is applied wherever the
        // limit is enforced, not here.
        if (Field<Int32>.SetValue(ref m_ClientRepositoryLimit, value, ref m_IsDirty))
          OnPropertyChanged("ClientRepositoryLimit");
      }
    }

    /// <summary>
    /// Gets or sets the code for the default time zone.
    /// </summary>
    public string DefaultTimeZoneCode
    {
      get { return m_DefaultTimeZoneCode; }
      set
      {
        if (Field<string>.SetValue(ref m_DefaultTimeZoneCode, value, ref m_IsDirty))
          OnPropertyChanged("DefaultTimeZoneCode");
      }
    }

    /// <summary>
    /// Gets the default time zone.  If no code has been set or the internal code is not understood by the
    /// server then the server's time zone is returned.
    /// </summary>
    public TimeZoneInfo DefaultTimeZone
    {
      get
      {
        // The local zone is the fallback, so this property never returns null.
        TimeZoneInfo defaultTimeZone = TimeZoneInfo.Local;
        try
        {
          // This throws when the code is null, unknown or malformed; for example, a null code
          // raises ArgumentNullException. Every such case is caught below and the local zone is
          // kept.
          defaultTimeZone = TimeZoneInfo.FindSystemTimeZoneById(DefaultTimeZoneCode);
        }
        catch (Exception ex)
        {
          //we didn't find a valid time zone information.  We don't really care what kind of exception, they're all bad.
          Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Repository", "Unable to determine repository default time zone, server zone will be used",
                    "While trying to find the time zone information for the time zone '{0}' an exception was thrown so the server time zone will be used.\r\n{1}: {2}", DefaultTimeZoneCode, ex.GetType(), ex.Message);
        }

        // A bad code is logged as a warning on each read of this property, since nothing caches
        // the result.
        return defaultTimeZone;
      }
    }

    /// <summary>
    /// Gets or sets the default environment id.  This is the environment id that will always be put in force for sessions logged to this repository.  It
    /// can be overridden, however, when manipulating data directly in the database via external processes.
    /// </summary>
    public Guid? DefaultEnvironmentId
    {
      get { return m_DefaultEnvironmentId; }
      set
      {
        if (Field<Guid?>.SetValue(ref m_DefaultEnvironmentId, value, ref m_IsDirty))
          OnPropertyChanged("DefaultEnvironmentId");
      }
    }

    /// <summary>
    /// Gets or sets the default promotion level id.  This is the promotion level id that will always be put in force for sessions logged to this repository.  It
    /// can be overridden, however, when manipulating data directly in the database via external processes.
    /// </summary>
    public Guid? DefaultPromotionLevelId
    {
      get { return m_DefaultPromotionLevelId; }
      set
      {
        if (Field<Guid?>.SetValue(ref m_DefaultPromotionLevelId, value, ref m_IsDirty))
          OnPropertyChanged("DefaultPromotionLevelId");
      }
    }


    /// <summary>
    /// Refreshes the metadata object from the current database settings, thereby reversing any unsaved changes.
    /// </summary>
    public void Refresh()
    {
      // Any unsaved edits are discarded and the dirty flag is cleared, because OnLoad overwrites
      // every field.
      OnLoad();
    }

    /// <summary>
    /// Saves the settings to the database, committing any changes that may have been made.
    /// Will not save if the settings are not dirty.
    /// </summary>
    public void Save(string updateUser)
    {
      // This is logged before the dirty check, so it also appears for calls that end up writing
      // nothing.
      Log.Write(LogMessageSeverity.Verbose, "Loupe.Server", "Saving Repository Settings", "Configuration:\r\n{0}\r\nUpdate User:{1}", this, updateUser);

      bool dirtyChanged = false;
      lock (m_Lock)
      {
        if (m_IsDirty)
        {
          // Negative ages must be clamped before the values are passed to SaveRepository. Sanitize
          // goes through the property setters, so clamping can itself raise change events here,
          // inside the lock.
          Sanitize();
          Database.SaveRepository(m_Id, m_AutoPruneData, m_MaximumSizeBytes, m_MinimumAgeDays, m_MaximumAgeDays, m_ClientRepositoryLimit, m_DefaultTimeZoneCode,
                                        m_DefaultEnvironmentId, m_DefaultPromotionLevelId);

          // If SaveRepository throws, this line is never reached, so the object stays dirty and a
          // later Save tries again.
          m_IsDirty = false;  //must happen inside the lock.
          dirtyChanged = true;  //we'll notify outside the lock.
        }
      }

      // The event is raised outside the lock, so a handler that calls back into Save or Refresh
      // cannot deadlock on m_Lock.
      if (dirtyChanged)
        OnPropertyChanged("IsDirty");
    }

    /// <summary>
    /// Returns a representation of this settings object suitable for diagnostic output
    /// </summary>
    public override string ToString()
    {
      // The initial capacity is only a hint for the builder; longer output still works.
      StringBuilder sb = new StringBuilder(1024);
      sb.AppendFormat("Auto Prune Data: {0}\r\n", (m_AutoPruneData ? "enabled" : "disabled"));
      // N0 adds group separators to the size, for example 1073741824 prints as 1,073,741,824 in an
      // en-US culture.
      sb.AppendFormat("Minimum Age: {0}\r\nMaximum Age: {1}\r\nMaximum Size: {2:N0}\r\n", m_MinimumAgeDays, m_MaximumAgeDays, m_MaximumSizeBytes);
      sb.AppendFormat("Client Repository Limit: {0}\r\n", m_ClientRepositoryLimit);
      sb.AppendFormat("Default Time Zone: {0}\r\n", m_DefaultTimeZoneCode);
      sb.AppendFormat("Default Environment Id: {0}\r\n", m_DefaultEnvironmentId);
      sb.AppendFormat("Default Promotion Level Id: {0}\r\n", m_DefaultPromotionLevelId);

      return sb.ToString();
    }

    /// <summary>
    /// Calls the delegate on every access, so each use may get a different store instance.
    /// </summary>
    private RepositoryRelationalStore Database
    {
      get
      {
        return m_Database();
      }
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      // Copying the handler to a local first means that a subscriber removing itself between the
      // null check and the call cannot cause a NullReferenceException.
      PropertyChangedEventHandler eventHandler = PropertyChanged;
      if (eventHandler != null)
        eventHandler(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// The database read happens outside the lock so a slow query does not block Save. Only the
    /// assignment of the fields is made atomic.
    /// </summary>
    private void OnLoad()
    {
      //we do all the database operations first, then we do all the settings atomically.
      Guid repoId;
      bool autoPrune;
      long maxSize;
      int minData;
      int maxData;
      int customerLimit;
      string defaultTimeZone;
      Guid? defaultEnvironmentId;
      Guid? defaultPromotionLevelId;

      //get our repository settings
      Database.GetRepository(out repoId, out autoPrune, out maxSize, out minData, out maxData, out customerLimit, 
                                            out defaultTimeZone, out defaultEnvironmentId, out defaultPromotionLevelId);

      // All fields and the dirty flag change together, so no reader holding the lock sees a mix of
      // old and new settings.
      lock (m_Lock)
      {
        m_Id = repoId;
        m_AutoPruneData = autoPrune;
        m_MaximumSizeBytes = maxSize;
        m_MinimumAgeDays = minData;
        m_MaximumAgeDays = maxData;
        m_ClientRepositoryLimit = customerLimit;
        m_DefaultTimeZoneCode = defaultTimeZone;
        m_DefaultEnvironmentId = defaultEnvironmentId;
        m_DefaultPromotionLevelId = defaultPromotionLevelId;

        // A freshly loaded state matches the database by definition. No IsDirty change event is
        // raised here.
        m_IsDirty = false;
      }
    }

    private void Sanitize()
    {
      // Clamps negative ages to zero; for example, -5 becomes 0. No upper bound is applied, and no
      // minimum-versus-maximum ordering is checked.
      if (MinimumAgeDays < 0)
        MinimumAgeDays = 0;

      if (MaximumAgeDays < 0)
        MaximumAgeDays = 0;
    }


    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
  }
}
