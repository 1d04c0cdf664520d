/*
 * Declares a delegate that builds a message from a format string and its arguments.
 */
using Garvatec;

namespace daltaTo.Common.Logging
{
    public delegate string FormatMessageHandler(string format, params object[] args);
}
