using Xunit;

// The SDK and the platform stand-in keep one static state per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
