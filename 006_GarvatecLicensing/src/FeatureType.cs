namespace Garvatec.Licensing
{
    /// <summary>
    /// Feature codes of the Hub licenses, as the Server Admin getting-started panel checks them.
    /// </summary>
    public static class FeatureType
    {
        /// <summary>
        /// The Hub server's license.
        /// </summary>
        public const int LoupeHub = ProductFeatureType.Standard;
    }
}
