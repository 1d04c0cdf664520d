namespace Garvatec.Licensing.Internal
{
    /// <summary>
    /// The mode we're using the data store
    /// </summary>
    public enum SecureDateStoreMode
    {
        /// <summary>
        /// We just have loaded the store - it's either in Trial mode or ActivationGrace mode
        /// </summary>
        Load,

        /// <summary>
        /// We're running a keyless trial and haven't recorded any successful activations.
        /// </summary>
        KeylessTrial,

        /// <summary>
        /// We have recorded a successful activation but aren't currently in a trial.
        /// </summary>
        ActivationGrace,

        /// <summary>
        /// We're running a trial with a serial number
        /// </summary>
        TrialKey,

        /// <summary>
        /// We've had at least one successful activation.
        /// </summary>
        SuccessfulActivation
    }
}
