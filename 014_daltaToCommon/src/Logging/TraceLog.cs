/*
 * Logs through System.Diagnostics.Trace with a settable threshold and a configurable line layout.
 * WriteInternal wraps each entry in a FormatOutputMessage and picks the Trace method by level.
 * That wrapper's ToString calls back into FormatOutput, so the text, including the timestamp, is
 * built only when ToString runs. FormatOutput and IsLevelEnabled are virtual, so a subclass can
 * change the layout or the level test.
 */
namespace daltaTo.Common.Logging
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Text;

	public class TraceLog : LogBase
	{
		private readonly string dateTimeFormat;

		/// <summary>
		/// Computed once in the constructor; a null or empty format means the default DateTime text
		/// is used.
		/// </summary>
		private readonly bool hasDateTimeFormat;

		private readonly string name;

		private readonly bool showDateTime;

		private readonly bool showLevel;

		private readonly bool showLogName;

		public TraceLog(string logName, LogLevel logLevel, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
		{
			this.name = logName;
			this.CurrentLogLevel = logLevel;
			this.showLevel = showLevel;
			this.showDateTime = showDateTime;
			this.showLogName = showLogName;
			this.dateTimeFormat = dateTimeFormat;
			this.hasDateTimeFormat = !string.IsNullOrEmpty(this.dateTimeFormat);
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public bool ShowLevel
		{
			get
			{
				return this.showLevel;
			}
		}

		public bool ShowDateTime
		{
			get
			{
				return this.showDateTime;
			}
		}

		public bool ShowLogName
		{
			get
			{
				return this.showLogName;
			}
		}

		/// <summary>
		/// Unlike the display options, this can be changed after construction, and it is read on
		/// every level check.
		/// </summary>
		public LogLevel CurrentLogLevel { get; set; }

		public string DateTimeFormat
		{
			get
			{
				return this.dateTimeFormat;
			}
		}

		public bool HasDateTimeFormat
		{
			get
			{
				return this.hasDateTimeFormat;
			}
		}

		public override bool IsTraceEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Trace); }
		}

		public override bool IsDebugEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Debug); }
		}

		public override bool IsInfoEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Info); }
		}

		public override bool IsWarnEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Warn); }
		}

		public override bool IsErrorEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Error); }
		}

		public override bool IsFatalEnabled
		{
			get { return this.IsLevelEnabled(LogLevel.Fatal); }
		}

		protected override void WriteInternal(LogLevel level, object message, Exception exception)
		{
			FormatOutputMessage formattedMessage = new FormatOutputMessage(this, level, message, exception);

			// Info, Warn, and Error or Fatal go to the matching Trace event methods; Trace, Debug
			// and any other level use plain Trace.WriteLine. The "{0}" format keeps braces inside
			// the message from being read as format items.
			switch (level)
			{
				case LogLevel.Info:
					Trace.TraceInformation("{0}", formattedMessage);
					break;
				case LogLevel.Warn:
					Trace.TraceWarning("{0}", formattedMessage);
					break;
				case LogLevel.Error:
				case LogLevel.Fatal:
					Trace.TraceError("{0}", formattedMessage);
					break;
				default:
					Trace.WriteLine(formattedMessage);
					break;
			}
		}

		protected virtual void FormatOutput(StringBuilder stringBuilder, LogLevel level, object message, Exception e)
		{
			if (stringBuilder == null)
			{
				throw new ArgumentNullException("stringBuilder");
			}

			// Layout order is timestamp, context chain, level, log name, message, then the
			// exception on a new line. With the timestamp off this gives, for example, "[A -> B]
			// [WARN]  Orders - text".
			if (this.showDateTime)
			{
				if (this.hasDateTimeFormat)
				{
					// A custom format is applied with the invariant culture, while the fallback
					// below uses DateTime's default current-culture text.
					stringBuilder.Append(
						DateTime.Now.ToString(this.dateTimeFormat, CultureInfo.InvariantCulture));
				}
				else
				{
					stringBuilder.Append(DateTime.Now);
				}

				stringBuilder.Append(" ");
			}

			if (LogContext.Current != null)
			{
				stringBuilder.AppendFormat("[{0}] ", LogContext.Current);
			}

			if (this.showLevel)
			{
				// PadRight(8) keeps the column aligned: "[INFO]" gets two trailing spaces and
				// "[ERROR]" gets one.
				stringBuilder.Append(("[" + level.ToString().ToUpper() + "]").PadRight(8));
			}

			if (this.showLogName)
			{
				stringBuilder.Append(this.name).Append(" - ");
			}

			stringBuilder.Append(message);

			if (e != null)
			{
				stringBuilder.Append(Environment.NewLine).Append(e.ToString());
			}
		}

		protected virtual bool IsLevelEnabled(LogLevel level)
		{
			var currentLevel = (int)level;
			// Compares the enum's integer values, so the threshold's numeric position decides
			// which levels pass.
			var isLevelGreaterThanLogLevel = currentLevel >= (int)this.CurrentLogLevel;
			return isLevelGreaterThanLogLevel;
		}

		/// <summary>
		/// Defers building the line until ToString is called, and keeps a reference to the outer
		/// TraceLog for its display settings.
		/// </summary>
		private class FormatOutputMessage
		{
			private readonly TraceLog outer;

			private readonly LogLevel level;

			private readonly object message;

			private readonly Exception ex;

			public FormatOutputMessage(TraceLog outer, LogLevel level, object message, Exception ex)
			{
				this.outer = outer;
				this.level = level;
				this.message = message;
				this.ex = ex;
			}

			public override string ToString()
			{
				var stringBuilder = new StringBuilder();

				outer.FormatOutput(stringBuilder, level, message, ex);

				return stringBuilder.ToString();
			}
		}
	}
}
