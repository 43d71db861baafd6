using Xunit;

// WinForms under Mono cannot be started by two test classes at once ("Could not set X locale modifiers").
[assembly: CollectionBehavior(DisableTestParallelization = true)]
