using System;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Garvatec.Licensing.Internal
{
    /// <summary>
    /// Client of the vendor's license web service: activates a license key for this computer and
    /// asks for a trial key.
    /// </summary>
    /// <remarks>
    /// The service address is the application setting <see cref="ServiceUrlSetting"/> of the host
    /// program's configuration when it is there, otherwise the production or test address built
    /// into licensing.
    /// </remarks>
    [WebServiceBinding(Name = "LicensingSoap", Namespace = ServiceNamespace)]
    internal class LicensingSoap : SoapHttpClientProtocol
    {
        /// <summary>
        /// The application setting that holds the license service's address.
        /// </summary>
        public const string ServiceUrlSetting = "Garvatec.Licensing.ServiceUrl";

        private const string ServiceNamespace = "http://www.licensing-vendor.example/WebServices/ReleaseManager";

        private static readonly string s_ConfiguredUrl;

        static LicensingSoap()
        {
            // Read before the first client exists: on Mono, creating a web service client swaps the
            // process's configuration reader for the web one, after which the program's own
            // settings can no longer be read.
            s_ConfiguredUrl = ConfigurationManager.AppSettings[ServiceUrlSetting];
        }

        /// <summary>
        /// A client of the production or the test service, or of the service the configuration names.
        /// </summary>
        /// <param name="production">True for a production license, false for a test license.</param>
        public LicensingSoap(bool production)
        {
            Url = GetServiceUrl(production);
        }

        /// <summary>
        /// The address the client calls: the configured one if set, else the built-in one.
        /// </summary>
        public static string GetServiceUrl(bool production)
        {
            if (!string.IsNullOrEmpty(s_ConfiguredUrl))
                return s_ConfiguredUrl.Trim();

            return production ? LicensingContext.ProdLicenseServerUrl : LicensingContext.TestLicenseServerUrl;
        }

        /// <summary>
        /// Asks the service to activate a license key for an application on a computer.
        /// </summary>
        /// <param name="application">The application asking.</param>
        /// <param name="computer">The computer to activate on.</param>
        /// <param name="licenseKey">The key to activate.</param>
        /// <param name="resultComment">The service's explanation of the result.</param>
        /// <param name="activationKey">On success the signed activation, base 64; otherwise null.</param>
        [SoapDocumentMethod(ServiceNamespace + "/Activate", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
            Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ActivationResult Activate(ApplicationInfo application, ComputerInfo computer, string licenseKey,
                                         out string resultComment, out string activationKey)
        {
            object[] results = Invoke("Activate", new object[] { application, computer, licenseKey });
            resultComment = (string)results[1];
            activationKey = (string)results[2];
            return (ActivationResult)results[0];
        }

        /// <summary>
        /// Asks the service for a trial key for an application on a computer.
        /// </summary>
        /// <param name="application">The application asking.</param>
        /// <param name="computer">The computer the trial is for.</param>
        /// <param name="resultComment">The service's explanation of the result.</param>
        /// <returns>The trial key, or null when none is given.</returns>
        [SoapDocumentMethod(ServiceNamespace + "/RequestTrial", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
            Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestTrial(ApplicationInfo application, ComputerInfo computer, out string resultComment)
        {
            object[] results = Invoke("RequestTrial", new object[] { application, computer });
            resultComment = (string)results[1];
            return (string)results[0];
        }
    }
}
