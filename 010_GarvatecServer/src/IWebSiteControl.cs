using System;
using Garvatec.Server.Client;

namespace Garvatec.Server
{
    /// <summary>
    /// Checks the hub's web site and reports its state.
    /// </summary>
    public interface IWebSiteControl
    {
        /// <summary>Raised after the site's state was found to change.</summary>
        event EventHandler StatusChanged;

        /// <summary>Raised when a check of the site starts.</summary>
        event EventHandler StatusChanging;

        /// <summary>The state the last check found; null before the first check.</summary>
        HubStatus? Status { get; }

        /// <summary>What the last check reported.</summary>
        string Message { get; }

        /// <summary>True when the site can be checked from here.</summary>
        bool IsControllable { get; }

        /// <summary>Starts a check of the site.</summary>
        void StartTest();
    }
}
