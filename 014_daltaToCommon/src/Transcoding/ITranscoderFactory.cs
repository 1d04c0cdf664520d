/*
 * Contract with the same Transcode shape and variance as IObjectTranscoder, but not derived from
 * it.
 */
using System.Linq.Expressions;
using daltaTo.Common.InversionOfControl;
using Ninject;
using Ninject.Extensions.Conventions;

namespace daltaTo.Common.Transcoding
{
    public interface ITranscoderFactory<in TInput, out TOutput>
    {
        TOutput Transcode(TInput input);
    }
}
