using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Garvatec.Licensing.Internal
{
    /// <summary>
    /// Process-wide helpers licensing shares: the vendor's web pages, the end of the session and
    /// where a message comes from.
    /// </summary>
    internal static class CommonCentralLogic
    {
        /// <summary>
        /// The vendor's web site the licensing pages (buy, extend, register, support) live on.
        /// </summary>
        private const string WebSiteBaseUrl = "https://www.vendor.example/Licensing/";

        private static volatile bool s_IsSessionEnding;

        static CommonCentralLogic()
        {
            // Background licensing work stops once the process or its domain is going away.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => s_IsSessionEnding = true;
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => s_IsSessionEnding = true;
        }

        /// <summary>
        /// True once the process or application domain has begun to shut down.
        /// </summary>
        public static bool IsSessionEnding
        {
            get { return s_IsSessionEnding; }
        }

        /// <summary>
        /// The address of a page of the vendor's web site, telling it which product, application
        /// and version asks.
        /// </summary>
        public static string CalculateWebUrl(string pageFileName, string productName, string applicationName, Version applicationVersion)
        {
            StringBuilder url = new StringBuilder(WebSiteBaseUrl);
            url.Append(pageFileName);
            url.Append("?product=").Append(Uri.EscapeDataString(productName ?? string.Empty));
            url.Append("&application=").Append(Uri.EscapeDataString(applicationName ?? string.Empty));
            if (applicationVersion != null)
                url.Append("&version=").Append(Uri.EscapeDataString(applicationVersion.ToString()));

            return url.ToString();
        }

        /// <summary>
        /// Opens a page of the vendor's web site in the user's browser.
        /// </summary>
        public static void DisplayWebPage(string pageFileName, string productName, string applicationName, Version applicationVersion)
        {
            string url = CalculateWebUrl(pageFileName, productName, applicationName, applicationVersion);
            try
            {
                Process.Start(url);
            }
            catch (Exception ex)
            {
                // No browser is a reason to log, not to stop the dialog that asked.
                Trace.TraceWarning("Unable to display web page\r\nThe page {0} could not be opened: {1}", url, ex.Message);
            }
        }

        /// <summary>
        /// Finds the method a message comes from: the frame the given number of frames above the
        /// caller, or, when the frame count is not trusted or an exception is given, the first frame
        /// outside this library.
        /// </summary>
        /// <param name="skipFrames">The number of frames above the caller's own.</param>
        /// <param name="trustSkipFrames">True to take that frame as it is.</param>
        /// <param name="exception">An exception whose throwing frame is the source, or null.</param>
        public static void FindMessageSource(int skipFrames, bool trustSkipFrames, Exception exception, out string className,
                                             out string methodName, out string fileName, out int lineNumber)
        {
            className = null;
            methodName = null;
            fileName = null;
            lineNumber = 0;

            StackTrace trace = (exception != null) ? new StackTrace(exception, true) : new StackTrace(skipFrames + 1, true);
            StackFrame[] frames = trace.GetFrames();
            if (frames == null || frames.Length == 0)
                return;

            StackFrame sourceFrame = frames[0];
            if (exception == null && trustSkipFrames == false)
            {
                Assembly thisAssembly = typeof(CommonCentralLogic).Assembly;
                foreach (StackFrame frame in frames)
                {
                    MethodBase frameMethod = frame.GetMethod();
                    if (frameMethod != null && frameMethod.DeclaringType != null && frameMethod.DeclaringType.Assembly != thisAssembly)
                    {
                        sourceFrame = frame;
                        break;
                    }
                }
            }

            MethodBase method = sourceFrame.GetMethod();
            if (method != null)
            {
                methodName = method.Name;
                className = (method.DeclaringType != null) ? method.DeclaringType.FullName : null;
            }

            fileName = sourceFrame.GetFileName();
            lineNumber = sourceFrame.GetFileLineNumber();
        }
    }
}
