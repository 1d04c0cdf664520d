using System;
using System.Collections.Generic;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A collection of LoadedExtension objects
    /// </summary>
    public class LoadedExtensionCollection<TExtension, TInterface> : List<TExtension>
        where TExtension : LoadedExtension<TInterface>
        where TInterface : class, IDisposable
    {

        /// <summary>
        /// Remove all LoadedExtensions which have the specified RegisteredType (uses the TypeName as the criteria)
        /// </summary>
        /// <param name="registeredType">The type whose TypeName shoudl be searched for</param>
        public void Remove(RegisteredExtensionType<TExtension> registeredType)
        {
            // Matches are gathered first because removing from a List while enumerating it with
            // foreach throws.
            List<TExtension> toDelete = new List<TExtension>();

            //First find the matches.  We can't delete as we iterate.
            foreach (TExtension candidate in this)
            {
                // Matching is on registration name (the type's full name) plus owning add in, so
                // the same type registered by another add in is left alone.
                if ((candidate.Registration.Name == registeredType.Name)
                    && (candidate.Registration.GlobalAddIn == registeredType.GlobalAddIn))
                {
                    toDelete.Add(candidate);
                }
            }
            
            //OK, now delete the actual instances.
            foreach (TExtension instance in toDelete)
            {
                // Only valid instances are disposed, but every match is removed from the
                // collection either way.
                if (instance.IsValid)
                {
                    try
                    {
                        // A dispose failure is logged and the instance is still removed, so one
                        // bad extension cannot block cleanup of the rest.
                        instance.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to release resources from add in extension",
                                                                           "Some memory or other resources may still be tied up by this extension until the application exits.\r\nType: {0}\r\nException: {1}",
                                                                           registeredType.Name, ex.Message);
                    }
                }

                // Removes by reference through the List base overload, not this registration-based
                // one.
                Remove(instance);
            }
        }
    }
}
