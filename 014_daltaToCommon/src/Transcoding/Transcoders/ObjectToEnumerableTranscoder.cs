/*
 * Wraps a single reference value in a one-item array, or for null returns an empty array, unless
 * addIfNull asks for a one-item array holding null.
 */
using System.Collections.Generic;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class ObjectToEnumerableTranscoder<TInOut> : IObjectTranscoder<TInOut, IEnumerable<TInOut>>
        where TInOut : class
    {
        private readonly bool addIfNull;

        public ObjectToEnumerableTranscoder(bool addIfNull = false)
        {
            this.addIfNull = addIfNull;
        }

        public IEnumerable<TInOut> Transcode(TInOut input)
        {
            // A new array is allocated on every call, so callers never share the result.
            return input != null || addIfNull
                       ? new[] {input}
                       : new TInOut[0];
        }
    }
}
