using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// What is known about a session without reading its messages: who recorded it, where, when and how it went.
    /// </summary>
    public interface ISessionSummary : INotifyPropertyChanged, IDynamicData
    {
        /// <summary>The session's unique id.</summary>
        Guid Id { get; }

        /// <summary>The product the recording program belongs to.</summary>
        string Product { get; }

        /// <summary>The recording program's name within its product.</summary>
        string Application { get; }

        /// <summary>The version of the recording program.</summary>
        Version ApplicationVersion { get; }

        /// <summary>A description of the recording program.</summary>
        string ApplicationDescription { get; }

        /// <summary>The environment the program ran in (e.g. production).</summary>
        string Environment { get; }

        /// <summary>The promotion level the program ran at.</summary>
        string PromotionLevel { get; }

        /// <summary>How the session ended, or that it is still running.</summary>
        SessionStatus Status { get; }

        /// <summary>When the session started.</summary>
        DateTimeOffset StartDateTime { get; }

        /// <summary>When the session last recorded something, or ended.</summary>
        DateTimeOffset EndDateTime { get; }

        /// <summary>The start time to show a user.</summary>
        DateTimeOffset DisplayStartDateTime { get; }

        /// <summary>The end time to show a user.</summary>
        DateTimeOffset DisplayEndDateTime { get; }

        /// <summary>When the session was added to the repository that holds it.</summary>
        DateTimeOffset DisplayAddedDateTime { get; }

        /// <summary>How long the session ran.</summary>
        TimeSpan Duration { get; }

        /// <summary>The name of the time zone the session was recorded in.</summary>
        string TimeZoneCaption { get; }

        /// <summary>The version of the agent that recorded the session.</summary>
        Version AgentVersion { get; }

        /// <summary>The number of messages the session recorded.</summary>
        int MessageCount { get; }

        /// <summary>The number of critical messages.</summary>
        int CriticalCount { get; }

        /// <summary>The number of error messages.</summary>
        int ErrorCount { get; }

        /// <summary>The number of warning messages.</summary>
        int WarningCount { get; }

        /// <summary>True for a session the user has not looked at yet.</summary>
        bool IsNew { get; }

        /// <summary>True when the session's data (not only its summary) is at hand.</summary>
        bool HasData { get; }

        /// <summary>True when every part of the session has been received.</summary>
        bool IsComplete { get; }

        /// <summary>The name of the computer the session ran on.</summary>
        string HostName { get; }

        /// <summary>The DNS domain of the computer the session ran on.</summary>
        string DnsDomainName { get; }

        /// <summary>The user the program ran as, with its domain.</summary>
        string FullyQualifiedUserName { get; }

        /// <summary>The command line the program was started with.</summary>
        string CommandLine { get; }

        /// <summary>The program's culture.</summary>
        string CurrentCultureName { get; }

        /// <summary>The program's user-interface culture.</summary>
        string CurrentUICultureName { get; }

        /// <summary>The operating system's culture.</summary>
        string OSCultureName { get; }

        /// <summary>The family of the operating system (e.g. Windows 10).</summary>
        string OSFamilyName { get; }

        /// <summary>The edition of the operating system.</summary>
        string OSEditionName { get; }

        /// <summary>The operating system's full name with its service pack.</summary>
        string OSFullNameWithServicePack { get; }

        /// <summary>The operating system's platform code (a <see cref="PlatformID"/> value).</summary>
        int OSPlatformCode { get; }

        /// <summary>The operating system's version.</summary>
        Version OSVersion { get; }

        /// <summary>The operating system's service pack.</summary>
        string OSServicePack { get; }

        /// <summary>The operating system's suite mask.</summary>
        int OSSuiteMask { get; }

        /// <summary>The operating system's product type.</summary>
        int OSProductType { get; }

        /// <summary>The processor architecture of the operating system.</summary>
        ProcessorArchitecture OSArchitecture { get; }

        /// <summary>The boot mode of the operating system.</summary>
        BootMode OSBootMode { get; }

        /// <summary>The version of the runtime the program ran on.</summary>
        Version RuntimeVersion { get; }

        /// <summary>The processor architecture of the program's process.</summary>
        ProcessorArchitecture RuntimeArchitecture { get; }

        /// <summary>The computer's memory in megabytes.</summary>
        int MemoryMB { get; }

        /// <summary>The number of processors.</summary>
        int Processors { get; }

        /// <summary>The number of processor cores.</summary>
        int ProcessorCores { get; }

        /// <summary>True when a user could interact with the program.</summary>
        bool UserInteractive { get; }

        /// <summary>True when the program ran in a terminal-server session.</summary>
        bool TerminalServer { get; }

        /// <summary>The width of the primary screen in pixels.</summary>
        int ScreenWidth { get; }

        /// <summary>The height of the primary screen in pixels.</summary>
        int ScreenHeight { get; }

        /// <summary>The colour depth of the primary screen in bits.</summary>
        int ColorDepth { get; }

        /// <summary>The properties the program recorded for the session.</summary>
        IDictionary<string, string> Properties { get; }

        /// <summary>
        /// Loads the whole session this summary describes.
        /// </summary>
        ISession Session();
    }
}
