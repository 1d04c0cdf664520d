namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// The kind of program an add-in is running inside.
    /// </summary>
    public enum GarvatecEnvironment
    {
        /// <summary>
        /// A host that is none of the specific programs below.
        /// </summary>
        Generic = 0,

        /// <summary>
        /// The desktop analysis program.
        /// </summary>
        Analyst = 1,

        /// <summary>
        /// The Hub server.
        /// </summary>
        Hub = 2,

        /// <summary>
        /// A Hub server running for development.
        /// </summary>
        DevelopmentHub = 3,

        /// <summary>
        /// The PowerShell host.
        /// </summary>
        PowerShell = 4,

        /// <summary>
        /// The lightweight monitoring program.
        /// </summary>
        RapidMonitor = 5
    }
}
