// Stand-in for the VistaDB provider: one token of SQL text, with where it stands in the text.

namespace VistaDB.Engine
{
    /// <summary>
    /// One token of SQL text.
    /// </summary>
    internal sealed class SqlToken
    {
        public SqlToken(SqlTokenKind kind, string text, int start)
        {
            Kind = kind;
            Text = text;
            Start = start;
        }

        /// <summary>The kind of token.</summary>
        public SqlTokenKind Kind { get; }

        /// <summary>The token as written.</summary>
        public string Text { get; }

        /// <summary>Where the token starts in the text.</summary>
        public int Start { get; }

        /// <summary>Where the token ends in the text (one past its last character).</summary>
        public int End
        {
            get { return Start + Text.Length; }
        }

        /// <summary>
        /// True if this is the given keyword, in any case.
        /// </summary>
        public bool Is(string keyword)
        {
            return Kind == SqlTokenKind.Word && string.Equals(Text, keyword, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True if this is the given symbol.
        /// </summary>
        public bool IsSymbol(char symbol)
        {
            return Kind == SqlTokenKind.Symbol && Text[0] == symbol;
        }

        /// <summary>
        /// The variable's name without its leading @.
        /// </summary>
        public string VariableName
        {
            get { return Text.TrimStart('@'); }
        }
    }
}
