/*
 * Adds a right-click command for selected log messages that creates a new issue from them.
 * Initialize stores the session context and the add-in controller, and it must run before Process,
 * because ActionAddDefect passes both of them to the dialog. BeforeCommandsDisplay rewords the
 * command's description to match how many messages are selected.
 */
using System;
using System.Collections.Generic;

using Garvatec.Analyst.AddIn;
using Garvatec.AddIn.SolvaLix.Internal;
using Garvatec.AddIn.SolvaLix.Properties;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.SolvaLix
{
    public class AddDefectCommand : ILogMessageCommand
    {
        private const string AddDefectCommandName = "addDefect";
        private ISessionAddInContext m_Context;
        private AddInController m_Controller;

        public void Dispose()
        {            
        }

        public void Initialize(ISessionAddInContext context)
        {
            this.m_Context = context;
            // The cast throws InvalidCastException if the context's controller is any other type
            // than AddInController.
            this.m_Controller = (AddInController)this.m_Context.Controller;

            ConfigurationChanged();
        }

        public void ConfigurationChanged()
        {
        }

        public void RegisterCommands(IUserInterfaceContext controller)
        {
            controller.RegisterCommand(AddDefectCommandName, true, "Create New Issue...", "Use the selected message(s) to create a new iddue", null, Resources.favicon);
        }

        public void BeforeCommandsDisplay(IUserInterfaceContext controller, IList<ILogMessage> messages)
        {
            string commandDescription;

            // A count of zero or one uses the singular wording, so an empty selection reads "this
            // message".
            if (messages.Count <= 1)
                commandDescription = "Use this message to create a new issue";
            else
                commandDescription = "Use these messages to create a new issue";

            controller.UpdateCommand(AddDefectCommandName, "Create New Issue...", commandDescription, true);
        }

        public void Process(IUserInterfaceContext controller, string commandName, IList<ILogMessage> messages)
        {
            // Any command name other than addDefect is ignored.
            switch (commandName)
            {
                case AddDefectCommandName:
                    ActionAddDefect(controller, messages);
                    break;
            }
        }

        private void ActionAddDefect(IUserInterfaceContext controller, IList<ILogMessage> messages)
        {
            // The using block disposes the dialog after AddDefect returns or throws.
            using (AddDefectDialog dlg = new AddDefectDialog())
            {
                dlg.AddDefect(m_Context, messages, m_Controller);
            }
        }
    }
}
