using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// A wrapper for creating session views.
    /// </summary>
    public class SessionViewExtension : LoadedExtensionView<Analyst.AddIn.ISessionView>
    {
        private readonly SessionAddIn m_SessionAddIn; //the session addin this session view is part of.

        /// <summary>
        /// Create a new extension wrapper
        /// </summary>
        /// <param name="registeredType"> </param>
        /// <param name="sessionAddIn"></param>
        public SessionViewExtension(RegisteredExtensionViewType<ISessionView> registeredType, SessionAddIn sessionAddIn)
            : base(registeredType)
        {
            // Views initialize against the session add-in, not the repository add-in, so they see
            // per-session state.
            m_SessionAddIn = sessionAddIn;
        }

        /// <summary>
        /// Create a new view for this session view extension
        /// </summary>
        /// <returns></returns>
        public Analyst.AddIn.ISessionView CreateView()
        {
            // Each call creates a new view instance.
            return OnCreateView();
        }

        /// <inheritdoc />
        protected override void OnInitialize(ISessionView newExtension)
        {
            newExtension.Initialize(m_SessionAddIn);
        }
    }
}
