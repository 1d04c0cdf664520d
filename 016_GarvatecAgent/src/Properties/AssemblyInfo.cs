using System.Runtime.CompilerServices;

// The tests start sessions in separate application domains and make fragments small, which needs the agent's internals.
[assembly: InternalsVisibleTo("Garvatec.Agent.Tests")]
