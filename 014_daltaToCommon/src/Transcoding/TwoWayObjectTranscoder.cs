/*
 * Holds a forward function and an optional backward one. The reverse transcoder swaps them, so
 * reversing twice restores the original direction.
 */
using System;

namespace daltaTo.Common.Transcoding
{
    public sealed class TwoWayObjectTranscoder<TInput, TOutput> : ITwoWayObjectTranscoder<TInput, TOutput>
    {
        readonly Func<TInput, TOutput> transcode;
        readonly Func<TOutput, TInput> reverseTranscode;

        public TwoWayObjectTranscoder(Func<TInput, TOutput> transcode, Func<TOutput, TInput> reverseTranscode)
        {
            if (transcode == null)
            {
                throw new ArgumentNullException("transcode");
            }

            this.transcode = transcode;
            // A null reverse function is accepted here and only matters when GetReverseTranscoder
            // is called.
            this.reverseTranscode = reverseTranscode;
        }

        public TOutput Transcode(TInput input)
        {
            return transcode(input);
        }

        public ITwoWayObjectTranscoder<TOutput, TInput> GetReverseTranscoder()
        {
            if (reverseTranscode == null)
            {
                throw new InvalidOperationException("You cannot reverse this transcoder operation");
            }

            // The new instance's forward function is this one's reverse, already checked non-null
            // above, so the constructor's null check cannot fail here.
            return new TwoWayObjectTranscoder<TOutput, TInput>(reverseTranscode, transcode);
        }
    }
}
