// Stand-in for the Janus WinForms suite (Janus.Windows.Common): the component that shares a visual style among controls.

using System.ComponentModel;

namespace Janus.Windows.Common
{
    /// <summary>Shares one visual style among the controls that name it.</summary>
    public class VisualStyleManager : Component
    {
        /// <summary>Gets or sets the shared style.</summary>
        public VisualStyle DefaultVisualStyle { get; set; }
    }
}
