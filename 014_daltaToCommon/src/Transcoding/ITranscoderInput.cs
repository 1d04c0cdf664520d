using daltaTo.Common.Data;

namespace daltaTo.Common.Transcoding
{
    /// <summary>
    /// The head of a transcoding chain: its input is also what it transcodes to, so the first
    /// transcoder of the chain reads it.
    /// </summary>
    public interface ITranscoderInput<TInput> : IFluentInput<TInput>, ITranscode<TInput>
    {
    }
}
