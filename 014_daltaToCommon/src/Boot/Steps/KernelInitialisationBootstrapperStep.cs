/*
 * Boot step that passes the injected kernel to a supplied initialiser delegate. The kernel arrives
 * only through the ServiceLocator injection in BootstrapperStep.Run, so a locator must be in place
 * when this step runs. Shutdown does nothing.
 */
using System;
using Ninject;
using daltaTo.Common.InversionOfControl;
using daltaTo.Common.Threading;

namespace daltaTo.Common.Boot.Steps
{
	public class KernelInitialisationBootstrapperStep : BootstrapperStep
	{
		private readonly Action<IKernel> initialiser;

		public KernelInitialisationBootstrapperStep(Action<IKernel> initialiser)
		{
			if (initialiser == null)
				throw new ArgumentNullException("initialiser");

			this.initialiser = initialiser;
		}

		[Inject]
		private IKernel Kernel { get; set; }

		protected override bool RunCore()
		{
			initialiser(this.Kernel);

			return true;
		}
		protected override bool ShutdownCore()
		{
			return true;
		}
	}
}
