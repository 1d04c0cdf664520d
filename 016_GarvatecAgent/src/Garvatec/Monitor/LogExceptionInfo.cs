using System;
using System.Collections.Generic;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// An exception as a session file keeps it: its type, message, source and stack trace, then its inner exception.
    /// </summary>
    public class LogExceptionInfo : IExceptionInfo
    {
        /// <summary>
        /// Creates the record of one exception in a chain.
        /// </summary>
        public LogExceptionInfo(string typeName, string message, string source, string stackTrace, LogExceptionInfo innerException)
        {
            TypeName = typeName;
            Message = message;
            Source = source;
            StackTrace = stackTrace;
            InnerException = innerException;
        }

        /// <summary>The full name of the exception's type.</summary>
        public string TypeName { get; private set; }

        /// <summary>The exception's message.</summary>
        public string Message { get; private set; }

        /// <summary>The exception's source.</summary>
        public string Source { get; private set; }

        /// <summary>The exception's stack trace.</summary>
        public string StackTrace { get; private set; }

        /// <summary>The exception that caused this one, or null.</summary>
        public LogExceptionInfo InnerException { get; private set; }

        IExceptionInfo IExceptionInfo.InnerException
        {
            get { return InnerException; }
        }

        /// <summary>
        /// Records an exception and its chain of inner exceptions, or returns null for none.
        /// </summary>
        internal static LogExceptionInfo FromException(Exception exception)
        {
            if (exception == null)
            {
                return null;
            }

            return new LogExceptionInfo(exception.GetType().FullName, exception.Message, exception.Source, exception.StackTrace, FromException(exception.InnerException));
        }

        /// <summary>
        /// Writes the chain starting at the exception given (which may be null) as a count then each link.
        /// </summary>
        internal static void WriteChain(BinaryWriter writer, LogExceptionInfo exception)
        {
            List<LogExceptionInfo> chain = new List<LogExceptionInfo>();
            for (LogExceptionInfo current = exception; current != null; current = current.InnerException)
            {
                chain.Add(current);
            }

            writer.Write(chain.Count);
            foreach (LogExceptionInfo link in chain)
            {
                BinaryFormat.WriteString(writer, link.TypeName);
                BinaryFormat.WriteString(writer, link.Message);
                BinaryFormat.WriteString(writer, link.Source);
                BinaryFormat.WriteString(writer, link.StackTrace);
            }
        }

        /// <summary>
        /// Reads a chain written by <see cref="WriteChain"/>, returning its outermost exception or null.
        /// </summary>
        internal static LogExceptionInfo ReadChain(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            string[][] links = new string[count][];
            for (int index = 0; index < count; index++)
            {
                links[index] = new[] { BinaryFormat.ReadString(reader), BinaryFormat.ReadString(reader), BinaryFormat.ReadString(reader), BinaryFormat.ReadString(reader) };
            }

            // Built from the innermost outwards, since each link holds the one it wraps.
            LogExceptionInfo result = null;
            for (int index = count - 1; index >= 0; index--)
            {
                result = new LogExceptionInfo(links[index][0], links[index][1], links[index][2], links[index][3], result);
            }

            return result;
        }
    }
}
