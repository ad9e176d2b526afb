// Several test classes drive the one WavefrontClient singleton and its in-process kernel: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
