namespace Garvatec.Server.Data
{
  using System;
  using System.ComponentModel;

  using Garvatec.Analyst.Data;
  using Garvatec.Data;
  using Garvatec.Monitor;
  using Garvatec.Server.Data.Internal;

  /// <summary>
  /// Describes a Client Repository, which is an agent that distributes data to a Loupe Central Repository.
  /// It may be an actual installation of the Loupe Agent or it may be an aggregating repository at an
  /// intermediary station.
  /// </summary>
  /// <remarks>
  /// This object is not safe to manipulate from a client (WPF) thread.  It raises events that are used
  /// by clients to update their UI but should not be manipulated from the client directly.  Instead perform
  /// operations on the session from a background thread and raise them back to the client via BeginInvoke
  /// or other cross-thread launch mechanisms.
  /// </remarks>
  public class ClientRepository : INotifyPropertyChanged
  {
    /// <summary>
    /// Serializes Save calls on this instance so the new/dirty flags and the database write are not
    /// raced.
    /// </summary>
    private readonly object m_Lock = new object();

    private readonly Guid m_Id;
    private string m_HostName;
    private string m_ComputerKey;
    private DateTimeOffset m_AddedDt;
    private DateTimeOffset m_LastContactDt;
    private Int64 m_CurrentSessionsVersion;
    private string m_PublicKey;
    private bool m_IsDirty;
    /// <summary>
    /// Unlike the settings class, this holds a store instance directly rather than a delegate, so
    /// it is fixed for the object's lifetime.
    /// </summary>
    private RepositoryRelationalStore m_Database;
    /// <summary>
    /// True only for objects built with the registration constructor, until their first successful
    /// Save.
    /// </summary>
    private bool m_IsNew;
    private ClientRepositoryStatus m_Status;

    /// <summary>
    /// Creates a new Client Repository object from information loaded from the database.
    /// </summary>
    /// <param name="database">The database holding the client repository.</param>
    /// <param name="id">The unique identifier for this Client Repository.</param>
    /// <param name="hostName">The host name where the data for this client repository originated.</param>
    /// <param name="computerKey">The computer fingerprint (ideally a hash of the computer name and BIOS ids) that identifies all data from this repository.  This is the element that ensures all captured data from this data source in existence can be dependably aggregated.</param>
    /// <param name="addedDt">The wall time (in the repository's time zone) when the client repository was added to this repository.</param>
    /// <param name="lastContactDt">The wall time (in the repository's time zone) of the last time this client contacted the central repository.</param>
    /// <param name="sessionsVersion">The client's idea of the latest version of the session content.  This can be used to ensure no data is missed going to the central repository when a normal (or TLC) client is being used.</param>
    /// <param name="pubicKey">The public key in XML format used to encrypt messages to this client.</param>
    /// <param name="status">The status of this client.</param>
    internal ClientRepository(RepositoryRelationalStore database, Guid id, string hostName, string computerKey, DateTimeOffset addedDt, DateTimeOffset lastContactDt, Int64 sessionsVersion, string pubicKey, ClientRepositoryStatus status)
    {
      // The loading constructor leaves both m_IsDirty and m_IsNew false, so a Save right after
      // loading writes nothing until a property changes.
      m_Database = database;
      m_Id = id;
      m_HostName = hostName;
      m_ComputerKey = computerKey;
      m_AddedDt = addedDt;
      m_LastContactDt = lastContactDt;
      m_CurrentSessionsVersion = sessionsVersion;
      m_PublicKey = pubicKey;
      m_Status = status;
    }

    /// <summary>
    /// Creates a new Client Repository object
    /// </summary>
    /// <remarks>This method is not exposed publically because a client cannot generate its own ids.
    /// </remarks>
    /// <param name="database">The database holding the client repository.</param>
    /// <param name="id">The unique identifier for this Client Repository.</param>
    /// <param name="hostName">The host name where the data for this client repository originated.</param>
    /// <param name="computerKey">The computer fingerprint (ideally a hash of the computer name and BIOS ids) that identifies all data from this repository.  This is the element that ensures all captured data from this data source in existence can be dependably aggregated.</param>
    /// <param name="pubicKey">The public key in XML format used to encrypt messages to this client.</param>
    /// <param name="status">The status of this client.</param>
    internal ClientRepository(RepositoryRelationalStore database, Guid id, string hostName, string computerKey, string pubicKey, ClientRepositoryStatus status)
    {
      m_Database = database;
      m_Id = id;
      m_HostName = hostName;
      m_ComputerKey = computerKey;
      // The added and last-contact times both come from the server clock at the moment of
      // creation, with its local offset.
      m_AddedDt = DateTimeOffset.Now;
      m_LastContactDt = DateTimeOffset.Now;
      // A new client starts at version 0 until it reports its own value.
      m_CurrentSessionsVersion = 0;
      m_PublicKey = pubicKey;
      m_Status = status;

      // The object is marked dirty so that the first Save persists the new client even though no
      // setter has run.
      m_IsDirty = true;
      m_IsNew = true;  //as opposed to newer...
    }

    /// <summary>
    /// Gets the internal unique identifier of this client repository
    /// </summary>
    public Guid Id
    {
      get { return m_Id; }
    }

    /// <summary>
    /// Gets whether this object has been changed and would need to be updated in the database to conform
    /// with its current state.
    /// </summary>
    public bool IsDirty
    {
      get { return m_IsDirty; }
    }

