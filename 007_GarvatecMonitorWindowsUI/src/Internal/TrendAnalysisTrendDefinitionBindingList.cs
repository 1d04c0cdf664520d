using System;
using System.ComponentModel;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  /// <summary>
  /// A EventProfiler Analysis-specific list binding implementation for TrendAnalysisTrendDefinitions.
  /// </summary>
  internal class TrendAnalysisTrendDefinitionBindingList : BindingList<TrendAnalysisTrendDefinition>
  {
    /// <summary>
    /// Every trend created through this list is bound to this analysis, so the copy constructor and
    /// both Add overloads pass it to each new trend.
    /// </summary>
    readonly TrendAnalysisDefinition m_Definition;

    public TrendAnalysisTrendDefinitionBindingList(TrendAnalysisDefinition definition)
    {
      m_Definition = definition;
    }

    internal TrendAnalysisTrendDefinitionBindingList(TrendAnalysisDefinition definition, TrendAnalysisTrendDefinitionBindingList sourceList)
    {
      m_Definition = definition;

      // Each source trend is rebuilt against the new analysis rather than shared, so edits to the
      // copy do not reach the source list.
      foreach (TrendAnalysisTrendDefinition sourceDefinition in sourceList)
      {
        base.Add(new TrendAnalysisTrendDefinition(m_Definition, sourceDefinition));
      }
    }

    /// <summary>
    /// This hides rather than overrides the base Add, so a caller holding the list as BindingList
    /// still gets the base method.
    /// </summary>
    public new TrendAnalysisTrendDefinition Add(Garvatec.Analyst.Data.IMetric metric)
    {
      TrendAnalysisTrendDefinition reply = new TrendAnalysisTrendDefinition(m_Definition, metric);

      base.Add(reply);

      return reply;      
    }

    //makes it easy to add things based on getting back a definition entry

    /// <summary>
    /// Adds the specified trend and returns a reference that can be used to set additional properties.
    /// </summary>
    /// <param name="metric"></param>
    /// <param name="metricValueDefinition"></param>
    /// <param name="visible"></param>
    /// <param name="interval"></param>
    /// <param name="intervals"></param>
    /// <returns></returns>
    public TrendAnalysisTrendDefinition Add(Analyst.Data.IMetric metric, Analyst.Data.IEventMetricValueDefinition metricValueDefinition, bool visible, Analyst.Data.MetricSampleInterval interval, int intervals)
    {
      // Description is read from metricValueDefinition, so a null value definition throws here
      // before anything is added.
      TrendAnalysisTrendDefinition reply = new TrendAnalysisTrendDefinition(m_Definition, metric)
      {
        Description = metricValueDefinition.Description,
        MetricValueDefinition = metricValueDefinition,
        Visible = visible,
        Intervals = intervals,
        Interval = interval
      };

      base.Add(reply);

      return reply;
    }

    /// <summary>
    /// Does this list contain any TrendAnalysisTrendDefinition whose name matches the provided name (case insensitive)?
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool Contains(string name)
    {
      foreach (TrendAnalysisTrendDefinition item in this)
      {
        // Names are compared ignoring case, so "CPU" and "cpu" count as duplicates; a trend with a
        // null Name would throw here.
        if (item.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
          return true; //ding ding ding.
      }

      return false; //Nope, didn't find a match
    }
  }
}
