using Xunit;

// The engine stand-in and the contexts are static, one game at a time, as in Unity's player.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
