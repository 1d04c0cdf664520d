using System;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// One message a program logged.
    /// </summary>
    public interface ILogMessage
    {
        /// <summary>The message's unique id.</summary>
        Guid Id { get; }

        /// <summary>The message's position in the order its session recorded it.</summary>
        long Sequence { get; }

        /// <summary>The session the message belongs to.</summary>
        ISession Session { get; }

        /// <summary>When the message was recorded.</summary>
        DateTimeOffset Timestamp { get; }

        /// <summary>The severity of the message.</summary>
        LogMessageSeverity Severity { get; }

        /// <summary>The category the message was logged under.</summary>
        string CategoryName { get; }

        /// <summary>The one-line caption of the message.</summary>
        string Caption { get; }

        /// <summary>The longer description of the message.</summary>
        string Description { get; }

        /// <summary>Extra details (XML) the program attached.</summary>
        string Details { get; }

        /// <summary>True when the message carries an exception.</summary>
        bool HasException { get; }

        /// <summary>The exception the message carries, or null.</summary>
        IExceptionInfo Exception { get; }

        /// <summary>True when the class and method that logged the message are known.</summary>
        bool HasMethodInfo { get; }

        /// <summary>The class that logged the message.</summary>
        string ClassName { get; }

        /// <summary>The method that logged the message.</summary>
        string MethodName { get; }

        /// <summary>True when the source file and line that logged the message are known.</summary>
        bool HasSourceLocation { get; }

        /// <summary>The source file that logged the message.</summary>
        string FileName { get; }

        /// <summary>The line in the source file that logged the message.</summary>
        int LineNumber { get; }
    }
}
