using System;
using System.Web;
using System.Web.Mvc;
using daltaTo.Common.Web.Mvc.Extensions;

namespace daltaTo.Common.Web.Mvc.Filters
{
    /// <summary>
    /// Provides support for HTTPS redirects.
    /// </summary>
    public static class RedirectHelper
    {
        /// <summary>
        /// Determines the proper redirection URL.
        /// </summary>
        /// <param name="request">The current <see cref="HttpRequestBase" />.</param>
        /// <param name="url">The URL to check redirection on.</param>
        /// <param name="scheme">The required redirection scheme.</param>
        /// <returns>
        /// An <see cref="ActionResult" /> that contains the necessary scheme to use.
        /// </returns>
        public static ActionResult RedirectToUrl(HttpRequestBase request, string url, string scheme)
        {
            var target = default(Uri);

            // Build an URL that has the correct protocol based on HTTPS requirement
            if (Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out target) && !target.IsAbsoluteUri)
            {
                // Only relative URLs are rewritten; absolute ones fall through to the final
                // redirect unchanged.
                var sourceType = request.DetermineRequestSource();

                // Rewriting happens only for non-local requests whose scheme differs from the
                // required one or is unknown. Local requests keep the relative URL.
                if (sourceType != RequestSource.Local && (request.Url == null || !string.Equals(request.Url.Scheme, scheme, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // The Host header is preferred over request.Url.Host, since behind a proxy it
                    // names the host the client used.
                    var destinationHost = request.Headers["Host"];

                    var builder = default(UriBuilder);

                    if (!string.IsNullOrEmpty(destinationHost))
                    {
                        // The Host header might specify a port to the proxied server on localhost, so we need to erase that information.
                        destinationHost = destinationHost.Split(':')[0];
                        
                        var queryStringSplit = url.Split('?');

                        if (queryStringSplit.Length > 1)
                        {
                            builder = new UriBuilder(scheme, destinationHost, -1, queryStringSplit[0]);
                            builder.Query = queryStringSplit[1];
                        }
                        else
                        {
                            builder = new UriBuilder(scheme, destinationHost, -1, queryStringSplit[0]);
                        }

                    }
                    else if (request.Url != null)
                    {
                        var queryStringSplit = url.Split('?');

                        builder = new UriBuilder(scheme, request.Url.Host, -1, queryStringSplit[0]);

                        if (queryStringSplit.Length > 1)
                        {
                            builder.Query = queryStringSplit[1];
                        }
                    }
                    else
                    {
                        // With no host known, the URL is returned relative and the scheme is not
                        // changed.
                        return new RedirectResult(target.ToString());
                    }

                    // UriEscaped escapes characters that are not allowed in a URL.
                    url = builder.Uri.GetComponents(UriComponents.AbsoluteUri, UriFormat.UriEscaped);
                }
                else
                {
                    // The scheme already matches, or the request is local, so a relative redirect
                    // is enough.
                    return new RedirectResult(target.ToString());
                }
            }

            return new RedirectResult(url);
        }
    }
}
