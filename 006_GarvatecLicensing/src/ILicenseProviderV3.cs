using System;
using System.Collections.Generic;
using System.Security;

namespace Garvatec.Licensing
{
    /// <summary>
    /// Event arguments for communicating license data
    /// </summary>
    public class LicensingEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the LicensingEventArgs class
        /// </summary>
        /// <param name="featureCode"></param>
        /// <param name="license"></param>
        public LicensingEventArgs(int featureCode, ApplicationFeatureLicense license)
        {
            // FeatureCode can only be set here. A handler answers by setting License, so that
            // setter is public and starts as whatever the caller passed in.
            FeatureCode = featureCode;
            License = license;
        }

        #region Properties

        /// <summary>
        /// FeatureCode. If zero, product license data is being requested.
        /// </summary>
        public int FeatureCode { get; private set; }

        /// <summary>
        /// Result
        /// </summary>
        public ApplicationFeatureLicense License { get; set; }
        #endregion

    }


    /// <summary>
    /// Event arguments for getting licensing product/application codes
    /// </summary>
    public class ProductApplicationCodesEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the ProductApplicationCodesEventArgs class
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="applicationCode"></param>
        /// <param name="licensedProductName"></param>
        /// <param name="licensedApplicationName"></param>
        public ProductApplicationCodesEventArgs(int productCode, int applicationCode, string licensedProductName, string licensedApplicationName)
        {
            // Stored as given, with no range or null checks. Zero codes carry the product-level
            // meaning described on the properties.
            ProductCode = productCode;
            ApplicationCode = applicationCode;
            LicensedProductName = licensedProductName;
            LicensedApplicationName = licensedApplicationName;
        }

        /// <summary>
        /// Creates a new instance of the ProductApplicationCodesEventArgs class
        /// </summary>
        public ProductApplicationCodesEventArgs()
        {
            // These are the same values the properties would have by default. Both codes at zero
            // means product-level data is being requested, and the handler is expected to fill in
            // all four properties.
            ProductCode = 0;
            ApplicationCode = 0;
            LicensedProductName = null;
            LicensedApplicationName = null;
        }

        #region Properties

        /// <summary>
        /// ProductCode. If zero, product license data is being requested.
        /// </summary>
        public int ProductCode { get; set; }

        /// <summary>
        /// ApplicationCode. If zero, product license data is being requested.
        /// </summary>
        public int ApplicationCode { get; set; }

        /// <summary>
        /// Licensed Product Name
        /// </summary>
        public string LicensedProductName { get; set; }

        /// <summary>
        /// Licensed Application Name
        /// </summary>
        public string LicensedApplicationName { get; set; }

        #endregion

    }

    /// <summary>
    /// Event arguments for getting license definitions
    /// </summary>
    public class LicenseDefinitionEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the LicenseDefinitionEventArgs class
        /// </summary>
        /// <param name="featureCode"></param>
        public LicenseDefinitionEventArgs(int featureCode)
        {
            // FeatureCode is fixed at construction. LicenseDefinition and LicenseReference start
            // as null and keep that value unless a handler loads something, so null means nothing
            // was supplied.
            FeatureCode = featureCode;
        }

        #region Properties

        /// <summary>
        /// FeatureCode. If zero, product license data is being requested.
        /// </summary>
        public int FeatureCode { get; private set; }

        /// <summary>
        /// LicenseDefinition. Either encrypted or unencrypted
        /// </summary>
        public string LicenseDefinition { get; set; }

        /// <summary>
        /// LicenseReference value, set if any information is loaded.
        /// </summary>
        public DateTimeOffset? LicenseReference { get; set; }

        #endregion

    }

    /// <summary>
    /// Event arguments for getting application feature keys
    /// </summary>
    public class ApplicationFeatureKeyEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the ApplicationFeatureKeyEventArgs class
        /// </summary>
        /// <param name="featureCode"></param>
        public ApplicationFeatureKeyEventArgs(int featureCode)
        {
            // Zero here means there are no applicable feature keys, unlike the other event args,
            // where zero asks for product-level data. FeatureKey stays null until a handler sets
            // it.
            FeatureCode = featureCode;
        }

        #region Properties

        /// <summary>
        /// FeatureCode. If zero, there are no applicable feature keys
        /// </summary>
        public int FeatureCode { get; private set; }

        /// <summary>
        /// FeatureKey. Either encrypted or unencrypted
        /// </summary>
        public string FeatureKey { get; set; }

        #endregion

    }

    /// <summary>
    /// Event arguments for getting marketing messages
    /// </summary>
    public class MarketingMessagesEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the MarketingMessagesEventArgs class
        /// </summary>
        /// <param name="featureCode"></param>
        public MarketingMessagesEventArgs(int featureCode)
        {
            FeatureCode = featureCode;
            // Starts as an empty list rather than null, so handlers can add messages without
            // creating the list first. The setter is public, so a handler can still replace it
            // with null.
            MarketingMessageList = new List<string>();
        }

        #region Properties

        /// <summary>
        /// FeatureCode
        /// </summary>
        public int FeatureCode { get; private set; }

        /// <summary>
        /// MarketingMessageList
        /// </summary>
        public List<string> MarketingMessageList { get; set; }

        #endregion

    }
}
