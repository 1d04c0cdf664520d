/*
 * Names two initialisation passes, with One and Two as aliases holding the same values as First
 * and Second.
 */
namespace daltaTo.Common.Boot.Steps
{
    public enum KernelInitialisationPass
    {
        First,
        Second,
        One = First,
        Two = Second,
    }
}
