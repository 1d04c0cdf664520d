using System;

namespace daltaTo.Common.Logging
{
    /// <summary>
    /// A named log; each level can be asked whether it is enabled before a costly message is built.
    /// </summary>
    public interface ILog
    {
        /// <summary>Gets whether trace messages are written.</summary>
        bool IsTraceEnabled { get; }

        /// <summary>Gets whether debug messages are written.</summary>
        bool IsDebugEnabled { get; }

        /// <summary>Gets whether information messages are written.</summary>
        bool IsInfoEnabled { get; }

        /// <summary>Gets whether warnings are written.</summary>
        bool IsWarnEnabled { get; }

        /// <summary>Gets whether errors are written.</summary>
        bool IsErrorEnabled { get; }

        /// <summary>Gets whether fatal errors are written.</summary>
        bool IsFatalEnabled { get; }

        /// <summary>Writes a debug message built from a format and its arguments.</summary>
        void DebugFormat(string format, params object[] args);

        /// <summary>Writes an information message built from a format and its arguments.</summary>
        void InfoFormat(string format, params object[] args);

        /// <summary>Writes a warning built from a format and its arguments.</summary>
        void WarnFormat(string format, params object[] args);

        /// <summary>Writes an error built from a format and its arguments.</summary>
        void ErrorFormat(string format, params object[] args);

        /// <summary>Writes an error built from a format and its arguments, with the exception behind it.</summary>
        void ErrorFormat(string format, Exception exception, params object[] args);

        /// <summary>Writes a fatal error built from a format and its arguments.</summary>
        void FatalFormat(string format, params object[] args);

        /// <summary>Writes an error with the exception behind it.</summary>
        void Error(object message, Exception exception);
    }
}
