using Xunit;

namespace Garvatec.Repository.Tests
{
    /// <summary>
    /// The tests sharing the user repository, which is one per process.
    /// </summary>
    [CollectionDefinition(Name)]
    public class UserRepositoryCollection : ICollectionFixture<UserRepositoryFixture>
    {
        public const string Name = "User repository";
    }
}
