namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents an entity for a client repository object.
    /// </summary>
    public class ClientRepository
    {
        /// <summary>
        /// Initializes a new instance of the ClientRepository class.
        /// </summary>
        public ClientRepository()
        {
            // Both timestamps start as fresh DateOffset instances so a new entity never carries
            // null dates before it is saved.
            AddedOn = new DateOffset();
            // LastContactedOn starts as the same kind of value as AddedOn until contact is
            // recorded.
            LastContactedOn = new DateOffset();
        }

        /// <summary>
        /// Gets or sets the Id value for the client repository.
        /// </summary>
        /// <value>The identifier.</value>
        public System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the client repository host name.
        /// </summary>
        /// <value>The client repository host name.</value>
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the client repository computer key.
        /// </summary>
        /// <value>The client repository computer key.</value>
        public string ComputerKey { get; set; }
        
        /// <summary>
        /// Gets or sets the current session version.
        /// </summary>
        /// <value>The current session version.</value>
        public long CurrentSessionsVersion { get; set; }

        /// <summary>
        /// Gets or sets the public key.
        /// </summary>
        /// <value>The public key.</value>
        public string PublicKey { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the client repository status.
        /// </summary>
        /// <value>The identifier of the client repository status.</value>
        public System.Guid StatusId { get; set; }

        /// <summary>
        /// Gets or sets the added on time.
        /// </summary>
        /// <value>The added on time.</value>
        public DateOffset AddedOn { get; set; }

        /// <summary>
        /// Gets or sets the last contacted on time.
        /// </summary>
        /// <value>The last contacted on time.</value>
        public DateOffset LastContactedOn { get; set; }

        /// <summary>
        /// Gets the client repository status.
        /// </summary>
        /// <value>The client repository status.</value>
        public virtual ClientRepositoryStatus Status { get; set; }
    }
}
