using System.Runtime.CompilerServices;
using System.Web.UI;

// The tests reach the management model's context and its connection, which are internal.
[assembly: InternalsVisibleTo("Garvatec.Server.Tests")]

// The live log viewer's stylesheet and severity icons, served to its pages through WebResource.axd.
[assembly: WebResource("Garvatec.Server.Resources.LiveViewer.css", "text/css")]
[assembly: WebResource("Garvatec.Server.Resources.Critical.png", "image/png")]
[assembly: WebResource("Garvatec.Server.Resources.Error.png", "image/png")]
[assembly: WebResource("Garvatec.Server.Resources.Warning.png", "image/png")]
[assembly: WebResource("Garvatec.Server.Resources.Information.png", "image/png")]
[assembly: WebResource("Garvatec.Server.Resources.Verbose.png", "image/png")]
