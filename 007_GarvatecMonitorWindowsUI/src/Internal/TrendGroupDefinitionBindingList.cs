using System;
using System.ComponentModel;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  /// <summary>
  /// Special binding list definitino for TrendGroupDefinition objects that maintains a parent reference to the TrendAnalysisDefinition
  /// </summary>
  internal class TrendGroupDefinitionBindingList : BindingList<TrendGroupDefinition>
  {
    readonly TrendAnalysisDefinition m_Definition;

    internal TrendGroupDefinitionBindingList(TrendAnalysisDefinition definition)
    {
      m_Definition = definition;
    }

    internal TrendGroupDefinitionBindingList(TrendAnalysisDefinition definition, TrendGroupDefinitionBindingList sourceList)
    {
      m_Definition = definition;

      foreach (TrendGroupDefinition sourceDefinition in sourceList)
      {
        // Copied groups keep their source names and skip the duplicate check in Add(name,
        // caption).
        Add(new TrendGroupDefinition(m_Definition, sourceDefinition));
      }
    }

    /// <summary>
    /// Adds a new group definition to the end. Name must be unique within the Trend Analysis.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="caption"></param>
    /// <returns></returns>
    public TrendGroupDefinition Add(string name, string caption)
    {
      // An empty name is rejected with ArgumentNullException as well as a null one.
      if(string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");

      // Uniqueness ignores case, matching Contains.
      if(Contains(name))
        throw new InvalidOperationException("There is already a trend group called " + name);

      // Name is set after the constructor has assigned a GUID name, so one PropertyChanged event
      // for Name is raised before the group is in the list.
      TrendGroupDefinition reply = new TrendGroupDefinition(m_Definition)
      {
        Name = name, 
        Caption = caption,
      };

      Add(reply);

      return reply;      
    }

    /// <summary>
    /// Does this list contain any TrendGroupDefinition whose name matches the provided name?
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool Contains(string name)
    {
      if(string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");

      // Only this scan holds the lock; Add and other list changes do not, so the check and the
      // later Add are not one atomic step.
      lock (this)
      {
        foreach (TrendGroupDefinition item in this)
        {
          if(item.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            return true; //ding ding ding.
        }
      }

      return false; //Nope, didn't find a match
    }
  }
}
