using System;
using System.Diagnostics;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Abstract class for representing control instances that are being hosted by Loupe from add-ins installed on the computer.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public abstract class LoadedExtension<T> : IDisposable
        where T : class ,IDisposable
    {
        readonly RegisteredExtensionType<T> m_Registration;
        /// <summary>
        /// Created on first use, not in the constructor; it stays null after a failed creation, so
        /// the next access tries again.
        /// </summary>
        T m_Extension;

        bool m_IsDisposed;

        //Locks for various collection instances
        readonly object m_Lock = new object();

        /// <summary>
        /// A new instance of the extension tracking class.
        /// </summary>
        /// <param name="registeredExtensionType">The registration of the extension type.</param>
        protected LoadedExtension(RegisteredExtensionType<T> registeredExtensionType)
        {
            if (registeredExtensionType == null)
                throw new ArgumentNullException("registeredExtensionType");

            m_Registration = registeredExtensionType;
        }

        #region Public Properties and Methods

        /// <summary>
        /// Ensures that the extension is initialized.
        /// </summary>
        public void Initialize()
        {
            EnsureInitialized();
        }

        /// <summary>
        /// The wrapped extension instance.
        /// </summary>
        public T Extension
        {
            get
            {
                // Each access may try to create the extension again and throws
                // GarvatecAddinException if creation fails.
                EnsureInitialized(); //we wait until someone asks for the instance to actually instantiate it.
                return m_Extension;
            }
        }

        /// <summary>
        /// The registration of the extension type.
        /// </summary>
        public RegisteredExtensionType<T> Registration
        {
            get { return m_Registration; }
        }

        /// <summary>
        /// The name of the extension.
        /// </summary>
        public string Name
        {
            get { return m_Registration.Name; }
        }

        /// <summary>
        /// True if this add-in has already been successfully loaded and found valid the add-in manager.
        /// </summary>
        /// <remarks>Loading only involves instantiation and certifying the type and doesn't ensure that the remainder of the object is instantiable.  So, when this property returns true the add-in should be instantiable but isn't guaranteed to be.</remarks>
        public bool IsValid
        {
            get
            {
                lock (m_Lock)
                {
                    return ((m_Extension != null) && (m_IsDisposed == false));
                }
            }
        }

        /// <summary>
        /// True if Dispose has been previously called.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                lock (m_Lock)
                {
                    return m_IsDisposed;
                }
            }
        }

        #endregion Public Properties and Methods


        #region IDisposable Members

        /// <summary>
        /// Frees up any resources owned by this instance.  After calling Dispose this instance is no longer usable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Frees up any resources owned by this instance.  After calling Dispose this instance is no longer usable.
        /// </summary>
        /// <param name="releaseManagedResources">True if managed resources should be released also or false to leave them to the GC.</param>
        /// <remarks>This method CAN change your state...</remarks>
        protected virtual void Dispose(bool releaseManagedResources)
        {
            lock (m_Lock)
            {
                //check first off if we're already disposed
                if (this.m_IsDisposed)
                    return;  //no need to re-do it.

                //make sure nobody calls our after-change event anymore
                m_Registration.GlobalAddIn.ConfigurationChanged -= GlobalAddIn_ConfigurationUpdated;

                try
                {
                    if (m_Extension != null)
                    {
                        // An exception from the extension's Dispose is swallowed; finally still
                        // marks this instance disposed.
                        m_Extension.Dispose();
                        m_Extension = default(T);  //don't forget to dereference our object.
                    }

                    //no need for finalize, we've already disposed of it all
                    GC.SuppressFinalize(this);
                }
                catch
                {
                }
                finally
                {
                    m_IsDisposed = true;
                }
            }
        }

        #endregion IDisposable Members

        /// <summary>
        /// Invoked when the controller is first used by the client, meaning it can be initialized.
        /// </summary>
        /// <param name="newExtension">The extension that was just created.</param>
        /// <remarks>Implementations of this class should call Initialize directly with the appropriate parameters in this method before returning.</remarks>
        /// <exception cref="GarvatecException">Throws a GarvatecException is Initialize is never called or errors thrown during the process.</exception>
        protected abstract void OnInitialize(T newExtension);


        /// <summary>
        /// A method for subclasses to implement to handle when the Loupe configuration has changed.
        /// </summary>
        protected virtual void OnConfigurationChanged(object sender, EventArgs args)
        {
            //default does nothing.
        }

        /// <summary>
        /// Ensures that the controller was created and initialized properly.
        /// </summary>
        private void EnsureInitialized()
        {
            // The lock is held while the extension is constructed and initialized, so other
            // callers wait for it to finish.
            lock (m_Lock)
            {
                //NOTE: This code has deliberately been arranged to prevent a deadlock where the constructor or deserial of the Analysis session is what invokes this code.
                if (m_Extension == null)
                {
                    try
                    {
                        //create a new instance
                        T newExtension = (T)Activator.CreateInstance(m_Registration.AddInType);

                        //initialize it
                        OnInitialize(newExtension); //only set the property definitely once initialized

                        //and now that we're initialized save it.
                        m_Extension = newExtension;

                        // Subscribed only after a successful initialize, so a failed extension
                        // never gets change notices.
                        m_Registration.GlobalAddIn.ConfigurationChanged += GlobalAddIn_ConfigurationUpdated;
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to create and initialize a registered extension",
                            "An extension that was registered by an addin couldn't be safely created and initialized.  The extension will not be processed.\r\nAdd In: {0}\r\nExtension Type: {1}\r\nException: {2}\r\n",
                            m_Registration.GlobalAddIn.AddInAttribute.Caption, m_Registration.AddInType.FullName, ex.Message);

                        //and re-throw a more specific type that the client will recognize
                        throw new GarvatecAddinException(m_Registration.AddInType, "Unable to create extension", ex);
                    }
                }
            }
        }


        // ReSharper disable UnusedParameter.Local

        /// <summary>
        /// Handles the event indicating the configuration of the extension has been updated.
        /// </summary>
        /// <param name="sender">The configuration that was updated.</param>
        /// <param name="e">The event arguments.</param>
        private void GlobalAddIn_ConfigurationUpdated(object sender, EventArgs e)
        {
            // This may run on any thread, as the event's own remarks warn.
            OnConfigurationChanged(sender, e);
        }

        // ReSharper restore UnusedParameter.Local
    }
}
