// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System.ComponentModel;

namespace DevExpress.Data
{
    /// <summary>Data of a change of the selected rows.</summary>
    public class SelectionChangedEventArgs : System.EventArgs
    {
        /// <summary>Creates data for a change of the whole selection.</summary>
        public SelectionChangedEventArgs()
            : this(CollectionChangeAction.Refresh, int.MinValue)
        {
        }

        /// <summary>Creates data for a change of one row.</summary>
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow)
        {
            Action = action;
            ControllerRow = controllerRow;
        }

        /// <summary>What changed.</summary>
        public CollectionChangeAction Action { get; private set; }

        /// <summary>The row handle that changed, int.MinValue for the whole selection.</summary>
        public int ControllerRow { get; private set; }
    }
}
