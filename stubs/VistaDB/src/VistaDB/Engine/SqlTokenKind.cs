// Stand-in for the VistaDB provider: the kinds of token the SQL reader of the stand-in tells
// apart.

namespace VistaDB.Engine
{
    /// <summary>
    /// The kind of a token read from SQL text.
    /// </summary>
    internal enum SqlTokenKind
    {
        /// <summary>A keyword, a plain name or a number.</summary>
        Word,

        /// <summary>A variable or parameter: @name, or a system value such as @@VERSION.</summary>
        Variable,

        /// <summary>A string literal in single quotes.</summary>
        Literal,

        /// <summary>A name in double quotes, square brackets or back quotes.</summary>
        QuotedName,

        /// <summary>Any other single character, such as ( ) , ; =.</summary>
        Symbol
    }
}
