using Xunit;

// The engine keeps its world in static services: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
