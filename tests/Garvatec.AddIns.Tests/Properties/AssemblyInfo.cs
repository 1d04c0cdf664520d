using Xunit;

// The add-in host finds its folders through process-wide environment variables, which each test points into
// its own folder: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
