/*
 * Adapts LogBase to an external Log.WriteMessage call. Each IsXxxEnabled property compares the
 * requested level with a threshold fixed at construction. Each write maps the level to a
 * LogMessageSeverity, adds the current LogContext chain when one is active, and queues the message
 * text with any exception.
 */
using System;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace daltaTo.Common.Logging
{
	internal class GarvatecLog : LogBase
	{
		/// <summary>
		/// Threshold set once in the constructor; a level is enabled when it compares at or above
		/// this value.
		/// </summary>
		private readonly LogLevel logLevel;
		private readonly string logName = string.Empty;

		public GarvatecLog(string logName, LogLevel logLevel)
		{
			this.logName = logName;
			this.logLevel = logLevel;
		}

		public override bool IsDebugEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Debug); }
		}

		public override bool IsErrorEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Error); }
		}

		public override bool IsFatalEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Fatal); }
		}

		public override bool IsInfoEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Info); }
		}

		public override bool IsTraceEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Trace); }
		}


		public override bool IsWarnEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Warn); }
		}

		protected override void WriteInternal(LogLevel level, object message, Exception exception)
		{
			// Stays null when no LogContext is active, so no context prefix is passed.
			string context = null;

			if (LogContext.Current != null)
			{
				 context = string.Format("Logging Context: [{0}] ", LogContext.Current);
			}

			// The entry is written in LogWriteMode.Queued, and the message object is reduced to
			// its ToString text before the call.
			Log.WriteMessage(
				MapToLogMessageSeverity(level),
				LogWriteMode.Queued,
				3,
				exception,
				context,
				message.ToString(),
				null);
		}

		private static LogMessageSeverity MapToLogMessageSeverity(LogLevel level)
		{
			// Trace and Debug both become Verbose, and any level without its own case also falls
			// back to Verbose.
			switch (level)
			{
				case LogLevel.Trace:
				case LogLevel.Debug:
					return LogMessageSeverity.Verbose;
				case LogLevel.Error:
					return LogMessageSeverity.Error;
				case LogLevel.Fatal:
					return LogMessageSeverity.Critical;
				case LogLevel.Info:
					return LogMessageSeverity.Information;
				case LogLevel.Warn:
					return LogMessageSeverity.Warning;
				default:
					return LogMessageSeverity.Verbose;
			}
		}

		private bool IsLevelEnabled(LogLevel level)
		{
			return level >= this.logLevel;
		}
	}
}
