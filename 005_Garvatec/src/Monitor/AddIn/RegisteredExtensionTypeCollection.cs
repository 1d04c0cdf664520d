using System;
using System.Collections.Generic;

using Garvatec.Analyst.AddIn;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A collection of LoadedExtension objects
    /// </summary>
    public class RegisteredExtensionTypeCollection<T> : List<RegisteredExtensionType<T>> where T : class, IDisposable
    {
        /// <summary>
        /// Every type added here is recorded as owned by this add in.
        /// </summary>
        private readonly GlobalAddIn m_AddIn;
        private readonly object m_Lock = new object();

        /// <summary>
        /// Create a new collection
        /// </summary>
        public RegisteredExtensionTypeCollection(GlobalAddIn addIn)
        {
            m_AddIn = addIn;
        }

        /// <summary>
        /// Registers a new type
        /// </summary>
        /// <param name="newType"></param>
        public void Add(Type newType)
        {
            //Make sure the type given implements T
            Type[] interfaces = newType.GetInterfaces();

            // Only a direct implementation of exactly T counts; a type implementing only a derived
            // interface is rejected.
            bool isValidExtension = false;
            foreach (Type interfaceImplemented in interfaces)
            {
                if (interfaceImplemented == typeof(T))
                {
                    isValidExtension = true;
                    break;
                }
            }

            if (!isValidExtension)
            {
                // Validation happens before the lock, so a rejected type never touches the list.
                throw new ArgumentException(string.Format("The specified type does not implement the {0} Interface", typeof(T).FullName), "newType");
            }

            // The check for duplicates and the add sit under one lock so two threads cannot both
            // add the same type.
            lock (m_Lock)
            {
                //make sure this type isn't already in the list, and if so don't do anything.
                bool typeAlreadyRegistered = false;
                foreach (RegisteredExtensionType<T> extensionType in this)
                {
                    if (extensionType.AddInType == newType)
                    {
                        typeAlreadyRegistered = true;
                        break;
                    }
                }

                // Adding a type that is already registered is a silent no-op, not an error.
                if (!typeAlreadyRegistered)
                {
                    RegisteredExtensionType<T> newRegisteredType = new RegisteredExtensionType<T>(m_AddIn, newType);

                    // Resolves to the List base Add for registrations, not back to this Type
                    // overload.
                    this.Add(newRegisteredType);
                }
            }
        }

        /// <summary>
        /// The global add in whose manifest registered this view type collection.
        /// </summary>
        public GlobalAddIn AddIn
        {
            get { return m_AddIn; }
        }
    }
}
