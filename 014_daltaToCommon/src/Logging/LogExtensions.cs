/*
 * Extension methods that bracket a block of work with a start entry and a finish entry at a chosen
 * level. Each returns a TimerWrapper that can be used in a using block. It logs "Started" when
 * created and "Finished" with the elapsed time when disposed. When the level is disabled the
 * method returns null, which a using statement accepts, so no timing or formatting happens.
 */
namespace daltaTo.Common.Logging
{
	using System;
	using System.Diagnostics;

	public static class LogExtensions
	{
		public static IDisposable WarnTiming(this ILog log, string message, params object[] parameters)
		{
			if (!log.IsWarnEnabled)
			{
				return null;
			}

			return new TimerWrapper(log.WarnFormat, message, parameters);
		}

		public static IDisposable FatalTiming(this ILog log, string message, params object[] parameters)
		{
			if (!log.IsFatalEnabled)
			{
				return null;
			}

			return new TimerWrapper(log.FatalFormat, message, parameters);
		}

		public static IDisposable ErrorTiming(this ILog log, string message, params object[] parameters)
		{
			if (!log.IsErrorEnabled)
			{
				return null;
			}

			return new TimerWrapper(log.ErrorFormat, message, parameters);
		}

		public static IDisposable InfoTiming(this ILog log, string message, params object[] parameters)
		{
			if (!log.IsInfoEnabled)
			{
				return null;
			}

			return new TimerWrapper(log.InfoFormat, message, parameters);
		}

		public static IDisposable DebugTiming(this ILog log, string message, params object[] parameters)
		{
			if (!log.IsDebugEnabled)
			{
				return null;
			}

			return new TimerWrapper(log.DebugFormat, message, parameters);
		}

		/// <summary>
		/// Internal class to give us the ability to write pretty timing output to the logs
		/// </summary>
		private class TimerWrapper : IDisposable
		{
			private readonly string message;

			private readonly object[] parameters;

			private readonly LogHandler logger;

			private readonly Stopwatch stopwatch;

			/// <summary>
			/// The message is formatted with its parameters first and then passed as an argument to
			/// a fixed format, so braces in the formatted text are not parsed again.
			/// </summary>
			public TimerWrapper(LogHandler logger, string message, params object[] parameters)
			{
				this.message = message;
				this.parameters = parameters;
				this.logger = logger;
				this.logger("Started - {0}", string.Format(this.message, this.parameters));

				// Started after the start entry is written, so that write is not counted in the
				// elapsed time.
				this.stopwatch = Stopwatch.StartNew();
			}

			public void Dispose()
			{
				this.logger("Finished - {0} - {1}", string.Format(this.message, this.parameters), this.stopwatch.Elapsed);
			}
		}

		/// <summary>
		/// Matches the (format, params args) shape of ILog.WarnFormat and the other Format methods,
		/// so they can be passed as method groups.
		/// </summary>
		private delegate void LogHandler(string format, params object[] args);
	}
}
