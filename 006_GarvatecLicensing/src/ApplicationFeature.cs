namespace Garvatec.Licensing
{
    /// <summary>
    /// Feature codes of the Hub licenses, as the Server Admin dashboard checks them.
    /// </summary>
    public static class ApplicationFeature
    {
        /// <summary>
        /// The Hub's team dashboard, which comes with the Hub license.
        /// </summary>
        public const int TeamDashboard = ProductFeatureType.Standard;

        /// <summary>
        /// The named users of the team dashboard.
        /// </summary>
        public const int TeamDashboardUser = ProductFeatureType.User;
    }
}
