using System;
using System.Diagnostics;

using Garvatec.Analyst.AddIn;


namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Registration information for an extension type, used to create a Registered Type instance as well as LoadedExtension instances
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public class RegisteredExtensionType<T> where T : class, IDisposable
    {
        /// <summary>
        /// Owner of the type; removal matches on it together with the type name.
        /// </summary>
        private readonly GlobalAddIn m_GlobalAddIn;
        private readonly Type m_Type;
        private readonly object m_Lock = new object();

        /// <summary>
        /// Create a new registration for an extension type
        /// </summary>
        public RegisteredExtensionType(GlobalAddIn addIn, Type type)
        {
            m_GlobalAddIn = addIn;
            m_Type = type;
        }

        /// <summary>
        /// The type required by INotificationExtension which implements the actual Extension Type.
        /// </summary>
        public Type AddInType
        {
            // The concrete implementing type, later instantiated through Activator.
            get { return m_Type; }
        }

        /// <summary>
        /// The global add in which owns this type.
        /// </summary>
        public GlobalAddIn GlobalAddIn
        {
            get { return m_GlobalAddIn; }
        }

        /// <summary>
        /// The add in context of the global add in which owns this type.
        /// </summary>
        public IAddInContext AddInContext
        {
            // The same object as GlobalAddIn, exposed through the context interface.
            get { return m_GlobalAddIn; }
        }

        /// <summary>
        /// Gets the type name from the Type, which is what extensions actually have to implement an interface to get.
        /// </summary>
        public string Name
        {
            // The type's full name is the identity used when extensions are matched for removal.
            get { return AddInType.FullName; }
        }
    }
}
