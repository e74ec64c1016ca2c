// The tests share one database and one served site (station 1, its modules and menus), so the test
// classes run one after another rather than in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
