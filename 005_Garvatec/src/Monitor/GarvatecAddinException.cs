namespace Garvatec.Monitor {
    using System;

    /// <summary>
    /// An exception that describes a problem loading an add-in.
    /// </summary>
    public class GarvatecAddinException : GarvatecException {
        /// <summary>
        /// Initializes a new instance of the <see cref="GarvatecAddinException"/> class.
        /// </summary>
        public GarvatecAddinException(Type addInType, String message, Exception innerException)
            : base(message, innerException) {
            // May be null if the caller does not know which add-in type failed.
            AddInType = addInType;
        }

        /// <summary>
        /// The type that was attempted to be loaded.
        /// </summary>
        /// <remarks>This is useful for reporting the type of addin that had the problem (assuming you know what plug-in type you're loading this for.)</remarks>
        public Type AddInType { get; private set; }
    }
}
