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
  /// Defines an individual analysis series that may be displayed in one chart in multiple ways.
  /// </summary>
  [DebuggerDisplay("Caption={Caption}, Summarization={Summarization}, ViewType={ViewType}")]
  internal class MetricAnalysisSeriesDefinition : INotifyPropertyChanged
  {
    #region Private Fields

    private readonly MetricAnalysisDefinition m_Definition;
    private MetricAnalysisArgumentDefinition m_Argument;
    private string m_Caption;
    private ChartSummary m_Summarization;
    private ViewType m_ViewType;
    private bool m_ShowPointLabel;
    private string m_AutoCaption;
    #endregion

    #region Events

    /// <summary>
    /// Event when one of our properties changes
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Construction

    /// <summary>
    /// Create the chart definition from its parent definition based on another source.
    /// </summary>
    /// <param name="analysisDefinition">The containing analysis definition</param>
    /// <param name="source">The series definition to use as the original.</param>
    /// <remarks>We don't allow cloning of instances because we need them to tie to specific indexes in a fashion that's captured by the Id</remarks>
    internal MetricAnalysisSeriesDefinition(MetricAnalysisDefinition analysisDefinition, MetricAnalysisSeriesDefinition source)
    {
      m_Definition = analysisDefinition;
      // Subscribes so the auto-caption can follow GroupArgument changes. The handler stays
      // attached for as long as the parent definition lives.
      m_Definition.PropertyChanged += Definition_PropertyChanged;

      Clone(source);
    }

    /// <summary>
    /// The constructor picks a default argument only when exactly one argument is trendable. Zero
    /// or several leave Argument null and Summarization at its default.
    /// </summary>
    internal MetricAnalysisSeriesDefinition(MetricAnalysisDefinition analysisDefinition)
    {
      //start off with a new definition Id
      Id = Guid.NewGuid();
      m_Definition = analysisDefinition;
      m_Definition.PropertyChanged += Definition_PropertyChanged;

      //set our default argument as the first trendable argument (if there is one and only one).
      MetricAnalysisArgumentDefinition defaultArgument = null;
      bool hasDefaultArgument = false;
      foreach (MetricAnalysisArgumentDefinition argumentDef in analysisDefinition.Arguments)
      {
        if(argumentDef.IsTrendable)
        {
          if (defaultArgument == null) //this is the first
          {
            defaultArgument = argumentDef;
            hasDefaultArgument = true;
          }
          else //there is more than one, so there is no single default.
          {
            hasDefaultArgument = false;
          }
        }
      }

      //Do we have a default value argument?
      if (Argument == null && hasDefaultArgument)
      {
        Argument = defaultArgument;

        //and default to our default summarization for the value
        Summarization = (ChartSummary)Argument.DefaultTrend;
      }
    }

    #endregion

    #region Public Methods

    public void Clone(MetricAnalysisSeriesDefinition source)
    {
      Id = source.Id;
      Summarization = source.Summarization;
      // Setting Argument and Summarization above recalculates the auto-caption, so it is already
      // current when Caption is copied.
      Argument = m_Definition.TranslateArgument(source.Argument);
      ViewType = source.ViewType;
      ShowPointLabel = source.ShowPointLabel;

      //we clone the private value, because we do not wish to disable any auto-caption that may be in place.
      m_Caption = source.m_Caption;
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
          OnPropertyChanged("ValueIsTrendable");

          //update the auto-caption too
          RecalculateAutoCaption();
        } 
      }
    }

    /// <summary>
    /// Indicates if this series is compatible with grouping on the current metric.
    /// </summary>
    public bool ValueIsTrendable
    {
      get
      {
        //if we are counting, we are pretty straight-forward...
        //We only need a grouping value to do the count
        if (Summarization == ChartSummary.Count) return true;

        //Otherwise, we may only be trendable if we have a detail value
        return m_Argument.IsTrendable;
      }
    }

    /// <summary>
    /// An optional custom caption for this series.  If you do not set this property then a caption is automatically generated based on the current definition.
    /// </summary>
    [DefaultValue(null)]
    [Description("The caption to use for this chart series. Set to null to have a caption automatically generated for you.")]
    public string Caption
    {
      get
      {
        //if you haven't specified a caption, we'll figure it out for you...
        if (!String.IsNullOrEmpty(m_Caption)) return m_Caption;

        //OK, you wanted an auto-caption...
        return m_AutoCaption;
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
    /// The operation to summarize this metric chart series by.
    /// </summary>
    public ChartSummary Summarization
    {
      get
      {
        return m_Summarization;
      }
      set
      {
        if (Field<ChartSummary>.SetValue(ref m_Summarization, value))
        {
          OnPropertyChanged("Summarization");

          //update the auto-caption too
          RecalculateAutoCaption();
        }
      }
    }

    /// <summary>
    /// The desired view of the chart series.
    /// </summary>
    public ViewType ViewType
    {
      get
      {
        return m_ViewType;
      }
      set
      {
        if (Field<ViewType>.SetValue(ref m_ViewType, value))
        {
          OnPropertyChanged("ViewType");
        }
      }
    }

    /// <summary>
    /// True if point labels should be displayed for this chart
    /// </summary>
    public bool ShowPointLabel
    {
      get { return m_ShowPointLabel; }
      set
      {
        if(Field<bool>.SetValue(ref m_ShowPointLabel, value))
        {
          OnPropertyChanged("ShowPointLabel");
        }
      }
    }

    /// <summary>
    /// If set, this is an explicit identifier which defines the name of the analysis series definition.   If null or unset then there is no explicit name.
    /// </summary>
    public Guid Id { get; private set; }

    /// <summary>
    /// The metric definition that contains this series definition.
    /// </summary>
    public MetricAnalysisDefinition ChartDefinition
    {
      get { return m_Definition; }
    }

    /// <summary>
    /// Provides the index position of this series in the collection containing it.
    /// </summary>
    public int Index
    {
      get {return m_Definition.Series.IndexOf(this);}
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Checks to see if this series definition is valid.
    /// </summary>
    /// <param name="message">Set to a message explaining why the item is invalid.</param>
    /// <returns>True if it is valid, false if invalid.  When false the message parameter will be set with an explanation.</returns>
    public bool IsValid(out string message)
    {
      bool isValid = true;
      message = null;
      string missingItem = null;

      if ((m_Argument == null) && (Summarization != ChartSummary.Count))
      {
        isValid = false;
        missingItem = "Value Metric Value";
      }

      if (!isValid)
      {
        message = string.Format(CultureInfo.CurrentCulture, "No {0} has been set", missingItem);
      }

      return isValid;
      
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Throws for any ChartSummary not listed here, which would surface from the Argument or
    /// Summarization setters.
    /// </summary>
    private static string SummaryCaption(ChartSummary trend)
    {
      switch (trend)
      {
        case ChartSummary.Average:
          return "Average";
        case ChartSummary.Count:
          return "Number of";
        case ChartSummary.Max:
          return "Maximum";
        case ChartSummary.Min:
          return "Minimum";
        case ChartSummary.Sum:
          return "Total";
        case ChartSummary.Percentile:
          return "95th Percentile";
        default:
          throw new ArgumentOutOfRangeException("trend");
      }
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    private void RecalculateAutoCaption()
    {
      string autoCaption;

      // A count caption depends only on the group argument, so with no group the caption is null,
      // not the bare "Number of" word.
      if (Summarization == ChartSummary.Count)
      {
        if(m_Definition.GroupArgument == null)
        {
          autoCaption = null;
        } else
        {
          autoCaption = "Count of " + m_Definition.GroupArgument.Caption;
        }
      }
      else if(m_Argument == null)
      {
        autoCaption = null;
      } else
      {
        autoCaption = string.Format(CultureInfo.CurrentCulture, "{0} {1}", SummaryCaption(m_Summarization), m_Argument.Caption);

        //If there is a unit, append it too
        if(!String.IsNullOrEmpty(m_Argument.UnitCaption))
        {
          autoCaption += string.Format(CultureInfo.CurrentCulture, " ({0})", m_Argument.UnitCaption);
        }
      }

      if(autoCaption != m_AutoCaption)
      {
        m_AutoCaption = autoCaption;

        //If our previous auto caption was visible instead of an explicit caption, then make sure we let our listeners know.
        if(String.IsNullOrEmpty(m_Caption))
        {
          OnPropertyChanged("Caption");
        }
      }
    }
    #endregion

    #region Event handlers

    private void Definition_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "GroupArgument":
          //Update our auto-caption
          RecalculateAutoCaption();
          break;
      }
    }

    #endregion
  }
}
