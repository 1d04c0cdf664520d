// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Describes an error the grid met.</summary>
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for an exception.</summary>
        public ErrorEventArgs(Exception exception)
        {
            Exception = exception;
            ErrorMessage = (exception == null) ? null : exception.Message;
            DisplayErrorMessage = true;
        }

        /// <summary>Gets the exception.</summary>
        public Exception Exception { get; private set; }

        /// <summary>Gets the message.</summary>
        public string ErrorMessage { get; private set; }

        /// <summary>Gets or sets whether the grid shows the message.</summary>
        public bool DisplayErrorMessage { get; set; }
    }
}
