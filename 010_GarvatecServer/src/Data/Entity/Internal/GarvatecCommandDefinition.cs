using System.Data.Common;
using System.Data.Entity.Core.Common;

namespace Garvatec.Server.Data.Entity.Internal
{
    /// <summary>
    /// Passes each command made by the inner definition through commandBuilder, so callers get a
    /// GarvatecCommand instead.
    /// </summary>
    internal class GarvatecCommandDefinition : DbCommandDefinition
    {
        private readonly DbCommandDefinition innerDefinition;
        private readonly System.Func<DbCommand, GarvatecCommand> commandBuilder;

        public GarvatecCommandDefinition(DbCommandDefinition innerDefinition, System.Func<DbCommand, GarvatecCommand> commandBuilder)
        {
            this.innerDefinition = innerDefinition;
            this.commandBuilder = commandBuilder;
        }

        public override DbCommand CreateCommand()
        {
            return commandBuilder(innerDefinition.CreateCommand());
        }
    }
}
