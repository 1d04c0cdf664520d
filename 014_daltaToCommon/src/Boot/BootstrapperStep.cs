/*
 * Base for boot steps. Run first injects the step's members through ServiceLocator.Current when
 * one is set, then calls RunCore. State moves to Run or Shutdown only when the core method returns
 * true.
 */
using Ninject;
using daltaTo.Common.InversionOfControl;
using CommonServiceLocator;
using daltaTo.Common.Data;

namespace daltaTo.Common.Boot
{
	public abstract class BootstrapperStep 
	{
		protected BootstrapperStep()
		{
			State = BootstrapperStepState.None;
		}

		protected abstract bool RunCore();
		protected abstract bool ShutdownCore();

		public bool Run()
		{
			if (ServiceLocator.Current != null)
				ServiceLocator.Current.Inject(this);

			var value = this.RunCore();

			if (value)
				this.State = BootstrapperStepState.Run;

			return value;
		}
		public bool Shutdown()
		{
			var value = this.ShutdownCore();

			if (value)
				this.State = BootstrapperStepState.Shutdown;

			return value;
		}

		internal BootstrapperStepState State { get; set; }
	}
}
