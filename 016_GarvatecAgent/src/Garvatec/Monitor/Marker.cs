using System;

namespace Garvatec.Monitor
{
    /// <summary>
    /// A coloured flag a user can place on log messages to find them again.
    /// </summary>
    public class Marker
    {
        /// <summary>
        /// Creates a marker of the colour given.
        /// </summary>
        /// <param name="color">The colour's name in lower case (e.g. red), as the flag images are named after it.</param>
        public Marker(string color)
        {
            if (string.IsNullOrEmpty(color))
            {
                throw new ArgumentNullException("color");
            }

            Id = Guid.NewGuid();
            Color = color;
        }

        /// <summary>The marker's unique id.</summary>
        public Guid Id { get; private set; }

        /// <summary>The colour's name in lower case.</summary>
        public string Color { get; private set; }
    }
}
