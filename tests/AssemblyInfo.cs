// The test host runs under Mono, whose assembly loader has crashed when several
// test classes load the projects' assemblies and WinForms on different threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
