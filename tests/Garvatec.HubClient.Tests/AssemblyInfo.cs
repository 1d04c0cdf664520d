using Xunit;

// The desktop tests open WinForms windows and set the user's data folder, which must not happen from several
// threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
