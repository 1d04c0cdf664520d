using System;
using System.Runtime.CompilerServices;

namespace Garvatec.Monitor
{
    /// <summary>
    /// Records failures from places (such as system event handlers) where they must not be thrown on.
    /// </summary>
    public static class ErrorNotifier
    {
        /// <summary>
        /// Records the exception as an error the program continues after.
        /// </summary>
        /// <param name="sender">The object whose handler failed, or null.</param>
        /// <param name="exception">The failure.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Notify(object sender, Exception exception)
        {
            string category = sender == null ? "Garvatec.Errors" : sender.GetType().FullName;
            Log.RecordException(1, exception, null, category, true);
        }
    }
}
