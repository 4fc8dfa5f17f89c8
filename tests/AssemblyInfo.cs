using Xunit;

// The engine stand-in is one scene of static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
