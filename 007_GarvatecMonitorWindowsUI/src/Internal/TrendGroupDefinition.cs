using System;
using System.ComponentModel;

using DevExpress.XtraCharts;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  /// <summary>
  /// Defines a EventProfiler Analysis grouping for Trend Analysis items.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{Name}, {Caption}")]
  internal class TrendGroupDefinition : INotifyPropertyChanged
  {
    public const ViewType DefaultViewType = ViewType.StepLine;

    private readonly object m_Lock = new object();

    private readonly TrendAnalysisDefinition m_Analysis;

    private string m_Name;
    private string m_Caption;
    private ViewType m_ViewType;
    private int m_Sequence;

    /// <summary>
    /// Raised when a property of this group changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    public TrendGroupDefinition(TrendAnalysisDefinition analysis)
    {
      m_Analysis = analysis;
      // A new GUID gives each group a unique default name until a caller assigns one.
      m_Name = Guid.NewGuid().ToString();
      ViewType = DefaultViewType;
      // Sequence is one-based and taken from the current group count, so the new group sorts last;
      // it is not renumbered when groups are removed.
      Sequence = analysis.Groups.Count + 1; //sets us to the end of the list
    }

    /// <summary>
    /// The copy shares every field with the source, including Name, but belongs to the given
    /// analysis.
    /// </summary>
    public TrendGroupDefinition(TrendAnalysisDefinition analysis, TrendGroupDefinition sourceGroup)
    {
      m_Analysis = analysis;
      // Fields are assigned directly so the copy raises no PropertyChanged events while it is
      // built.
      m_Name = sourceGroup.m_Name;
      m_Caption = sourceGroup.m_Caption;
      m_ViewType = sourceGroup.m_ViewType;
      m_Sequence = sourceGroup.m_Sequence;
    }

    /// <summary>
    /// Gets a reference to the Analysis parent of this Group definition.
    /// </summary>
    public TrendAnalysisDefinition Analysis
    {
      get { return m_Analysis; }
    }

    /// <summary>
    /// Friendly machine readable name. Must be unique within a Trend Analysis.
    /// </summary>
    public string Name
    {
      get { return m_Name; }
      set
      {
        // The change event is raised only when SetValue reports that the value actually changed.
        if (Data.Field<string>.SetValue(m_Lock, ref m_Name, value))
          OnPropertyChanged(new PropertyChangedEventArgs("Name"));
      }
    }

    /// <summary>
    /// Gets and sets the human readable caption for the group (will default to the Name if not set).
    /// </summary>
    public string Caption
    {
      get { return m_Caption; }
      set
      {
        if (Data.Field<string>.SetValue(m_Lock, ref m_Caption, value))
          OnPropertyChanged(new PropertyChangedEventArgs("Caption"));
      }
    }

    /// <summary>
    /// Gets and sets the sequence number this group is placed at within the Trend Analysis.
    /// </summary>
    public int Sequence
    {
      get { return m_Sequence; }
      set
      {
        if (Data.Field<int>.SetValue(m_Lock, ref m_Sequence, value))
          OnPropertyChanged(new PropertyChangedEventArgs("Sequence"));
      }
    }

    /// <summary>
    /// Gets and sets the default chart type for this group
    /// </summary>
    public ViewType ViewType
    {
      get { return m_ViewType; }
      set
      {
        if (Data.Field<ViewType>.SetValue(m_Lock, ref m_ViewType, value))
          OnPropertyChanged(new PropertyChangedEventArgs("ViewType"));
      }
    }

    /// <summary>
    /// Returns the group's Caption (or name, if there is no Caption) so this displays nicely in ComboBoxes
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // Caption is checked only for null, so an empty caption shows as blank rather than falling
      // back to Name.
      return Caption ?? Name;
    }

    /// <summary>
    /// Provides subclasses the ability to raise property changed events if they desire.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // The handler is copied to a local so a subscriber removed on another thread between the
      // check and the call cannot cause a null call.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }
  }
}
