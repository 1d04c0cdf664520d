/*
 * Adapts a plain delegate to IObjectTranscoder; Transcode calls it directly, so nulls and
 * exceptions behave however the delegate handles them.
 */
using System;

namespace daltaTo.Common.Transcoding
{
    public sealed class ObjectTranscoder<TInput,TOutput> : IObjectTranscoder<TInput,TOutput>
    {
        private readonly Func<TInput, TOutput> transcode;

        public ObjectTranscoder(Func<TInput,TOutput> transcode)
        {
            this.transcode = transcode;
        }
        
        public TOutput Transcode(TInput input)
        {
            return transcode(input);
        }
    }
}
