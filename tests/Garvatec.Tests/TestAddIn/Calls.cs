using System.Collections.Generic;

namespace Garvatec.Tests.TestAddIn
{
    /// <summary>
    /// What the add-in's extensions were asked to do, for the tests to check.
    /// </summary>
    public static class Calls
    {
        private static readonly List<string> g_Calls = new List<string>();

        /// <summary>
        /// A copy of the calls so far.
        /// </summary>
        public static IList<string> All
        {
            get
            {
                lock (g_Calls)
                {
                    return g_Calls.ToArray();
                }
            }
        }

        /// <summary>
        /// Records a call.
        /// </summary>
        public static void Record(string call)
        {
            lock (g_Calls)
            {
                g_Calls.Add(call);
            }
        }
    }
}
