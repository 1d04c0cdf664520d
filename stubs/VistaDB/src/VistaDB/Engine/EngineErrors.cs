// Stand-in for the VistaDB provider: the numbers of the errors the stand-in raises itself (SQLite's
// own errors keep SQLite's result codes, which are all below 1000).

namespace VistaDB.Engine
{
    /// <summary>
    /// Error numbers for errors found by the stand-in rather than by SQLite.
    /// </summary>
    internal static class EngineErrors
    {
        /// <summary>The SQL text could not be read.</summary>
        public const int Syntax = 1001;

        /// <summary>No procedure has the name called.</summary>
        public const int ProcedureNotFound = 1002;

        /// <summary>A procedure by that name exists already.</summary>
        public const int ProcedureExists = 1003;

        /// <summary>A variable was used without being declared or passed.</summary>
        public const int UndeclaredVariable = 1004;

        /// <summary>A procedure was called without a parameter it needs, or with one it lacks.</summary>
        public const int ParameterMismatch = 1005;
    }
}
