using System;
using System.Drawing;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// What every view an add-in shows inside the host has in common.
    /// </summary>
    public interface IUserInterfaceView
    {
        /// <summary>
        /// Raised when <see cref="Title"/> changes.
        /// </summary>
        event EventHandler TitleChanged;

        /// <summary>
        /// The title the host shows for the view.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// The icon the host shows for the view.
        /// </summary>
        Icon Icon { get; }
    }
}
