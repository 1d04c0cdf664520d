// Stand-in for the Janus WinForms suite (Janus.Data): a condition the filter editor edits.

namespace Janus.Data
{
    /// <summary>A condition that can be edited by a filter editor and evaluated against a row.</summary>
    public interface IJanusCondition
    {
        /// <summary>Gets whether the condition takes part in filtering.</summary>
        bool Enabled { get; }
    }
}
