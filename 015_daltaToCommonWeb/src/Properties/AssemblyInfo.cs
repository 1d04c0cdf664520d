using System.Web;
using daltaTo.Common.Web;

// ASP.NET calls WebInitialiser before the application starts, so that the library's modules are
// registered in every site that has the assembly in its bin folder; it accepts only a public type.
[assembly: PreApplicationStartMethod(typeof(WebInitialiser), "Initialise")]
