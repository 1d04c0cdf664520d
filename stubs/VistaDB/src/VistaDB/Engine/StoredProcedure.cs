// Stand-in for the VistaDB provider: a stored procedure read from its CREATE PROCEDURE text.
// The dialect: CREATE [OR ALTER] PROCEDURE name @p type [= default] [OUTPUT], ... AS
// [BEGIN] statements; ... [END]. The body's statements are SQLite statements with @variables,
// plus DECLARE, SET, SELECT @v = ..., IF ... BEGIN ... END [ELSE BEGIN ... END] and RETURN.

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace VistaDB.Engine
{
    /// <summary>
    /// A stored procedure: its name, parameters and body.
    /// </summary>
    internal sealed class StoredProcedure
    {
        private static readonly ConcurrentDictionary<string, StoredProcedure> s_Parsed = new ConcurrentDictionary<string, StoredProcedure>(StringComparer.Ordinal);

        private StoredProcedure(string name, bool replace, List<ProcedureParameter> parameters, string body)
        {
            Name = name;
            Replace = replace;
            Parameters = parameters;
            Body = body;
        }

        /// <summary>The procedure's name.</summary>
        public string Name { get; }

        /// <summary>True if the text said CREATE OR ALTER, so an existing procedure is replaced.</summary>
        public bool Replace { get; }

        /// <summary>The declared parameters, in order.</summary>
        public List<ProcedureParameter> Parameters { get; }

        /// <summary>The statements the procedure runs.</summary>
        public string Body { get; }

        /// <summary>
        /// True if the batch is a CREATE PROCEDURE statement.
        /// </summary>
        public static bool IsDefinition(List<SqlToken> tokens)
        {
            if (tokens.Count < 2 || tokens[0].Is("CREATE") == false)
            {
                return false;
            }

            int next = 1;
            if (tokens[1].Is("OR") && tokens.Count > 3 && tokens[2].Is("ALTER"))
            {
                next = 3;
            }

            return tokens[next].Is("PROCEDURE") || tokens[next].Is("PROC");
        }

        /// <summary>
        /// Reads a procedure from its CREATE PROCEDURE text; the same text is read only once.
        /// </summary>
        public static StoredProcedure Parse(string definition)
        {
            return s_Parsed.GetOrAdd(definition, ParseCore);
        }

        private static StoredProcedure ParseCore(string definition)
        {
            List<SqlToken> tokens = SqlScanner.Tokenize(definition);
            if (IsDefinition(tokens) == false)
            {
                throw new FormatException("The text is not a CREATE PROCEDURE statement.");
            }

            bool replace = tokens[1].Is("OR");
            int index = replace ? 4 : 2;
            string name = SqlScanner.Unquote(tokens[index].Text);
            index++;

            int asIndex = SqlScanner.FindTopLevel(tokens, index, t => t.Is("AS"));
            if (asIndex < 0)
            {
                throw new FormatException("Procedure " + name + " has no AS before its body.");
            }

            // The parameter list may stand in parentheses.
            int first = index;
            int last = asIndex - 1;
            if (first <= last && tokens[first].IsSymbol('(') && tokens[last].IsSymbol(')'))
            {
                first++;
                last--;
            }

            var parameters = new List<ProcedureParameter>();
            int itemStart = first;
            while (itemStart <= last)
            {
                int comma = SqlScanner.FindTopLevel(tokens, itemStart, t => t.IsSymbol(','));
                int itemEnd = (comma < 0 || comma > last) ? last : comma - 1;
                parameters.Add(ParseParameter(definition, tokens, itemStart, itemEnd, name));
                itemStart = itemEnd + 2;
            }

            // A body wrapped whole in BEGIN ... END loses the wrapper.
            int bodyFirst = asIndex + 1;
            int bodyLast = tokens.Count - 1;
            while (bodyLast >= bodyFirst && tokens[bodyLast].IsSymbol(';'))
            {
                bodyLast--;
            }

            if (bodyFirst <= bodyLast && tokens[bodyFirst].Is("BEGIN") && SqlScanner.MatchingEnd(tokens, bodyFirst) == bodyLast)
            {
                bodyFirst++;
                bodyLast--;
            }

            string body = (bodyFirst <= bodyLast) ? definition.Substring(tokens[bodyFirst].Start, tokens[bodyLast].End - tokens[bodyFirst].Start) : string.Empty;
            return new StoredProcedure(name, replace, parameters, body);
        }

        private static ProcedureParameter ParseParameter(string definition, List<SqlToken> tokens, int first, int last, string procedureName)
        {
            if (tokens[first].Kind != SqlTokenKind.Variable)
            {
                throw new FormatException("Procedure " + procedureName + " declares a parameter without @: " + tokens[first].Text);
            }

            bool isOutput = false;
            if (tokens[last].Is("OUTPUT") || tokens[last].Is("OUT"))
            {
                isOutput = true;
                last--;
            }

            string defaultExpression = null;
            int equals = SqlScanner.FindTopLevel(tokens, first + 1, t => t.IsSymbol('='));
            int typeLast = last;
            if (equals >= 0 && equals <= last)
            {
                defaultExpression = SqlScanner.Span(definition, tokens, equals + 1, last);
                typeLast = equals - 1;
            }

            string typeName = SqlScanner.Span(definition, tokens, first + 1, typeLast);
            return new ProcedureParameter(tokens[first].VariableName, typeName, isOutput, defaultExpression);
        }
    }
}
