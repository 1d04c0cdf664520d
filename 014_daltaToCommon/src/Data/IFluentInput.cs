/*
 * Contract for a fluent step that exposes its input value, covariant in TInput.
 */
namespace daltaTo.Common.Data
{
    public interface IFluentInput<out TInput>
    {
        TInput GetInput();
    }
}
