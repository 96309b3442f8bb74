// The tests share the server stand-in's in-memory system of 127.0.0.1 (users, sessions, drawings): run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
