using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data.Internal
{
    /// <summary>
    /// A Log Write decorator that times and records a duration for a given operation.
    /// </summary>
    internal class RepositoryMetric : IDisposable
    {
        private Stopwatch m_Timer;                  // Stopwatch used to time execution
        private TimeSpan m_Duration;                // The actual elapsed time - correctly handles sub-millisecond durations
        private string m_OperationName;             // A name associated with this operation.
        private string m_EndMessage;                // The message to use for the Log Write
        private object[] m_Args;                    // The arguments to the message.
        private bool m_Disposed;
        private bool m_RecordData;
        private string m_RepositoryType;
        private string m_RepositoryName;
        private string m_RepositoryDescription;

        /// <summary>
        /// Create a Log Write Decorator to both time and record a particular message
        /// </summary>
        /// <param name="repository">The repository being worked with</param>
        /// <param name="operationName">The name of the operation to associate with these messages</param>
        /// <param name="recordingEnabled">Recording of metrics is enabled so record metrics</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RepositoryMetric (IPersistentRepository repository, string operationName, bool recordingEnabled)
        {
            Initialize(repository, operationName, recordingEnabled, null, null, null);
        }

        /// <summary>
        /// Create a Log Write Decorator to both time and record a particular message
        /// </summary>
        /// <param name="repository">The repository being worked with</param>
        /// <param name="operationName">The name of the operation to associate with these messages</param>
        /// <param name="recordingEnabled">Recording of metrics is enabled so record metrics</param>
        /// <param name="startMessage">The starting message for this operation</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RepositoryMetric (IPersistentRepository repository, string operationName, bool recordingEnabled, string startMessage)
        {
            Initialize(repository, operationName, recordingEnabled, startMessage, null, null);
        }

        /// <summary>
        /// Create a Log Write Decorator to both time and record a particular message
        /// </summary>
        /// <param name="repository">The repository being worked with</param>
        /// <param name="operationName">The name of the operation to associate with these messages</param>
        /// <param name="recordingEnabled">Recording of metrics is enabled so record metrics</param>
        /// <param name="startMessage">The starting message for this operation</param>
        /// <param name="endMessage">The ending message for the operation</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RepositoryMetric (IPersistentRepository repository, string operationName, bool recordingEnabled, string startMessage, string endMessage)
        {
            Initialize(repository, operationName, recordingEnabled, startMessage, endMessage, null);
        }

        /// <summary>
        /// Create a Log Write Decorator to both time and record a particular message
        /// </summary>
        /// <param name="repository">The repository being worked with</param>
        /// <param name="operationName">The name of the operation to associate with these messages</param>
        /// <param name="recordingEnabled">Recording of metrics is enabled so record metrics</param>
        /// <param name="startMessage">The starting message for this operation</param>
        /// <param name="endMessage">The ending message for the operation</param>
        /// <param name="args">Any message arguments for the start and end messages</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RepositoryMetric(IAnalystRepository repository, string operationName, bool recordingEnabled, string startMessage, string endMessage, params object[] args)
        {
            Initialize(repository, operationName, recordingEnabled, startMessage, endMessage, args);
        }

        /// <summary>
        /// Common method to initialize the properties of this object
        /// </summary>
        /// <param name="repository">The repository being worked with</param>
        /// <param name="operationName">The name of the operation to associate with these messages</param>
        /// <param name="recordingEnabled">Recording of metrics is enabled so record metrics</param>
        /// <param name="startMessage">The starting message for this operation</param>
        /// <param name="endMessage">The ending message for the operation</param>
        /// <param name="args">Any message arguments for the start and end messages</param>
        private void Initialize(IAnalystRepository repository, string operationName, bool recordingEnabled, string startMessage, string endMessage, params object[] args)
        {
            m_RecordData = recordingEnabled;
            // The timer starts before anything else so the measured duration includes the start
            // message write below.
            m_Timer = Stopwatch.StartNew();

            // A null repository is allowed; name, description and type then stay null in the
            // recorded sample.
            if (repository != null)
            {
                // A package is checked before a repository, so a type that is both gets reported
                // as "Package".
                Package package = repository as Package;
                if (package != null)
                {   //it's actually a package!
                    m_RepositoryType = "Package";   //means nothing, but it's how the UI knows it's a package.
                }
                else
                {
                    // Anything that is neither a package nor a repository leaves the type null,
                    // and the recorded sample then carries a null repository type.
                    Repository repo = repository as Repository;
                    if (repo != null)
                        m_RepositoryType = repo.PathType.ToString();
                }

                m_RepositoryName = repository.Name;
                m_RepositoryDescription = repository.Description;
            }

            m_OperationName = operationName;
            m_Args = args;
            // Message writes are wrapped so a logging failure never breaks the operation being
            // timed.
            try
            {
                // Without a start message a default one naming the operation is used; the args
                // apply only to a caller-supplied message.
                if (string.IsNullOrEmpty(startMessage))
                {
                    // Messages are written only when recording is enabled, though the timer always
                    // runs.
                    if (m_RecordData)
                        Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, (Exception) null, (string) null, (string) null, "Repository Operation {0} started.", new object[] { operationName});
                }
                else if (m_Args == null)
                {
                    if (m_RecordData)
                        Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, (Exception) null, (string) null, (string) null, startMessage);
                }
                else
                {
                    if (m_RecordData)
                        Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, (Exception) null, (string) null, (string) null, startMessage, m_Args);
                }

                // The end message is fixed here, once. For an operation named "Open" the default
                // reads "Repository Operation Open completed."
                if (string.IsNullOrEmpty(endMessage) == true)
                    m_EndMessage = string.Format(CultureInfo.CurrentCulture, "Repository Operation {0} completed.", new object[] { operationName});
                else
                    m_EndMessage = endMessage;
            }
            catch
            {   //just squelch everything - logging only failure
            }
        }

        // Stops the timer, calculates the duration, and records the Metric publication
        private void StopAndRecordMetric()
        {
            // A null timer gives a zero duration instead of an exception.
            if (m_Timer == null)
            {
                m_Duration = new TimeSpan(0);
            }
            else
            {
                m_Timer.Stop();
                m_Duration = m_Timer.Elapsed;
            }

            // With recording disabled the duration is still measured and readable through
            // Duration, but no sample is written.
            if (m_RecordData)
            {   //just record that this specific instance of this Metric got recorded.
                IMetricDefinition metricDef;
                EventMetricDefinition eventMetricDef;

                // The event metric definition is looked up first and only built and registered
                // when absent, so every instance shares one definition.
                if (Garvatec.Monitor.Log.Metrics.TryGetValue("obreVia", "Loupe.Data", "Repository", out metricDef) == false)
                {
                    eventMetricDef = new EventMetricDefinition("obreVia", "Loupe.Data", "Repository");
                    eventMetricDef.Description = "Information about each time a repository operation is performed";
                    EventMetricValueDefinitionCollection values = (EventMetricValueDefinitionCollection) eventMetricDef.Values;
                    values.Add("operationname", typeof(string), "Operation Name", "The operation that was executed.");
                    values.Add("duration", typeof(TimeSpan), "Duration", "The duration the operation executed.");
                    ((EventMetricValueDefinition) eventMetricDef.Values["duration"]).UnitCaption = "Milliseconds";
                    // Duration is the default value, so it is what gets plotted unless another
                    // value is chosen.
                    eventMetricDef.DefaultValue = eventMetricDef.Values["duration"];
                    values.Add("repositorydescription", typeof(string), "Repository Description", "The description of the repository that was being worked with.");
                    values.Add("repositoryname", typeof(string), "Repository Name", "The unique name of the repository that was being worked with.");
                    values.Add("repositorytype", typeof(string), "Repository Type", "The type of repository that was being worked with.");
                    // Register may hand back a different definition object than the one built
                    // here, so its return value is kept.
                    eventMetricDef = eventMetricDef.Register();
                }
                else
                    eventMetricDef = (EventMetricDefinition) metricDef;

                IMetric metricInstance;
#pragma warning disable 618
                // All samples go to the single metric instance with a null instance name, which is
                // created on first use.
                if (((MetricCollection)eventMetricDef.Metrics).TryGetValue((string) null, out metricInstance) == false)
#pragma warning restore
                    metricInstance = new EventMetric(eventMetricDef, (string) null);

                EventMetricSample sample = ((EventMetric) metricInstance).CreateSample();
                // These value names must match the names added to the definition above.
                sample.SetValue("operationname", OperationName);
                sample.SetValue("duration", Duration);
                sample.SetValue("repositorydescription", RepositoryDescription);
                sample.SetValue("repositoryname", RepositoryName);
                sample.SetValue("repositorytype", RepositoryType);
                sample.Write();
            }
        }

        /// <summary>
        /// Called by internal methods when it is time to shut thigns down and bail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Disposing is what stops the timer and writes the metric and end message; an instance
            // that is never disposed records nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <para>Destroy this instance of the class <see cref="RepositoryMetric"/>.</para>
        /// </summary>
        /// <param name="releaseManaged">Release managed resources.</param>
        protected virtual void Dispose(bool releaseManaged)
        {
            // The guard ensures the metric and end message are written only once, even if Dispose
            // is called again.
            if (!m_Disposed)
            {
                if (releaseManaged)
                {
                    //prepare to shut down.
                    try
                    {
                        // The metric is recorded before the end message, so the measured duration
                        // does not include the end message write.
                        StopAndRecordMetric();

                        //now write an end message for this operation
                        if (m_RecordData)
                        {
                            // The start args are reused, so the end message is expected to use the
                            // same placeholders as the start message.
                            if (m_Args == null)
                                Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, (Exception) null, (string) null, (string) null, m_EndMessage);
                            else
                                Log.WriteMessage(LogMessageSeverity.Verbose, LogWriteMode.Queued, 2, (Exception) null, (string) null, (string) null, m_EndMessage, m_Args);
                        }
                    }
                    catch
                    {   //squelch eveything
                    }
                }
               
                //no unmanged resources here to clean up.
                m_Disposed = true;
            }
        }

        /// <summary>
        /// The duration of the operation.
        /// </summary>
        public TimeSpan Duration
        {
            get { return m_Duration; }
        }

        /// <summary>
        /// The name of the operation.
        /// </summary>
        public string OperationName
        {
            get { return m_OperationName; }
        }

        /// <summary>
        /// The type of repository this was for.
        /// </summary>
        public string RepositoryType
        {
            get
            {
                return m_RepositoryType;
            }
        }

        /// <summary>
        /// The name of the repository this was for.
        /// </summary>
        public string RepositoryName
        {
            get
            {
                return m_RepositoryName;
            }
        }

        /// <summary>
        /// The description of the repository this was for.
        /// </summary>
        public string RepositoryDescription
        {
            get
            {
                return m_RepositoryDescription;
            }
        }
    }
}
