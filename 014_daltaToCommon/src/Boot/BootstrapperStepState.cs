/*
 * Declares three internal states for a boot step: None, Run and Shutdown.
 */
using daltaTo.Common.Boot.Steps;
using Garvatec;

namespace daltaTo.Common.Boot
{
    internal enum BootstrapperStepState
    {
        None,
        Run,
        Shutdown,
    }
}
