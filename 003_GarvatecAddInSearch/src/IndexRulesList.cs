using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// List of defined indexing rules
    /// </summary>
    [Serializable]
    public class IndexRulesList : BindingList<IndexRule>
    {
        /// <summary>
        /// Add a new indexing rule to the list
        /// </summary>
        /// <param name="product"></param>
        /// <param name="application"></param>
        /// <param name="versions"></param>
        /// <param name="minSeverity"></param>
        public void Add(string product, string application, string versions, LogMessageSeverity minSeverity)
        {
            // Adding through the BindingList raises its list change notifications for bound
            // controls.
            IndexRule newRule = new IndexRule(product, application, versions, minSeverity);
            Add(newRule);
        }

        /// <summary>
        /// Finds the rule that best matches the specified parameters and returns it. Returns null if no rules match.
        /// </summary>
        /// <returns></returns>
        public IndexRule FindMatch(string product, string application, string versions)
        {
            // Returns the first rule that matches in list order, not the most specific one, so
            // rule order decides precedence: a general rule placed earlier hides a more specific
            // rule after it.
            foreach (IndexRule rule in this)
            {
                if (rule.IsMatch(product, application, versions))
                {
                    return rule;
                }
            }

            // No matching rule, or an empty list, gives null, which callers must handle.
            return null;
        }
    }
}
