/*
 * Wraps a function as an ITranscoderFactory; Transcode calls it with the input and returns its
 * result unchanged.
 */
using System;

namespace daltaTo.Common.Transcoding
{
    internal class TranscoderFactory<TInput, TOutput> : ITranscoderFactory<TInput, TOutput>
    {
        private readonly Func<TInput, TOutput> getOutput;

        public TranscoderFactory(Func<TInput, TOutput> getOutput)
        {
            this.getOutput = getOutput;
        }

        public TOutput Transcode(TInput input)
        {
            return getOutput(input);
        }
    }
}
