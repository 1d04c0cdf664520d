/*
 * Bit flags choosing which log message fields to search; All sets all four.
 */
using System;

namespace Garvatec.AddIn.Search.Internal
{
    [Flags]
    internal enum LogDataElement
    {
        None = 0,
        Caption = 1,
        Description = 2,
        Details = 4,
        Exception = 8,
        All = 15
    }
}
