// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    /// <summary>Holds the application's skin settings on a form.</summary>
    public class DefaultLookAndFeel : Component
    {
        /// <summary>Creates the component.</summary>
        public DefaultLookAndFeel()
        {
        }

        /// <summary>Creates the component that the container disposes.</summary>
        public DefaultLookAndFeel(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>The application's settings.</summary>
        public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
    }
}
