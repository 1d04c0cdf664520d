using System;

namespace daltaTo.Common.Data
{
    /// <summary>
    /// The start of a fluent chain: hands out its input from a function, asked again on every
    /// call so that the chain sees the input as it is when evaluated.
    /// </summary>
    public class FluentInput<TInput> : IFluentInput<TInput>
    {
        private readonly Func<TInput> getInput;

        /// <summary>
        /// Initialises the input from the function that supplies it.
        /// </summary>
        public FluentInput(Func<TInput> getInput)
        {
            if (getInput == null)
            {
                throw new ArgumentNullException("getInput");
            }

            this.getInput = getInput;
        }

        /// <summary>
        /// Gets the current input.
        /// </summary>
        public TInput GetInput()
        {
            return this.getInput();
        }
    }
}
