using System;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Tracks a type registered to handle and extend Garvatec's commands.
    /// </summary>
    public class GlobalCommandExtension : LoadedExtension<IAddInCommand>
    {
        /// <summary>
        /// Passed to the command at initialization as its IAddInContext.
        /// </summary>
        private readonly GlobalAddIn m_AddIn;

        /// <summary>
        /// Initializes a new instance of the GlobalCommandExtension class.
        /// </summary>
        /// <param name="registeredType">The registration of the extension.</param>
        /// <param name="addIn">The add-in that owns the registration.</param>
        public GlobalCommandExtension(RegisteredExtensionType<IAddInCommand> registeredType, GlobalAddIn addIn)
            : base(registeredType)
        {
            //remember our add-in
            m_AddIn = addIn;
        }

        /// <summary>
        /// Registers all user interface commands for the current user interface platform.
        /// </summary>
        /// <param name="controller">Your hook back into the overall command framework.</param>
        public void RegisterCommands(IUserInterfaceContext controller)
        {
            // Reading Extension creates and initializes the command on first use, and throws
            // GarvatecAddinException if that fails.
            IAddInCommand extension = Extension;  //triggers the on-demand instantiation
            if (extension != null)
            {
                extension.RegisterCommands(controller);
            }
        }

        /// <summary>
        /// Called before each time the command is about to be displayed on a new UI surface, or before a user initiates a dropdown, context menu or composite control that might enabled/disable parts of itself based on this command.
        /// </summary>
        /// <param name="controller">Your hook back into the overall command framework.</param>
        /// <remarks>
        /// Note that though it's marked optional, if the typical result of your IsEnabled property will be false you should implement this method.  As long
        /// as you don't simply chain in the AfterChange of some other object like the SessionList, you'll almost certainly end up implementing EnableChange
        /// as well otherwise you'll have no ability to intercept the case where the command was previously disabled.
        /// </remarks>
        public void BeforeCommandsDisplay(IUserInterfaceContext controller)
        {
            IAddInCommand extension = Extension;  //triggers the on-demand instantiation
            if (extension != null)
            {
                extension.BeforeCommandsDisplay(controller);
            }
        }

        /// <summary>
        /// Processes the execution of this command.
        /// </summary>
        /// <param name="controller">Your hook back into the overall command framework.</param>
        /// <param name="commandName">The command that the user is invoking.</param>
        public void Process(IUserInterfaceContext controller, string commandName)
        {
            IAddInCommand extension = Extension;  //triggers the on-demand instantiation
            if (extension != null)
            {
                extension.Process(controller, commandName);
            }
        }

        /// <summary>
        /// Invoked when the command is first instantiated to initialize it.
        /// </summary>
        /// <param name="newExtension">The extension that was just created.</param>
        /// <remarks>Implementations of this class should call Initialize directly with the appropriate parameters in this method before returning.</remarks>
        /// <exception cref="GarvatecException">Throws a GarvatecException is Initialize is never called or errors thrown during the process.</exception>
        protected override void OnInitialize(IAddInCommand newExtension)
        {
            // Initialize gets the owning add-in, giving the command access to its configuration,
            // log and repository.
            newExtension.Initialize(m_AddIn);
        }

        /// <summary>
        /// A method for subclasses to implement to handle when the Loupe configuration has changed.
        /// </summary>
        protected override void OnConfigurationChanged(object sender, EventArgs args)
        {
            try
            {
                // Extension is never null here, since the event is only subscribed after it was
                // set; exceptions are logged so one bad command does not stop the other
                // subscribers.
                Extension.ConfigurationChanged();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin of configuration update",
                    "While notifying the {0} for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}", "Add In Command", Name, ex.Message);
            }
        }
    }
}
