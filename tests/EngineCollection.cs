/*
 * Tests in the engine collection run one at a time, never alongside other tests.
 */
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }
