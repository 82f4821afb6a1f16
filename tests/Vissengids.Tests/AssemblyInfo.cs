using Xunit;

// The framework keeps its controllers in static state: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
