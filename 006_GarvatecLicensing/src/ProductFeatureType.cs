namespace Garvatec.Licensing
{
    /// <summary>
    /// Feature codes of the Hub server's licenses, as the server validates them.
    /// </summary>
    public static class ProductFeatureType
    {
        /// <summary>
        /// The Hub server itself.
        /// </summary>
        public const int Standard = 1;

        /// <summary>
        /// The named users of the Hub.
        /// </summary>
        public const int User = 2;
    }
}
