namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The state of a session as its file or its index records it.
    /// </summary>
    public enum SessionStatus
    {
        /// <summary>
        /// Not known.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The program is still running and writing to the session.
        /// </summary>
        Running = 1,

        /// <summary>
        /// The program ended the session normally.
        /// </summary>
        Normal = 2,

        /// <summary>
        /// The program ended without closing the session.
        /// </summary>
        Crashed = 3,

        /// <summary>
        /// A live session currently connected to a viewer.
        /// </summary>
        Active = 4,

        /// <summary>
        /// A live session whose program has disconnected.
        /// </summary>
        Disconnected = 5,

        /// <summary>
        /// The program ended the session after recording errors.
        /// </summary>
        ClosedWithErrors = 6
    }
}
