using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using DevExpress.XtraCharts;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  /// <summary>
  /// Defines additional summarization we should do on top of the analysis definition.
  /// </summary>
  [DebuggerDisplay("Caption={Caption}, Summarization={Summarization}")]
  internal class MetricAnalysisValueDefinition : INotifyPropertyChanged
  {
    #region Private Fields

    private readonly MetricAnalysisDefinition m_Definition;
    private MetricAnalysisArgumentDefinition m_Argument;
    private string m_Caption;
    private ValueSummary m_Summarization;
    private string m_Description;

    #endregion

    #region Events

    /// <summary>
    /// Event when one of our properties changes
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Construction

    /// <summary>
    /// Create the summary definition from its parent definition based on another source.
    /// </summary>
    /// <param name="baseDefinition">The containing analysis or value definition</param>
    /// <remarks>We don't allow cloning of instances because we need them to tie to specific indexes in a fashion that's captured by the Id</remarks>
    internal MetricAnalysisValueDefinition(MetricAnalysisValueDefinition baseDefinition)
    {
      m_Definition = baseDefinition.ChartDefinition;

      Clone(baseDefinition);
    }

    /// <summary>
    /// Create the summary definition that will be the base for additional user definitions for the data chart.
    /// </summary>
    /// <param name="definition">The metric definition containing this summary definition.</param>
    internal MetricAnalysisValueDefinition(MetricAnalysisDefinition definition)
    {
      Id = Guid.NewGuid();
      m_Definition = definition;
    }

    /// <summary>
    /// Create a new definition from a series definition.
    /// </summary>
    /// <param name="definition">The metric definition this instance is related to.</param>
    /// <param name="seriesDefinition">The series definition to clone these properties from, if possible.</param>
    internal MetricAnalysisValueDefinition(MetricAnalysisDefinition definition, MetricAnalysisSeriesDefinition seriesDefinition)
    {
      Id = Guid.NewGuid();
      m_Definition = definition;
      Clone(seriesDefinition);
    }

    #endregion

    #region Public methods

    public void Clone(MetricAnalysisValueDefinition source)
    {
      // Copies the Id, so the copy keeps the identity the source had in its collection.
      Id = source.Id;

      Summarization = source.Summarization;
      // The argument is translated into this definition's own argument set, because the source may
      // belong to a different MetricAnalysisDefinition.
      Argument = m_Definition.TranslateArgument(source.Argument);
    }

    /// <summary>
    /// Create a new definition from a series definition.
    /// </summary>
    /// <param name="seriesDefinition">The series definition to clone these properties from, if possible.</param>
    public void Clone(MetricAnalysisSeriesDefinition seriesDefinition)
    {
      Argument = m_Definition.TranslateArgument(seriesDefinition.Argument);
      // Relies on ChartSummary and ValueSummary sharing underlying values for the same meaning. If
      // the enums diverge, this cast silently maps to the wrong summary.
      Summarization = (ValueSummary)seriesDefinition.Summarization;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// The metric argument chosen as the value for this chart series.
    /// </summary>
    public MetricAnalysisArgumentDefinition Argument
    {
      get
      {
        return m_Argument;
      }
      set
      {
        if (Field<MetricAnalysisArgumentDefinition>.SetValue(ref m_Argument, value))
        {
          OnPropertyChanged("Argument");

          //recalculate the caption
          Caption = CalculateCaption();
        }
      }
    }

    /// <summary>
    /// A Read-only boolean indicating if this value can be tracked as a trend (either a change to seconds or against the group
    /// if a group is specified).
    /// </summary>
    public bool IsTrendable
    {
      get
      {
        //if we are counting, we are pretty straight-forward...
        //We only need a grouping value to do the count
        if (Summarization == ValueSummary.Count) return true;

        //Otherwise, we may only be trendable if we have a detail value
        return m_Argument.IsTrendable;       
      }
    }

    /// <summary>
    /// The caption for the chart series we are describing.
    /// </summary>
    public string Caption
    {
      get
      {
        return m_Caption;
      }
      set
      {
        if (Field<string>.SetValue(ref m_Caption, value))
        {
          OnPropertyChanged("Caption");
        }
      }
    }

    /// <summary>
    /// The description for this particular chart series.
    /// </summary>
    public string Description
    {
      get
      {
        return m_Description;
      }
      set
      {
        if (Field<string>.SetValue(ref m_Description, value))
        {
          OnPropertyChanged("Description");
        }
      }
    }

    /// <summary>
    /// The operation to summarize this metric chart series by.
    /// </summary>
    public ValueSummary Summarization
    {
      get
      {
        return m_Summarization;
      }
      set
      {
        if (Field<ValueSummary>.SetValue(ref m_Summarization, value))
        {
          OnPropertyChanged("Summarization");

          //recalculate the caption
          Caption = CalculateCaption();
        }
      }
    }

    /// <summary>
    /// If set, this is an explicit identifier which defines the name of the analysis summary definition.   If null or unset then there is no explicit name.
    /// </summary>
    public Guid Id { get; private set; }

    /// <summary>
    /// The metric definition that contains this value definition.
    /// </summary>
    public MetricAnalysisDefinition ChartDefinition
    {
      get { return m_Definition; }
    }

    /// <summary>
    /// Provides the index position of this value in the collection containing it.
    /// </summary>
    public int Index
    {
      get { return m_Definition.Values.IndexOf(this); }
    }
    #endregion

    #region Public Methods

    public bool IsValid(out string message)
    {
      bool isValid = true;
      message = null;
      string missingItem = null;

      if ((m_Argument == null) && (Summarization != ValueSummary.Count))
      {
        isValid = false;
        missingItem = "Value Metric Value";
      }

      if (! isValid)
      {
        message = string.Format(CultureInfo.CurrentCulture, "No {0} has been set", missingItem);
      }

      return isValid;
    }

    /// <summary>
    /// Returns an int for Count and a double for every other summary. Percentile can also return
    /// the int 0 when there are no samples, so callers must not cast the result blindly.
    /// </summary>
    public object CalculateValue(MetricAnalysisGroup analysisGroup)
    {
      string message;
      // Fails fast instead of summarizing a null Argument. Only Count is allowed to run without
      // one.
      if (!IsValid(out message)) throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Unable to determine the value for the group because {0}.", message));

      
      object resultValue = null;
      int sampleCount = 0;
      // With no included samples these seeds come back unchanged, so Min reports double.MaxValue
      // and Max reports double.MinValue instead of 0.
      double minValue = double.MaxValue;
      double maxValue = double.MinValue;
      double totalValue = 0;
      var isTimeSpanValue = m_Argument != null && m_Argument.Type == typeof (TimeSpan);

      //if what we're summarizing is a percentile, we need to keep the values for later sorting
      double[] values = new double[analysisGroup.Details.Count];

      foreach (MetricAnalysisDetail detail in analysisGroup.Details)
      {
        if (!detail.Include) continue;

        if (Summarization != ValueSummary.Count)
        {
          double sampleValue = isTimeSpanValue ? ((TimeSpan) detail.GetSampleValue(m_Argument)).TotalMilliseconds : Convert.ToDouble(detail.GetSampleValue(m_Argument));

          minValue = Math.Min(minValue, sampleValue);
          maxValue = Math.Max(maxValue, sampleValue);
          totalValue += sampleValue;
          values[sampleCount] = sampleValue;
        }

        // Excluded details never reach this line. For Count no sample value is read at all, so a
        // null Argument is allowed in that case.
        sampleCount++; //we always still have to count it.
      }

      switch (Summarization)
      {
        case ValueSummary.Count:
          resultValue = sampleCount;
          break;
        case ValueSummary.Average:
          // Guards against dividing by zero when every detail is excluded.
          double average = sampleCount == 0 ? 0 : totalValue / sampleCount;
          resultValue = average;
          break;
        case ValueSummary.Sum:
          resultValue = totalValue;
          break;
        case ValueSummary.Min:
          resultValue = minValue;
          break;
        case ValueSummary.Max:
          resultValue = maxValue;
          break;
        case ValueSummary.Percentile:
          // Nearest-rank 95th percentile over the included samples: 20 samples give index 19, read
          // from values[18]. Convert.ToInt32 rounds half to even, so 10 samples give 9.5, which
          // rounds to 10 and reads values[9], the maximum.
          int percentileIndex = Convert.ToInt32(0.95 * sampleCount);

          //Sort the values
          if (sampleCount > 0) Array.Sort(values, 0, sampleCount);

          //And get the value at the 95%ile point
          if (percentileIndex > 0)
          {
            resultValue = values[percentileIndex - 1]; //array index starts at 0
          }
          else if (sampleCount == 1)
          {
            resultValue = values[0];
          }
          else
          {
            resultValue = 0;
          }
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return resultValue;
    }

    public static string GetSummaryCaption(ValueSummary trend)
    {
      switch (trend)
      {
        case ValueSummary.Average:
          return "Average";
        case ValueSummary.Count:
          return "Count of";
        case ValueSummary.Max:
          return "Maximum";
        case ValueSummary.Min:
          return "Minimum";
        case ValueSummary.Sum:
          return "Total";
        case ValueSummary.Percentile:
          return "95th Percentile";
        default:
          throw new ArgumentOutOfRangeException("trend");
      }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Unlike the series auto-caption, this never returns null. Without a group or argument it
    /// falls back to the bare summary word, for example "Count of" or "Average".
    /// </summary>
    protected virtual string CalculateCaption()
    {
      string caption;

      if (Summarization == ValueSummary.Count)
      {
        if (ChartDefinition.GroupArgument == null)
        {
          caption = GetSummaryCaption(Summarization);
        } else
        {
          // For example, a group argument captioned "Server" gives "Count of Server".
          caption = string.Format(CultureInfo.CurrentCulture, "{0} {1}", GetSummaryCaption(Summarization), ChartDefinition.GroupArgument.Caption);
        }
      }
      else if (Argument == null)
      {
        caption = GetSummaryCaption(Summarization);
      } else
      {
        // For example, "Average Duration (ms)" when the argument has the unit caption "ms".
        caption = string.Format(CultureInfo.CurrentCulture, "{0} {1}", GetSummaryCaption(Summarization), Argument.Caption);

        //If there is a unit, append it too
        if (!String.IsNullOrEmpty(Argument.UnitCaption))
        {
          caption += string.Format(CultureInfo.CurrentCulture, " ({0})", Argument.UnitCaption);
        }
      }

      return caption;
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion


  }
}
