using System;
using System.Globalization;

namespace daltaTo.Common.Logging
{
    /// <summary>
    /// Base of the logs: checks the level, builds the message and hands it to
    /// <see cref="WriteInternal"/>, so a log only says which levels it writes and where to.
    /// </summary>
    public abstract class LogBase : ILog
    {
        /// <summary>Gets whether trace messages are written.</summary>
        public abstract bool IsTraceEnabled { get; }

        /// <summary>Gets whether debug messages are written.</summary>
        public abstract bool IsDebugEnabled { get; }

        /// <summary>Gets whether information messages are written.</summary>
        public abstract bool IsInfoEnabled { get; }

        /// <summary>Gets whether warnings are written.</summary>
        public abstract bool IsWarnEnabled { get; }

        /// <summary>Gets whether errors are written.</summary>
        public abstract bool IsErrorEnabled { get; }

        /// <summary>Gets whether fatal errors are written.</summary>
        public abstract bool IsFatalEnabled { get; }

        /// <summary>Writes a debug message built from a format and its arguments.</summary>
        public virtual void DebugFormat(string format, params object[] args)
        {
            if (IsDebugEnabled)
            {
                WriteInternal(LogLevel.Debug, Format(format, args), null);
            }
        }

        /// <summary>Writes an information message built from a format and its arguments.</summary>
        public virtual void InfoFormat(string format, params object[] args)
        {
            if (IsInfoEnabled)
            {
                WriteInternal(LogLevel.Info, Format(format, args), null);
            }
        }

        /// <summary>Writes a warning built from a format and its arguments.</summary>
        public virtual void WarnFormat(string format, params object[] args)
        {
            if (IsWarnEnabled)
            {
                WriteInternal(LogLevel.Warn, Format(format, args), null);
            }
        }

        /// <summary>Writes an error built from a format and its arguments.</summary>
        public virtual void ErrorFormat(string format, params object[] args)
        {
            ErrorFormat(format, (Exception)null, args);
        }

        /// <summary>Writes an error built from a format and its arguments, with the exception behind it.</summary>
        public virtual void ErrorFormat(string format, Exception exception, params object[] args)
        {
            if (IsErrorEnabled)
            {
                WriteInternal(LogLevel.Error, Format(format, args), exception);
            }
        }

        /// <summary>Writes a fatal error built from a format and its arguments.</summary>
        public virtual void FatalFormat(string format, params object[] args)
        {
            if (IsFatalEnabled)
            {
                WriteInternal(LogLevel.Fatal, Format(format, args), null);
            }
        }

        /// <summary>Writes an error with the exception behind it.</summary>
        public virtual void Error(object message, Exception exception)
        {
            if (IsErrorEnabled)
            {
                WriteInternal(LogLevel.Error, message, exception);
            }
        }

        /// <summary>Writes one message that has passed the level check.</summary>
        protected abstract void WriteInternal(LogLevel level, object message, Exception exception);

        private static string Format(string format, object[] args)
        {
            // Without arguments the text is taken as it is, so braces in it need no escaping.
            return args == null || args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
