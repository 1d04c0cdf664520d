/*
 * Builds a transcoding chain. The single-type input holds a root value supplier, and each two-type
 * stage pulls its input from the previous stage's Transcode and applies its own transcoder.
 */
using daltaTo.Common.Data;

namespace daltaTo.Common.Transcoding
{
    internal class TranscoderInput<TInput> : FluentInput<TInput>, ITranscoderInput<TInput>
    {
        public TranscoderInput(System.Func<TInput> getInput) : base(getInput)
        {
        }

        public TInput Transcode()
        {
            return GetInput();
        }
    }

    internal class TranscoderInput<TInput, TOutput> : ITranscoderInput<TInput, TOutput>
    {
        private readonly ITranscode<TInput> parentInput;
        private readonly IObjectTranscoder<TInput, TOutput> transcoder;

        public TranscoderInput(ITranscode<TInput> parentInput, IObjectTranscoder<TInput, TOutput> transcoder)
        {
            this.parentInput = parentInput;
            this.transcoder = transcoder;
        }

        public IObjectTranscoder<TInput, TOutput> Transcoder
        {
            get { return transcoder; }
        }

        public ITranscode<TInput> PreviousTranscoder
        {
            get { return parentInput; }
        }

        public TOutput Transcode()
        {
            // Nothing is cached, so each call re-runs every stage from the root supplier up. A
            // supplier that returns something different between calls gives a different result.
            return Transcoder.Transcode(GetInput());
        }

        public TInput GetInput()
        {
            return parentInput.Transcode();
        }
    }
}
