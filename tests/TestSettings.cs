using Xunit;

// Windows Forms under Mono and the host's stand-in are used from one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
