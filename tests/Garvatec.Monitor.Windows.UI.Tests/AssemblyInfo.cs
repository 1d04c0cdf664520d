using Xunit;

// The tests create WinForms controls, which must not be driven from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
