using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Garvatec.Analyst.Data;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// A view an add-in shows for a whole repository.
    /// </summary>
    public interface IRepositorySummaryView : IUserInterfaceView, IDisposable
    {
        /// <summary>
        /// Raised when the selected sessions change.
        /// </summary>
        event EventHandler SelectionChanged;

        /// <summary>
        /// Raised when the view asks the host to bring it to the front.
        /// </summary>
        event EventHandler SelectView;

        /// <summary>
        /// The sessions the view works on.
        /// </summary>
        ISessionSummaryCollection SessionSummaries { get; set; }

        /// <summary>
        /// The sessions selected in the view.
        /// </summary>
        IList<ISessionSummary> SelectedItems { get; }

        /// <summary>
        /// A label describing the selected sessions.
        /// </summary>
        string SelectedItemsLabel { get; }

        /// <summary>
        /// Called once after the view is created.
        /// </summary>
        void Initialize(IRepositoryAddInContext context);

        /// <summary>
        /// Called after the add-in's configuration changed.
        /// </summary>
        void ConfigurationChanged();

        /// <summary>
        /// Called when the view becomes the one shown.
        /// </summary>
        void ActivateView();

        /// <summary>
        /// Called when another view replaces this one.
        /// </summary>
        void DeactivateView();

        /// <summary>
        /// Opens the view with the state the add-in passed when asking for it.
        /// </summary>
        void Open(object state);

        /// <summary>
        /// Reloads what the view shows.
        /// </summary>
        void RefreshData();

        /// <summary>
        /// Asks the view to close.
        /// </summary>
        /// <returns>False to keep the view open.</returns>
        bool Close(CloseReason closeReason);
    }
}
