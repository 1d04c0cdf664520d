namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// The kind of program an add-in is running inside.
    /// </summary>
    public enum GarvatecEnvironment
    {
        /// <summary>
        /// The Hub server as the add-in host's configuration names it (the same value as <see cref="Hub"/>).
        /// </summary>
        Generic = Hub,

        /// <summary>
        /// The desktop analysis program.
        /// </summary>
        Analyst = 1,

        /// <summary>
        /// The Hub server; add-ins compare against this name, the host's configuration against <see cref="Generic"/>.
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
