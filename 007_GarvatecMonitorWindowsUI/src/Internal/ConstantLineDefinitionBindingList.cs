/*
 * Holds one trend's constant lines as a bindable list. The copying constructor and Clone both
 * build new ConstantLineDefinition objects tied to this list's Trend, so edits to one trend's
 * lines never touch another's.
 */
using System.ComponentModel;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    internal class ConstantLineDefinitionBindingList : BindingList<ConstantLineDefinition>
    {
        internal ConstantLineDefinitionBindingList(TrendAnalysisTrendDefinition trend)
        {
            Trend = trend;
        }

        internal ConstantLineDefinitionBindingList(TrendAnalysisTrendDefinition trend, TrendAnalysisTrendDefinition sourceTrend)
        {
            this.Trend = trend;

            foreach (ConstantLineDefinition line in sourceTrend.ConstantLines)
            {
                this.Add(new ConstantLineDefinition(this.Trend, line));
            }
        }

        public TrendAnalysisTrendDefinition Trend { get; private set; }

        internal void Clone(ConstantLineDefinitionBindingList sourceLines)
        {
            // List notifications stay off while clearing and refilling. The finally block turns
            // them back on and calls ResetBindings, so bound controls get a single reset, even if
            // a copy throws.
            this.RaiseListChangedEvents = false;
            try
            {
                this.Clear();

                foreach (ConstantLineDefinition line in sourceLines)
                {
                    this.Add(new ConstantLineDefinition(this.Trend, line));
                }
            }
            finally
            {
                this.RaiseListChangedEvents = true;
                ResetBindings();
            }
        }
    }
}
