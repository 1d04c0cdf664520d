/*
 * Builds the server's license status for display: expiration date, trial and maintenance flags,
 * seat count, and a renewal warning with a purchase link. In multitenant mode the data comes from
 * the customer of the current request. Otherwise it comes from the server's license keys. Either
 * way it is read once into a cached LicenseConfig on first use, and the message, seat and expiry
 * methods read that snapshot. Active user counts come from a profile provider built over the
 * central repository in the constructor.
 */
using System;
using Garvatec.Licensing;
using Garvatec.Server.Data;
using Garvatec.Server.Management;
using Garvatec.Server.Profiles;

namespace Garvatec.Server.Security
{
    /// <summary>
    /// A facade helper for dealing with license info
    /// </summary>
    public class LicenseContextFacade
    {
        public const int ServerFeatureCode = 1;
        public const int UserFeatureCode = 2;
        private readonly IServerContext _context;
        private readonly IGarvatecProfileProvider _profileProvider;
        
        private struct LicenseConfig
        {
            public DateTime? ExpirationDate;
            public bool IsTrial;
            public bool IsExpired;
            public bool Maintenance;
            public int NumberOfLicenses;
        }

        private LicenseConfig? _currentConfig;

        public LicenseContextFacade(CentralRepository centralRepository, IServerContext serverContext)
        {
            _context = serverContext;
            _profileProvider = new GarvatecProfileProvider(
                centralRepository.GetContextFactory(),
                _context);
        }

        /// <summary>
        /// Creates the config on first read and keeps it for the life of this instance, so later
        /// changes to the license or customer are not seen by it.
        /// </summary>
        private LicenseConfig CurrentConfig
        {
            get {
                if (!_currentConfig.HasValue) {
                    _currentConfig = CreateLicenseConfig();
                }

                return _currentConfig.Value;
            }
        }

        public LicenseInfo LicensingInfo()
        {
            var presenter = new LicenseInfo();
            presenter.LoupeVersion = Monitor.Log.SessionSummary.ApplicationVersion.ToString();
            presenter.MultiTenant = _context.Multitenant;

            // Multitenant uses the cached customer expiration, or DateTime.MinValue when the
            // customer has none. Single-tenant reads the license key directly and prefers its
            // expiration over the maintenance expiration.
            if (_context.Multitenant) {
                presenter.ExpirationDate = CurrentConfig.ExpirationDate ?? DateTime.MinValue;
            } else {
                var foundLicense = ServerContext.LicenseKey;
                presenter.ExpirationDate = foundLicense.ExpirationDt != null ? foundLicense.ExpirationDt.Value.DateTime : foundLicense.MaintenanceExpirationDt.DateTime;
                presenter.Licensee = foundLicense.OwnerCaption;
            }
            return presenter;
        }

        /// <summary>
        /// Gets the licensing message.
        /// </summary>
        public string GetLicensingMessage()
        {
            // A warning appears only when an expiration date exists and the license is expired, or
            // is within 14 days (30 when it is a maintenance date). For example, a maintenance
            // date 20 days away gives a message, but a plain expiration 20 days away gives an
            // empty string.
            if (CurrentConfig.ExpirationDate != null) {
                var timeUntilExpiry = (CurrentConfig.ExpirationDate.Value - DateTimeOffset.Now).TotalDays;
                if (CurrentConfig.IsExpired ||
                    ((!CurrentConfig.Maintenance && timeUntilExpiry <= 14) || (CurrentConfig.Maintenance && timeUntilExpiry <= 30))) {
                    return BuildMessage();
                }
            }
            return string.Empty;
        }

        public int NumberOfActiveUsers()
        {
            return _profileProvider.GetNumberofActiveUsers();
        }

        public int NumberOfLicenses()
        {
            var config = CurrentConfig;
            // Trials report Int32.MaxValue, so no seat limit applies to them.
            return config.IsTrial ? Int32.MaxValue : config.NumberOfLicenses;
        }

        public bool IsExpired()
        {
            return CurrentConfig.IsExpired;
        }

