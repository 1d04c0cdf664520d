using System;
using System.ServiceProcess;

namespace Garvatec.Server
{
    /// <summary>
    /// Starts and stops the hub's background service and reports its state.
    /// </summary>
    public interface IServiceControl
    {
        /// <summary>Raised after the service changed state.</summary>
        event EventHandler StatusChanged;

        /// <summary>Raised when the service is about to change state.</summary>
        event EventHandler StatusChanging;

        /// <summary>The state of the service.</summary>
        ServiceControllerStatus Status { get; }

        /// <summary>True when the service can be started and stopped from here.</summary>
        bool IsControllable { get; }

        /// <summary>Starts the service; false when it could not be started.</summary>
        bool Start();

        /// <summary>Stops the service; false when it could not be stopped.</summary>
        bool Stop();
    }
}
