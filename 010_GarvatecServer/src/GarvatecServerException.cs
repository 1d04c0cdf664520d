/*
 * Declares a serializable server exception that adds no state of its own; each constructor passes
 * its arguments straight to the GarvatecException base.
 */
using System;
using System.Runtime.Serialization;

namespace Garvatec.Server
{
	/// <summary>
	/// Generic exceptions thrown by Garvatec
	/// </summary>
	[Serializable]
    public class GarvatecServerException : GarvatecException
	{
        public GarvatecServerException()
		{
		}

        public GarvatecServerException(string message)
			: base(message)
		{
		}

        public GarvatecServerException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

        /// <summary>
        /// Used by formatter-based deserialization to rebuild the exception from its stored
        /// serialization data.
        /// </summary>
        protected GarvatecServerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

	}
}
