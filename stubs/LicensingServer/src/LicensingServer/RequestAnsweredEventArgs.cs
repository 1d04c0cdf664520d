// Stand-in license web service: what a request was answered with.
using System;

namespace LicensingServer
{
    /// <summary>
    /// Tells which operation a request asked for and how it was answered.
    /// </summary>
    public class RequestAnsweredEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments.
        /// </summary>
        public RequestAnsweredEventArgs(string operation, string description)
        {
            Operation = operation;
            Description = description;
        }

        /// <summary>
        /// The SOAP operation asked for, or null when the request was not one.
        /// </summary>
        public string Operation { get; private set; }

        /// <summary>
        /// A line saying what was asked and answered.
        /// </summary>
        public string Description { get; private set; }
    }
}
