using System;

namespace Garvatec.Monitor
{
    /// <summary>
    /// A marker as placed on one log message.
    /// </summary>
    public class DataMarker
    {
        /// <summary>
        /// Places the marker given.
        /// </summary>
        public DataMarker(Marker marker)
        {
            if (marker == null)
            {
                throw new ArgumentNullException("marker");
            }

            Marker = marker;
        }

        /// <summary>The marker placed.</summary>
        public Marker Marker { get; private set; }
    }
}
