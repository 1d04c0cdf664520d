namespace Garvatec.Licensing
{
    /// <summary>
    /// Feature codes of the Hub licenses, as the Server Admin user manager checks them.
    /// </summary>
    public static class AppFeature
    {
        /// <summary>
        /// The Hub's web site, which comes with the Hub license.
        /// </summary>
        public const int WebSite = ProductFeatureType.Standard;

        /// <summary>
        /// The named users of the web site.
        /// </summary>
        public const int WebUser = ProductFeatureType.User;
    }
}
