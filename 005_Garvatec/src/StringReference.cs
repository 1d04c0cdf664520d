using System;
using System.Collections.Generic;

namespace Garvatec
{
    /// <summary>
    /// A pool of shared string instances: equal strings read from many sessions are kept once. The pool holds its
    /// strings only weakly (by hash code, so no key keeps a string alive), so a string no one else uses can be
    /// collected; <see cref="Pack"/> drops the emptied entries.
    /// </summary>
    public static class StringReference
    {
        private static readonly object s_Lock = new object();
        private static readonly Dictionary<int, List<WeakReference>> s_Strings = new Dictionary<int, List<WeakReference>>();

        /// <summary>
        /// Gets the shared instance of a string, adding this one when none is held. Null stays null.
        /// </summary>
        public static string GetReference(string value)
        {
            if (value == null)
            {
                return null;
            }
            if (value.Length == 0)
            {
                return string.Empty;
            }

            int hash = StringComparer.Ordinal.GetHashCode(value);
            lock (s_Lock)
            {
                List<WeakReference> candidates;
                if (!s_Strings.TryGetValue(hash, out candidates))
                {
                    candidates = new List<WeakReference>(1);
                    s_Strings.Add(hash, candidates);
                }

                foreach (WeakReference candidate in candidates)
                {
                    var shared = candidate.Target as string;
                    if ((shared != null) && string.Equals(shared, value, StringComparison.Ordinal))
                    {
                        return shared;
                    }
                }

                candidates.Add(new WeakReference(value));
                return value;
            }
        }

        /// <summary>
        /// Drops the entries whose strings have been collected.
        /// </summary>
        public static void Pack()
        {
            lock (s_Lock)
            {
                var emptied = new List<int>();
                foreach (KeyValuePair<int, List<WeakReference>> entry in s_Strings)
                {
                    entry.Value.RemoveAll(reference => !reference.IsAlive);
                    if (entry.Value.Count == 0)
                    {
                        emptied.Add(entry.Key);
                    }
                }
                foreach (int hash in emptied)
                {
                    s_Strings.Remove(hash);
                }
            }
        }
    }
}