    /// <summary>
    /// Gets or sets the host name of this client repository.  The host name provides a friendlier name
    /// for the client repository when displaying it, but should not be used to identify the client. Use the
    /// computer key for that purpose.
    /// </summary>
    public string HostName
    {
      get { return m_HostName; }
      set
      {
        // The change notification fires only when SetValue reports a change. The same pattern is
        // used by all setters in this class.
        if (Field<string>.SetValue(ref m_HostName, value, ref m_IsDirty))
          OnPropertyChanged("HostName");
      }
    }

    /// <summary>
    /// Gets or sets the globally unique key that identifies the client computer.  This key identifies the source
    /// of data originating from this repository so changing it could lead to duplicate or missing information.
    /// </summary>
    public string ComputerKey
    {
      get { return m_ComputerKey; }
      set
      {
        // The value is accepted without checks. Since this key groups all data from one source,
        // changing it affects how data is aggregated.
        if (Field<string>.SetValue(ref m_ComputerKey, value, ref m_IsDirty))
          OnPropertyChanged("ComputerKey");
      }
    }

    /// <summary>
    /// Gets or sets the public key used to encrypt communications back to this client.  This key is originally
    /// provided to the server as part of the client repository's registration with this central repository
    /// and never sent over the wire again.
    /// </summary>
    public string PublicKey
    {
      get { return m_PublicKey; }
      set
      {
        if (Field<string>.SetValue(ref m_PublicKey, value, ref m_IsDirty))
          OnPropertyChanged("PublicKey");
      }
    }

    /// <summary>
    /// Gets or sets the date and time this client repository last contacted this central repository.
    /// </summary>
    public DateTimeOffset LastContactDt
    {
      get { return m_LastContactDt; }
      set
      {
        if (Field<DateTimeOffset>.SetValue(ref m_LastContactDt, value, ref m_IsDirty))
          OnPropertyChanged("LastContactDt");
      }
    }

    /// <summary>
    /// Gets or sets the current sessions version last reported by the client.  This number is a reflection
    /// of the current client's best guess about the highest session content version number on the central
    /// repository.  The value is not guaranteed to be accurate but does give a hint for new central
    /// repositories that start with clients already in existence and some instances where messages may
    /// be lost from central repositories.
    /// </summary>
    public Int64 CurrentSessionsVersion
    {
      get { return m_CurrentSessionsVersion; }
      set
      {
        if (Field<Int64>.SetValue(ref m_CurrentSessionsVersion, value, ref m_IsDirty))
          OnPropertyChanged("CurrentSessionsVersion");
      }
    }

    /// <summary>
    /// Gets or sets the status of the client repository, which affects its ability to use the central repository.
    /// </summary>
    public ClientRepositoryStatus Status
    {
      get { return m_Status; }
      set
      {
        if (Field<ClientRepositoryStatus>.SetValue(ref m_Status, value, ref m_IsDirty))
          OnPropertyChanged("Status");
      }
    }

    /// <summary>
    /// Gets the date and time this client repository was added to the central repository.
    /// </summary>
    public DateTimeOffset AddedDt
    {
      get { return m_AddedDt; }
    }

    /// <summary>
    /// Saves changes made to this client repository description in the database.
    /// </summary>
    public void Save(string updateUser)
    {
      // This is logged before the dirty check, so it appears even when nothing is written.
      Log.Write(LogMessageSeverity.Verbose, "Loupe.Server", "Saving Client Repository", "ID: {0}\r\nHost Name: {1}\r\nCurrent Sessions Version: {2}\r\nUpdate User:{3}", m_Id,
                                                                                         m_HostName, m_CurrentSessionsVersion, updateUser);

      bool dirtyChanged = false;
      lock (m_Lock)
      {
        if (m_IsDirty)
        {
          // Both branches make the same store call; the branch only selects the diagnostic
          // message.
          if (m_IsNew)
          {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server", "Client Repository is new", "Adding to database");
            m_Database.AddOrUpdateClientRepository(this);
          }
          else
          {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server", "Client Repository already exists", "Updating in database");
            m_Database.AddOrUpdateClientRepository(this);
          }

          // If AddOrUpdateClientRepository throws, both flags keep their values and the next Save
          // repeats the attempt.
          m_IsDirty = false;  //must happen inside the lock.
          // From here on, later saves log as updates to an existing row.
          m_IsNew = false;
          dirtyChanged = true;  //we'll notify outside the lock.
        }
      }

      // The event is raised outside the lock so handlers cannot deadlock by calling back into
      // Save.
      if (dirtyChanged)
        OnPropertyChanged("IsDirty");
    }

    /// <summary>
    /// Converts this client repository to its serializable XML form
    /// </summary>
    public ClientRepositoryXml ToXml()
    {
      // Status is passed as its enum name text rather than its numeric value.
      ClientRepositoryXml xml = DataConverter.ToClientRepositoryXml(Id, HostName, ComputerKey, Status.ToString(), AddedDt, CurrentSessionsVersion, PublicKey, LastContactDt);
      return xml;
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      // Copying the handler to a local guards against a subscriber detaching between the null
      // check and the call.
      PropertyChangedEventHandler eventHandler = PropertyChanged;
      if (eventHandler != null)
        eventHandler(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
  }
}
