using System;
using System.Collections.Generic;
using System.Text;

namespace Garvatec.AddIn.Search.Internal
{
    /// <summary>
    /// One search request: the text to find, the parts of a message to look in, the time range and how many results
    /// to return. Searches are told apart by reference, so each request is a new object.
    /// </summary>
    internal class SearchArguments
    {
        /// <summary>
        /// Creates a search request.
        /// </summary>
        /// <param name="criteria">The text the user entered.</param>
        /// <param name="element">The parts of a message to search.</param>
        /// <param name="maxResults">The most results to return.</param>
        /// <param name="sessionId">The session to search within, or null for all.</param>
        /// <param name="rangeStart">The earliest time of a match, or null for no limit.</param>
        /// <param name="rangeEnd">The latest time of a match, or null for no limit.</param>
        public SearchArguments(string criteria, LogDataElement element, int maxResults, Guid? sessionId, DateTimeOffset? rangeStart, DateTimeOffset? rangeEnd)
        {
            Criteria = criteria;
            Element = element;
            MaxResults = maxResults;
            SessionId = sessionId;
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;
        }

        /// <summary>The text the user entered.</summary>
        public string Criteria { get; private set; }

        /// <summary>The parts of a message to search.</summary>
        public LogDataElement Element { get; private set; }

        /// <summary>The most results to return.</summary>
        public int MaxResults { get; private set; }

        /// <summary>The session to search within, or null for all.</summary>
        public Guid? SessionId { get; private set; }

        /// <summary>The earliest time of a match, or null for no limit.</summary>
        public DateTimeOffset? RangeStart { get; private set; }

        /// <summary>The latest time of a match, or null for no limit.</summary>
        public DateTimeOffset? RangeEnd { get; private set; }

        /// <summary>
        /// The criteria as a SQL Server full-text search condition (the argument of CONTAINS): each word and each
        /// "quoted phrase" becomes a quoted term (a trailing * makes a prefix term), AND, OR and NOT are kept as
        /// operators, and terms without an operator between them must all be found.
        /// </summary>
        public string FullTextSearchQuery
        {
            get
            {
                List<string> tokens = Tokenize(Criteria);
                StringBuilder condition = new StringBuilder();
                bool lastWasTerm = false;
                foreach (string token in tokens)
                {
                    string upper = token.ToUpperInvariant();
                    bool isOperator = (upper == "AND") || (upper == "OR") || (upper == "NOT");
                    if (isOperator)
                    {
                        // An operator needs a term before it; NOT alone after a term means AND NOT.
                        if (lastWasTerm == false)
                        {
                            continue;
                        }

                        condition.Append(' ').Append(upper == "NOT" ? "AND NOT" : upper);
                        lastWasTerm = false;
                        continue;
                    }

                    if (lastWasTerm)
                    {
                        condition.Append(" AND");
                    }

                    if (condition.Length > 0)
                    {
                        condition.Append(' ');
                    }

                    // Quotes inside a term are doubled, the full-text grammar's escape.
                    condition.Append('"').Append(token.Replace("\"", "\"\"")).Append('"');
                    lastWasTerm = true;
                }

                // A trailing operator has nothing to apply to.
                string result = condition.ToString();
                foreach (string dangling in new[] { " AND NOT", " AND", " OR" })
                {
                    if (lastWasTerm == false && result.EndsWith(dangling, StringComparison.Ordinal))
                    {
                        result = result.Substring(0, result.Length - dangling.Length);
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The text the user entered, as the search's status names it.
        /// </summary>
        public override string ToString()
        {
            return Criteria;
        }

        /// <summary>
        /// Splits the criteria into words and quoted phrases (without their quotes).
        /// </summary>
        private static List<string> Tokenize(string criteria)
        {
            List<string> tokens = new List<string>();
            if (string.IsNullOrEmpty(criteria))
            {
                return tokens;
            }

            int index = 0;
            while (index < criteria.Length)
            {
                if (char.IsWhiteSpace(criteria[index]))
                {
                    index++;
                    continue;
                }

                int end;
                if (criteria[index] == '"')
                {
                    end = criteria.IndexOf('"', index + 1);
                    if (end < 0)
                    {
                        end = criteria.Length;
                    }

                    string phrase = criteria.Substring(index + 1, end - index - 1).Trim();
                    if (phrase.Length > 0)
                    {
                        tokens.Add(phrase);
                    }

                    index = end + 1;
                    continue;
                }

                end = index;
                while ((end < criteria.Length) && (char.IsWhiteSpace(criteria[end]) == false) && (criteria[end] != '"'))
                {
                    end++;
                }

                tokens.Add(criteria.Substring(index, end - index));
                index = end;
            }

            return tokens;
        }
    }
}
