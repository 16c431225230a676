// The program keeps its state in statics (Globals.My): one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
