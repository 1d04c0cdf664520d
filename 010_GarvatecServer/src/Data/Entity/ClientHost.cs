using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// A computer that has sent sessions to the repository.
    /// </summary>
    public class ClientHost
    {
        /// <summary>
        /// Creates a client host with empty collections and timestamps of now.
        /// </summary>
        public ClientHost()
        {
            AddedOn = new DateOffset();
            UpdatedOn = new DateOffset();
            Sessions = new HashSet<ClientHostSession>();
        }

        /// <summary>The key of the host.</summary>
        public Guid Id { get; set; }

        /// <summary>The host name.</summary>
        public string HostName { get; set; }

        /// <summary>The DNS domain of the host.</summary>
        public string DnsDomainName { get; set; }

        /// <summary>A caption an administrator gave the host; null when none was given.</summary>
        public string Caption { get; set; }

        /// <summary>The key of the host's default environment.</summary>
        public Guid? EnvironmentId { get; set; }

        /// <summary>The key of the host's default promotion level.</summary>
        public Guid? PromotionLevelId { get; set; }

        /// <summary>When the host was first seen.</summary>
        public DateOffset AddedOn { get; set; }

        /// <summary>When the host was last seen.</summary>
        public DateOffset UpdatedOn { get; set; }

        /// <summary>The caption to show: the given caption or, without one, the fully qualified host name.</summary>
        public string DisplayCaption
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption))
                    return Caption;

                return string.IsNullOrEmpty(DnsDomainName) ? HostName : HostName + "." + DnsDomainName;
            }
        }

        /// <summary>The host's default environment.</summary>
        public virtual Environment Environment { get; set; }

        /// <summary>The host's default promotion level.</summary>
        public virtual PromotionLevel PromotionLevel { get; set; }

        /// <summary>The sessions the host sent.</summary>
        public virtual ICollection<ClientHostSession> Sessions { get; set; }
    }
}
