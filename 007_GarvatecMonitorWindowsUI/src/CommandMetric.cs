using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A metric use to track feature usage.  Automatically manages the creation of a "usage" event.
    /// </summary>
    public class CommandMetric : IDisposable
    {
        #region Private Member Variables and Constants

        //Strongly-typed Definition names
        private const string MetricTypeName = "obreVia";

        /// <summary>
        /// The type, category and counter names together form the lookup key for the metric
        /// definition, so changing any one of them registers a new definition instead of reusing
        /// the existing one.
        /// </summary>
        private const string MetricCategoryName = "Loupe.Viewer";
        private const string MetricCounterName = "Command Usage";
        private const string MetricDefinitionDescription = "Information about each time a user interface command is used";

        //Calculation variables
        private bool m_SetWaitCursor;

        private Cursor m_PriorCursor;
        private Stopwatch m_Timer;
        private TimeSpan m_Duration;
        private String m_CommandName;
        private string m_EndMessage;
        private object[] m_Args;

        //IDisposable implementation
        private bool m_Disposed;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Create the command metric providing only the command name, and not Wait Cursor or Command Start and Completion messages.
        /// </summary>
        /// <param name="commandName">The name of the command that was executed and is being measured.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CommandMetric(string commandName)
        {
            // Every public constructor turns the wait cursor on; none of them offers a way to
            // leave it off.
            Initialize(commandName, true, null, null, null);
        }

        /// <summary>
        /// Create the command metric providing the specified command name and start message.
        /// </summary>
        /// <param name="commandName">The name of the command that was executed and is being measured.</param>
        /// <param name="startMessage">The not-empty message to log when the command begins execution.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CommandMetric(string commandName, string startMessage)
        {
            Initialize(commandName, true, startMessage, null, null);
        }

        /// <summary>
        /// Create the command metric providing the specified command name and start and end messages.
        /// </summary>
        /// <param name="commandName">The name of the command that was executed and is being measured.</param>
        /// <param name="startMessage">The not-empty message to log when the command begins execution.</param>
        /// <param name="endMessage">The not-empty message to log when the command completes execution.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CommandMetric(string commandName, string startMessage, string endMessage)
        {
            Initialize(commandName, true, startMessage, endMessage, null);
        }

        /// <summary>
        /// Create the command metric providing the specified command name, start and end messages, and arguments to use to fill the start and end messages.
        /// </summary>
        /// <param name="commandName">The name of the command that was executed and is being measured.</param>
        /// <param name="startMessage">The not-empty message to log when the command begins execution.</param>
        /// <param name="endMessage">The not-empty message to log when the command completes execution.</param>
        /// <param name="args">The arguments to use to substitute in for the {1}, {2} etc. tags in the message.  Must be specified.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CommandMetric(string commandName, string startMessage, string endMessage, params object[] args)
        {
            Initialize(commandName, true, startMessage, endMessage, args);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The name of the command as provided when the CommandMetric was created.
        /// </summary>
        public string CommandName
        {
            get { return m_CommandName; }
        }

        /// <summary>
        /// The duration that the measurement was running.
        /// </summary>
        public TimeSpan Duration
        {
            get { return m_Duration; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Dispose this metric, which stops the timer and records the result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // All recording and logging happens here, so a CommandMetric that is never disposed
            // produces no usage sample and no end message.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources and optionally the managed resources.
        /// </summary>
        /// <param name="releaseManaged">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool releaseManaged)
        {
            // A second Dispose does nothing, so the command is recorded only once.
            if (!m_Disposed)
            {
                if (releaseManaged)
                {
                    try
                    {
                        //record our metrics
                        StopAndRecordMetric();

                        // When arguments were given, the end message is treated as a format string
                        // and filled with them; otherwise it is written exactly as it stands.
                        if (m_Args == null)
                        {
                            // Log the end of the operation
                            Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, null, null, null, m_EndMessage);
                        }
                        else
                        {
                            Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, null, null, null, m_EndMessage, m_Args);
                        }
                    }
                    catch
                    {
                        //just in case, shut down exceptions
                    }
                }
                
                //done with our resources
                m_Disposed = true;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Construction must never break the command it measures, so everything after the timer
        /// starts is wrapped in a catch that swallows errors.
        /// </summary>
        private void Initialize(string commandName, bool setWaitCursor, string startMessage, string endMessage, params object[] args)
        {
            //Start the timer immediately
            m_Timer = Stopwatch.StartNew();

            // A null or empty name is replaced with "Command", so log text and the metric sample
            // always have a name.
            m_CommandName = String.IsNullOrEmpty(commandName) ? "Command" : commandName;
            m_SetWaitCursor = setWaitCursor;
            // The cursor is captured before it is switched to the wait cursor, so
            // StopAndRecordMetric can put back whatever was showing, not just the default.
            m_PriorCursor = Cursor.Current;
            m_Args = args;

            try
            {
                //Log that the interactive operation has started
                if (String.IsNullOrEmpty(startMessage))
                {
                    // With no start message, the default text is built from the command name
                    // alone, and any arguments are ignored.
                    Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, null, null, null, "{0} started.", m_CommandName);
                }
                else
                {
                    if (m_Args == null)
                    {
                        Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, null, null, null, startMessage);
                    }
                    else
                    {
                        Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, null, null, null, startMessage, m_Args);
                    }
                }
                //Log when it completes
                if (String.IsNullOrEmpty(endMessage))
                {
                    // A default end message gets its name substituted now, so it contains no
                    // placeholders. The arguments passed again at Dispose then have nothing to
                    // fill.
                    m_EndMessage = String.Format(CultureInfo.CurrentCulture, "{0} completed.", m_CommandName);
                }
                else
                {
                    m_EndMessage = endMessage;
                }

                if (setWaitCursor)
                {
                    Cursor.Current = Cursors.WaitCursor;
                }
            }
            catch
            {
                //don't let this silly thing kill our app.
            }
        }

        private void StopAndRecordMetric()
        {
            // Normally the timer is set first thing in Initialize; zero is a fallback so a
            // duration always exists.
            if (m_Timer == null)
            {
                m_Duration = new TimeSpan(0);
            }
            else
            {
                m_Timer.Stop();
                m_Duration = m_Timer.Elapsed;
            }

            IMetricDefinition definition;
            EventMetricDefinition definitionObject;
            EventMetricValueDefinitionCollection definitionValues;
            // The definition is created and registered the first time and looked up after that, so
            // every command shares one definition.
            if (!Log.Metrics.TryGetValue(CommandMetric.MetricTypeName, CommandMetric.MetricCategoryName, CommandMetric.MetricCounterName, out definition))
            {
                // We need to define our performance counter - it doesn't yet exist
                definitionObject = new EventMetricDefinition(CommandMetric.MetricTypeName, CommandMetric.MetricCategoryName, CommandMetric.MetricCounterName);
                definitionObject.Description = MetricDefinitionDescription;

                //Once the definition is created, we are allowed to change the descriptions and captions to whatever we want although
                //we shouldn't have to in most cases.

                //now define the metric's values.
                definitionValues = definitionObject.Values;
                definitionValues.Add("commandname", typeof(string), "Command Name", "The user interface command that was executed.");
                definitionValues.Add("duration", typeof(TimeSpan), "Duration", "The duration the operation executed.");
                // Only the caption says milliseconds. The stored value is still a TimeSpan.
                definitionValues["duration"].UnitCaption = "Milliseconds"; // Units not yet supported by Analyst, so we just want the caption.
                // Duration is marked as the default value, so it is the one shown when the metric
                // is charted without choosing a column.
                definitionObject.DefaultValue = definitionObject.Values["duration"];

                // Register our definition and start using it
                definitionObject.Register();
            }
            else
            {
                definitionObject = (EventMetricDefinition)definition;
            }

            // Now that our metric is defined... log an event
            IMetric metric;
            EventMetric metricObject;
            // All samples go to the one metric instance under a null instance name, so commands
            // are told apart only by their commandname value.
            if (!definitionObject.Metrics.TryGetValue(null, out metric))
            {
                metricObject = new EventMetric(definitionObject);
            }
            else
            {
                metricObject = (EventMetric)metric;
            }

            EventMetricSample sample = metricObject.CreateSample();
            sample.SetValue("commandname", CommandName);
            sample.SetValue("duration", Duration);
            sample.Write();

            // The prior cursor is put back only after the sample is written. If recording throws,
            // Dispose swallows the error and the wait cursor is not restored.
            if (m_SetWaitCursor)
            {
                Cursor.Current = m_PriorCursor;
            }
        }

        #endregion
    }
}
