using Xunit;

// The bootstrapper sets process-wide state (service locator, thread storage, exception policies),
// so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
