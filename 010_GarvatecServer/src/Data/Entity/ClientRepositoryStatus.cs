namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents an entity for a client repository status object.
    /// </summary>
    public class ClientRepositoryStatus
    {
        /// <summary>
        /// Gets or sets the Id value for client repository status.
        /// </summary>
        /// <value>The identifier.</value>
        public System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the client repository status.
        /// </summary>
        /// <value>The name of the client repository status.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the sequence of the client repository status.
        /// </summary>
        /// <value> The sequence of the client repository status.</value>
        public int Sequence { get; set; }

        /// <summary>
        /// Gets or sets the caption of the client repository status.
        /// </summary>
        /// <value>The caption of the client repository status.</value>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the description of the client repository status.
        /// </summary>
        /// <value>The description of the client repository status.</value>
        public string Description { get; set; }
    }
}
