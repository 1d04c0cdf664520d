using System;
using System.Drawing;
using System.Windows.Forms;

using Garvatec.Analyst.AddIn;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Provides support for an extension of the specified interface that also implements IUserInterfaceView
    /// </summary>
    public abstract class LoadedExtensionView<T> : LoadedExtension<T> where T : class, IDisposable, IUserInterfaceView
    {
        /// <summary>
        /// Held with its view-specific type so the display properties below can be read without
        /// casting the base registration.
        /// </summary>
        private readonly RegisteredExtensionViewType<T> m_ExtensionViewType;

        /// <summary>
        /// Default constructor
        /// </summary>
        protected LoadedExtensionView(RegisteredExtensionViewType<T> registeredExtensionViewType)
            : base(registeredExtensionViewType)
        {
            m_ExtensionViewType = registeredExtensionViewType;
        }

        /// <summary>
        /// The icon for this View Window.  Can be null.
        /// </summary>
        public Icon Icon
        {
            get { return m_ExtensionViewType.Icon; }
        }

        /// <summary>
        /// The label for this View Window.
        /// </summary>
        public string Label
        {
            get { return m_ExtensionViewType.Label; }
        }

        /// <summary>
        /// The extended description for this View Window.
        /// </summary>
        public string Description
        {
            get { return m_ExtensionViewType.Description; }
        }

        /// <summary>
        /// The tooltip for this View Window.
        /// </summary>
        public string ToolTip
        {
            get { return m_ExtensionViewType.ToolTip; }
        }

        /// <summary>
        /// Creates the view instance
        /// </summary>
        protected T OnCreateView()
        {
            // The add in type must have a public parameterless constructor; the result is cast to
            // T, so a type that does not implement T throws here.
            T instance = (T)Activator.CreateInstance(Registration.AddInType);

            // A view's background work returns to the thread that owns its window, so the window
            // is made here, on the thread that shows the view, before Initialize starts that work.
            Control control = instance as Control;
            if (control != null)
            {
                control.CreateControl();
            }

            // Initialization runs before the instance is handed back, so callers never get an
            // uninitialized view.
            OnInitialize(instance);
            
            return instance;
        }
    }
}
