using Xunit;

// Static state (PlayerPrefs, singletons, the engine's scene) means tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
