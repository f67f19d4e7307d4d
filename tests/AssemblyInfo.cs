using Xunit;

// The engine stand-in and the game keep statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
