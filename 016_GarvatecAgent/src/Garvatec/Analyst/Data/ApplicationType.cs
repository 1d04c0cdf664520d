namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The kind of program that recorded a session.
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>
        /// Not known.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// A console program.
        /// </summary>
        Console = 1,

        /// <summary>
        /// A desktop program with windows.
        /// </summary>
        Windows = 2,

        /// <summary>
        /// A service without a user.
        /// </summary>
        Service = 3,

        /// <summary>
        /// A web application.
        /// </summary>
        AspNet = 4
    }
}
