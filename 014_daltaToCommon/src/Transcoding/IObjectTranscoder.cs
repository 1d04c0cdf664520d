/*
 * Core contract that converts one input to one output, contravariant in input and covariant in
 * output.
 */
using System.Linq.Expressions;
using daltaTo.Common.InversionOfControl;

namespace daltaTo.Common.Transcoding
{
    public interface IObjectTranscoder<in TInput, out TOutput>
    {
        TOutput Transcode(TInput input);
    }
}
