using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Reflection;
using VistaDB.Provider;

namespace Garvatec.Server.Data.Entity.Internal
{
    /// <summary>
    /// Single shared instance. GetService hands Entity Framework GarvatecProviderServices when
    /// asked for DbProviderServices, and null for any other service.
    /// </summary>
    internal class GarvatecProviderFactory : DbProviderFactory, IServiceProvider
    {
        public static readonly GarvatecProviderFactory Instance = new GarvatecProviderFactory();

        private GarvatecProviderFactory()
        { }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof (DbProviderServices))
            {
                return GarvatecProviderServices.Instance;
            }
            return null;
        }

        /// <summary>
        /// Can run more than once: entries already present are kept, not duplicated. Changes go to
        /// the loaded system.data section, whose first table lists the provider factories.
        /// </summary>
        public static void Register()
        {
            try
            {
                DataSet providers = ConfigurationManager.GetSection("system.data") as DataSet;

                //Make sure the DLLs are at least loaded
                Assembly.Load(typeof(VistaDBProviderManifest).Assembly.FullName);

                //Remove the VistaDB provider entry because it is probably incorrect
                RemoveProvider(providers, "System.Data.VistaDB");

                //And now we're sure that the assemblies are loaded we can put in solid data again
                EnsureProviderRegistered(providers, "Garvatec.Data.VistaDB", "VistaDB 4",
                    "VistaDB 4 ADO.NET Provider for .Net",
                    typeof(VistaDBProviderFactory).AssemblyQualifiedName);
                // An existing row with this invariant name is left as it is, even if its type
                // differs.
                EnsureProviderRegistered(providers, "Garvatec.Data", "Garvatec Data Provider",
                    "Garvatec Data Provider",
                    typeof(GarvatecProviderFactory).AssemblyQualifiedName);
            }
            catch (ConstraintException ex)
            {
                //if there's a constraint exception its because another thread just finished registering
                // the provider. That's ok, we did what we needed to.
                Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Information, Monitor.LogWriteMode.Queued, ex, "Garvatec.Data",
                    "While registering the Garvatec Data Provider an exception was thrown, typically indicating another thread just completed the same task.  The data provider should be available",
                    "Details: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Matching on InvariantName is exact and case-sensitive. Values are given in the table's
        /// column order: name, description, invariant name, assembly-qualified type.
        /// </summary>
        private static void EnsureProviderRegistered(DataSet providers, String invariantName, String name,
                                                     String description, String fullyQualifiedTypeName)
        {
            //first see if there is a key with this invariant already
            bool found = false;
            foreach (DataRow row in providers.Tables[0].Rows)
            {
                if (((String) row["InvariantName"]) == invariantName)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                providers.Tables[0].Rows.Add(new object[]
                                                   {
                                                       name, description, invariantName, fullyQualifiedTypeName
                                                   });
            }
        }

        /// <summary>
        /// Only the first row with this invariant name is removed.
        /// </summary>
        private static void RemoveProvider(DataSet providers, String invariantName)
        {
            DataRow found = null;
            foreach (DataRow row in providers.Tables[0].Rows)
            {
                if (((String) row["InvariantName"]) == invariantName)
                {
                    found = row;
                    break;
                }
            }
            if (found != null)
            {
                providers.Tables[0].Rows.Remove(found);
            }
        }
    }
}
