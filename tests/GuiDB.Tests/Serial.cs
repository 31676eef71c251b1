using Xunit;

// The model keeps its document, project and pens in statics (DbElement.EbDb, GProject ...): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
