using System;

namespace daltaTo.Common.Extensions
{
    /// <summary>
    /// Raises events without the caller checking for subscribers.
    /// </summary>
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// Raises the event with empty arguments; does nothing when nobody subscribed.
        /// </summary>
        public static void SafeInvoke(this EventHandler handler, object sender)
        {
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }
    }
}
