/*
 * Holds one environment record with its ordering sequence and display text, and the session
 * filters, client hosts and session categorizations linked to it. The constructor starts each
 * collection as an empty set, so a new instance can be filled before saving.
 */
using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    public class Environment : ICategory
    {
        public Environment()
        {
            SessionFilters = new HashSet<SessionFilter>();
            ClientHosts = new HashSet<ClientHost>();
            SessionCategorizsations = new System.Collections.Generic.HashSet<SessionCategorization>();
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Sequence { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Virtual, so the proxies the context creates can lazy-load these collections on first
        /// access.
        /// </summary>
        public virtual ICollection<SessionFilter> SessionFilters { get; set; }
        public virtual ICollection<ClientHost> ClientHosts { get; set; }
        public virtual ICollection<SessionCategorization> SessionCategorizsations { get; set; }
    }
}
