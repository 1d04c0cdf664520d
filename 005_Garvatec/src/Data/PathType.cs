namespace Garvatec.Data
{
    /// <summary>
    /// The well-known folders the product keeps its data in, and the kinds of repository path.
    /// </summary>
    public enum PathType
    {
        /// <summary>
        /// The folder the agent writes session files to, shown as the local sessions repository.
        /// </summary>
        Local = 0,

        /// <summary>
        /// The repository of the current user.
        /// </summary>
        User = 1,

        /// <summary>
        /// The repository of the current user, as used for its index.
        /// </summary>
        UserRepository = 2,

        /// <summary>
        /// A repository in general; the user's repository where a folder is needed.
        /// </summary>
        Repository = 3,

        /// <summary>
        /// The root folder of the session files the agent writes.
        /// </summary>
        Logs = 4,

        /// <summary>
        /// The root folder of the session files the agent writes when nothing else is configured.
        /// </summary>
        DefaultLogFolder = 5,

        /// <summary>
        /// The folder of the current user's settings.
        /// </summary>
        ApplicationSettingsFolder = 6,

        /// <summary>
        /// The product's folder in the data shared by all users of the computer.
        /// </summary>
        CommonApplicationData = 7,

        /// <summary>
        /// The product's folder in the current user's roaming data.
        /// </summary>
        ApplicationData = 8,

        /// <summary>
        /// The product's folder in the current user's local data.
        /// </summary>
        LocalData = 9,

        /// <summary>
        /// The folder of the server's configuration.
        /// </summary>
        Configuration = 10,

        /// <summary>
        /// The folder of the server's repositories.
        /// </summary>
        Hub = 11,

        /// <summary>
        /// A repository shared by all users of the computer.
        /// </summary>
        Global = 12,

        /// <summary>
        /// A repository in the current user's profile.
        /// </summary>
        Profile = 13,

        /// <summary>
        /// A repository of sessions the agent wrote for a monitored program.
        /// </summary>
        Monitor = 14,

        /// <summary>
        /// A repository in a folder the user chose.
        /// </summary>
        FileSystem = 15
    }
}
