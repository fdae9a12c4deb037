using Xunit;

// The services share one static context and one working database folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
