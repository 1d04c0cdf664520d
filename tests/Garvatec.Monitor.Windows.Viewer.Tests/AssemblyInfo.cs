using Xunit;

// The program's context, its single instance claim and the agent's session are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
