using Xunit;

// The tests run logging programs in app domains of their own, and the runtime's native libraries must not
// be started by several of them at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
