/*
 * Adds an action reference and a sequence number to the session matching criteria it inherits.
 */
using Garvatec.Analyst.Data;
using Garvatec.Server.Data;

namespace Garvatec.Server.Data.Entity
{
    public class SessionCollectionRule : SessionFilter
    {
        public System.Guid ActionId { get; set; }

        public int Sequence { get; set; }

        public virtual SessionCollectionAction Action { get; set; }
    }
}
