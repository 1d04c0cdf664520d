/*
 * Interfaces for chained transcoding: each link exposes its input, its transcoder and the previous
 * link that produces that input, and Transcode runs the link.
 */
using daltaTo.Common.Data;

namespace daltaTo.Common.Transcoding
{
    public interface ITranscode<out TOutput>
    {
        TOutput Transcode();
    }
    
    public interface ITranscoderInput<TInput, out TOutput> : IFluentInput<TInput>, ITranscode<TOutput>
    {
        IObjectTranscoder<TInput, TOutput> Transcoder { get; }
        ITranscode<TInput> PreviousTranscoder { get; }
    }
}
