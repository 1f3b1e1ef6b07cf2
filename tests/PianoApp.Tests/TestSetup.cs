using Xunit;

// The app keeps process-wide state (Forms platform, Settings.Current, Messenger.Default, the data folder).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