        private string BuildMessage()
        {
            var licenseConfig = CurrentConfig;
            // Hours left choose the wording: a negative value is "has expired", under 24 is "will
            // expire today", 24 to 48 is "will expire in two days", and beyond that the short
            // date. For example, 30 hours gives "will expire in two days".
            double timeUntilExpiry = (licenseConfig.ExpirationDate.Value - DateTimeOffset.Now).TotalHours;
            string expiryMessage;
            if (timeUntilExpiry < 0)
            {
                expiryMessage = "has expired";
            }
            else if (timeUntilExpiry <= 48)
            {
                expiryMessage = timeUntilExpiry < 24 ? "will expire today" : "will expire in two days";
            }
            else
            {
                expiryMessage = "will expire on " + licenseConfig.ExpirationDate.Value.ToShortDateString();
            }

            string linkText = GetLinkText(licenseConfig);
            string licenceType = GetLicenceType(licenseConfig);
            string linkUrl = GetLinkUrl();
            string url = ConstructUrl(licenseConfig, linkUrl, linkText, licenceType);

            // For example, a single-tenant trial with 10 hours left yields "Your Trial will expire
            // today - " followed by a "Get A License Now!" link.
            return string.Format("Your {0} {1} - {2}", licenceType, expiryMessage, url);
        }

        private string ConstructUrl(LicenseConfig licenseConfig, string linkUrl, string linkText, string licenceType)
        {
            // For trials the link names what to buy, a Subscription or a License, rather than
            // "Trial".
            if (licenseConfig.IsTrial)
                licenceType = _context.Multitenant ? "Subscription" : "License";

            return string.Format("<a href='{0}' data-external='true'>{1} {2} Now!</a>", linkUrl, linkText, licenceType);
        }

        private string GetLinkText(LicenseConfig licenseConfig)
        {
            if (licenseConfig.Maintenance)
            {
                return "Extend Your Maintenance Agreement";
            }
            if (!licenseConfig.IsTrial)
            {
                return "Extend Your";
            }
            return "Get A";
        }

        private string GetLicenceType(LicenseConfig licenseConfig)
        {
            // Multitenant wording ignores the Maintenance flag, which CreateLicenseConfig never
            // sets in that mode.
            if (_context.Multitenant)
            {
                if (!licenseConfig.IsTrial)
                {
                    return "Subscription";
                }
                return "Trial";
            }
            if (licenseConfig.Maintenance)
            {
                return "Upgrade Assurance";
            }
            if (!licenseConfig.IsTrial)
            {
                return "License";
            }
            return "Trial";
        }

        private string GetLinkUrl()
        {
            var isMultiTenant = _context.Multitenant;
            // The page is chosen by mode and turned into a full URL by
            // LicensingContext.CalculateWebUrl.
            var linkUrl = isMultiTenant ? "garvatec-sds-expired.aspx" : "buy-now.aspx";
            return LicensingContext.CalculateWebUrl(linkUrl);
        }

        private LicenseConfig CreateLicenseConfig()
        {
            var result = new LicenseConfig();
            if (_context.Multitenant) {
                var customer = _context.GetCustomerForRequest();
                // A customer with no service expiration date keeps no expiration date and IsTrial
                // and IsExpired stay false, so no warning is built for it.
                if (customer.ServiceExpirationDt != null) 
                {
                    result.ExpirationDate = customer.ServiceExpirationDt.Value.DateTime;
                    result.IsTrial = customer.IsTrial;
                    // A missing date coalesces to Now, which compares as not expired.
                    result.IsExpired = (result.ExpirationDate ?? DateTime.Now) < DateTime.Now;
                }

                // Limits below 1 are raised to 1; a limit of 0, for example, yields 1.
                result.NumberOfLicenses = (customer.FullUserLimit < 1) ? 1 : customer.FullUserLimit;
            } else {
                var license = ServerContext.LicenseKey;
                result.IsTrial = license.IsTrial;
                if (license.ExpirationDt != null) {
                    result.ExpirationDate = license.ExpirationDt.Value.DateTime;
                } else {
                    // With no license expiration, the maintenance date is used and Maintenance is
                    // set. This widens the warning window to 30 days and changes the link wording.
                    result.ExpirationDate = license.MaintenanceExpirationDt.DateTime;
                    result.Maintenance = true;
                }
                result.IsExpired = (result.ExpirationDate ?? DateTime.Now) < DateTime.Now;

                var userLicense = ServerContext.UserLicenseKey;
                // The seat count comes from the user license key only when it grants at least one
                // instance; otherwise it is 1.
                if(userLicense != null && userLicense.LicensedInstances >= 1)
                {
                    result.NumberOfLicenses = userLicense.LicensedInstances;
                }
                else
                {
                    result.NumberOfLicenses = 1;
                }
            }

            return result;
        }
    }
}
