namespace Garvatec.Tests.TestAddIn
{
    /// <summary>
    /// The add-in's per-user configuration.
    /// </summary>
    public class TestUserConfig
    {
        /// <summary>
        /// A value to round-trip.
        /// </summary>
        public string Value { get; set; }
    }
}
