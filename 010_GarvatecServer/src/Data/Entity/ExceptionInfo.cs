/*
 * Stores one exception linked to a log event by LogEventId, with Sequence ordering it among that
 * event's exceptions. Message and stack trace are CompressedString values, created empty by the
 * constructor.
 */
using System;

namespace Garvatec.Server.Data.Entity
{
    public class ExceptionInfo
    {
        public ExceptionInfo()
        {
            StackTrace = new CompressedString();
            Message = new CompressedString();
        }

        public Guid Id { get; set; }
        public Guid LogEventId { get; set; }
        public int Sequence { get; set; }
        public string TypeName { get; set; }
        public string Source { get; set; }
        public CompressedString StackTrace { get; set; }
        public CompressedString Message { get; set; }
        public virtual LogEvent LogEvent { get; set; }
    }
}
