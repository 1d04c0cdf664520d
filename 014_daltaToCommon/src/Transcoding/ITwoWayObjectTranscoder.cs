/*
 * A transcoder that can also return a transcoder for the opposite direction, so a conversion can
 * be reversed.
 */
using daltaTo.Common.Extensions;
using daltaTo.Common.InversionOfControl;

namespace daltaTo.Common.Transcoding
{
    public interface ITwoWayObjectTranscoder<TInput, TOutput>
        : IObjectTranscoder<TInput, TOutput>
    {
        ITwoWayObjectTranscoder<TOutput, TInput> GetReverseTranscoder();
    }
}
