using Xunit;

// The tests share what Mono keeps per process (one X connection for the forms, the HttpListener
// endpoints, the configuration, static contexts): they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
