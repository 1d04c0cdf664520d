namespace Garvatec.Licensing
{
    /// <summary>
    /// Feature codes of the licensing dialog's own features.
    /// </summary>
    internal enum AsfFeature
    {
        /// <summary>
        /// The feature an anonymous (keyless) trial runs under.
        /// </summary>
        Trial = 1,
    }
}
