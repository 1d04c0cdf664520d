using Garvatec.Analyst.Data;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// What the host offers the parts of an add-in that work on one session.
    /// </summary>
    public interface ISessionAddInContext : IRepositoryAddInContext
    {
        /// <summary>
        /// The session being worked on.
        /// </summary>
        ISession Session { get; }

        /// <summary>
        /// The add-in's controller for this session, or null if it registered none.
        /// </summary>
        ISessionController SessionController { get; }
    }
}
