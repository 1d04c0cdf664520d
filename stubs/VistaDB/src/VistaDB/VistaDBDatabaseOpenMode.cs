// Stand-in for the VistaDB provider: the open modes a connection string names, kept for the
// connection's description (the SQLite file underneath is opened the same way in each).

namespace VistaDB
{
    /// <summary>
    /// How a connection opens the database file.
    /// </summary>
    public enum VistaDBDatabaseOpenMode
    {
        /// <summary>One connection owns the file for reading and writing.</summary>
        ExclusiveReadWrite,

        /// <summary>One connection owns the file for reading only.</summary>
        ExclusiveReadOnly,

        /// <summary>Several connections share the file for reading and writing.</summary>
        NonexclusiveReadWrite,

        /// <summary>Several connections share the file for reading only.</summary>
        NonexclusiveReadOnly,

        /// <summary>Several connections share the file; this one only reads.</summary>
        SharedReadOnly
    }
}
