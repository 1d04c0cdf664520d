// Stand-in for the VistaDB provider: reads SQL text into tokens and statements. Comments are
// dropped; BEGIN ... END and CASE ... END are kept whole when statements are split on ';'.

using System;
using System.Collections.Generic;

namespace VistaDB.Engine
{
    /// <summary>
    /// Reads SQL text into tokens and statements.
    /// </summary>
    internal static class SqlScanner
    {
        /// <summary>
        /// Reads the text into tokens, leaving out white space and comments.
        /// </summary>
        public static List<SqlToken> Tokenize(string text)
        {
            var tokens = new List<SqlToken>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '-' && i + 1 < text.Length && text[i + 1] == '-')
                {
                    while (i < text.Length && text[i] != '\n')
                    {
                        i++;
                    }
                }
                else if (c == '/' && i + 1 < text.Length && text[i + 1] == '*')
                {
                    int close = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = (close < 0) ? text.Length : close + 2;
                }
                else if (c == '\'')
                {
                    int end = QuotedEnd(text, i, '\'');
                    tokens.Add(new SqlToken(SqlTokenKind.Literal, text.Substring(i, end - i), i));
                    i = end;
                }
                else if (c == '"' || c == '`' || c == '[')
                {
                    int end = QuotedEnd(text, i, c == '[' ? ']' : c);
                    tokens.Add(new SqlToken(SqlTokenKind.QuotedName, text.Substring(i, end - i), i));
                    i = end;
                }
                else if (c == '@' || IsWordChar(c))
                {
                    int start = i;
                    i++;
                    while (i < text.Length && (IsWordChar(text[i]) || (c == '@' && text[i] == '@')))
                    {
                        i++;
                    }

                    SqlTokenKind kind = (c == '@') ? SqlTokenKind.Variable : SqlTokenKind.Word;
                    tokens.Add(new SqlToken(kind, text.Substring(start, i - start), start));
                }
                else
                {
                    tokens.Add(new SqlToken(SqlTokenKind.Symbol, c.ToString(), i));
                    i++;
                }
            }

            return tokens;
        }

        /// <summary>
        /// Splits a batch into its statements at each ';' that stands outside a BEGIN ... END or
        /// CASE ... END block. The statements come back trimmed, without their ';'.
        /// </summary>
        public static List<string> SplitStatements(string text)
        {
            var statements = new List<string>();
            List<SqlToken> tokens = Tokenize(text);
            int depth = 0;
            int statementStart = 0;
            foreach (SqlToken token in tokens)
            {
                if (token.Is("BEGIN") || token.Is("CASE"))
                {
                    depth++;
                }
                else if (token.Is("END") && depth > 0)
                {
                    depth--;
                }
                else if (token.IsSymbol(';') && depth == 0)
                {
                    AddStatement(statements, text.Substring(statementStart, token.Start - statementStart));
                    statementStart = token.End;
                }
            }

            AddStatement(statements, text.Substring(statementStart));
            return statements;
        }

        /// <summary>
        /// Finds the END that closes the block opened by the BEGIN or CASE at the given token.
        /// </summary>
        public static int MatchingEnd(List<SqlToken> tokens, int openIndex)
        {
            int depth = 0;
            for (int i = openIndex; i < tokens.Count; i++)
            {
                if (tokens[i].Is("BEGIN") || tokens[i].Is("CASE"))
                {
                    depth++;
                }
                else if (tokens[i].Is("END"))
                {
                    depth--;
                    if (depth == 0)
                    {
                        return i;
                    }
                }
            }

            throw new FormatException("BEGIN without a matching END.");
        }

        /// <summary>
        /// Finds the first token at or after <paramref name="from"/> that matches and stands outside
        /// parentheses and blocks, or -1.
        /// </summary>
        public static int FindTopLevel(List<SqlToken> tokens, int from, Func<SqlToken, bool> match)
        {
            int parens = 0;
            int blocks = 0;
            for (int i = from; i < tokens.Count; i++)
            {
                SqlToken token = tokens[i];
                if (parens == 0 && blocks == 0 && match(token))
                {
                    return i;
                }

                if (token.IsSymbol('('))
                {
                    parens++;
                }
                else if (token.IsSymbol(')'))
                {
                    parens--;
                }
                else if (token.Is("BEGIN") || token.Is("CASE"))
                {
                    blocks++;
                }
                else if (token.Is("END"))
                {
                    blocks--;
                }
            }

            return -1;
        }

        /// <summary>
        /// The text from the start of one token to the end of another.
        /// </summary>
        public static string Span(string text, List<SqlToken> tokens, int first, int last)
        {
            if (first > last)
            {
                return string.Empty;
            }

            return text.Substring(tokens[first].Start, tokens[last].End - tokens[first].Start);
        }

        /// <summary>
        /// A name as written, without its quotes or brackets.
        /// </summary>
        public static string Unquote(string name)
        {
            if (name.Length >= 2 && (name[0] == '[' || name[0] == '"' || name[0] == '`'))
            {
                return name.Substring(1, name.Length - 2);
            }

            return name;
        }

        private static void AddStatement(List<string> statements, string statement)
        {
            // A piece holding nothing but comments is no statement.
            if (Tokenize(statement).Count > 0)
            {
                statements.Add(statement.Trim());
            }
        }

        private static int QuotedEnd(string text, int start, char close)
        {
            int i = start + 1;
            while (i < text.Length)
            {
                if (text[i] == close)
                {
                    // A doubled quote stands for the quote character itself.
                    if (i + 1 < text.Length && text[i + 1] == close && close != ']')
                    {
                        i += 2;
                        continue;
                    }

                    return i + 1;
                }

                i++;
            }

            throw new FormatException("Unclosed quote in SQL text.");
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$';
        }
    }
}
