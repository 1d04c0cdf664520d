using System;
using System.Collections.Generic;
using System.Drawing;

using Garvatec.Analyst.AddIn;


namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A collection of RegisteredExtensionViewType objects with views overloaded
    /// </summary>
    public class RegisteredExtensionViewTypeCollection<T> : List<RegisteredExtensionType<T>> where T : class, IDisposable
    {
        /// <summary>
        /// Stored as base registrations, but this collection only ever adds view registrations
        /// carrying display data.
        /// </summary>
        private readonly GlobalAddIn m_AddIn;
        private readonly object m_Lock = new object();

        /// <summary>
        /// Create a new collection
        /// </summary>
        public RegisteredExtensionViewTypeCollection(GlobalAddIn addIn)
        {
            m_AddIn = addIn;
        }

        /// <summary>
        /// Registers a new type without an icon
        /// </summary>
        public void Add(Type newType, string label, string description, string toolTip)
        {
            // The overload without an icon forwards null for the icon.
            Add(newType, label, description, toolTip, null);
        }

        /// <summary>
        /// Registers a new type and optional icon
        /// </summary>
        public void Add(Type newType, string label, string description, string toolTip, Icon icon)
        {
            //Make sure the type given implements T
            Type[] interfaces = newType.GetInterfaces();

            bool isValidExtension = false;
            foreach (Type interfaceImplemented in interfaces)
            {
                // The type must implement T directly by exact interface match.
                if (interfaceImplemented == typeof(T))
                {
                    isValidExtension = true;
                    break;
                }
            }

            if (!isValidExtension)
            {
                // Thrown before the lock is taken, so the list is never touched for a rejected
                // type.
                throw new ArgumentException(string.Format("The specified type does not implement the {0} Interface", typeof(T).FullName), "newType");
            }

            // Duplicate check and insert are atomic under this collection's lock.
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

                // A repeated type keeps its first label, description, tool tip and icon; later
                // values are dropped.
                if (!typeAlreadyRegistered)
                {
                    RegisteredExtensionViewType<T> newRegisteredType = new RegisteredExtensionViewType<T>(m_AddIn, newType, label, description, toolTip, icon);

                    // Calls the List base Add with the view registration, not this method
                    // recursively.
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
