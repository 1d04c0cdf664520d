/*
 * Picks the item at a fixed index from a list, and yields null if the list is null or too short,
 * or if the lookup throws.
 */
using System;
using System.Collections.Generic;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class ListItemOrNullTranscoder<TInOut> : IObjectTranscoder<IList<TInOut>, TInOut>
        where TInOut : class
    {
        private readonly int index;

        public ListItemOrNullTranscoder(int index)
        {
            this.index = index;
        }

        public TInOut Transcode(IList<TInOut> input)
        {
            try
            {
                // A negative index passes the Count check and makes the indexer throw, which the
                // catch turns into null; for example, index 2 on a two-item list also gives null.
                return input != null && input.Count > index
                           ? input[index]
                           : default(TInOut);
            }
            catch (Exception)
            {
                return default(TInOut);
            }
        }
    }
}
