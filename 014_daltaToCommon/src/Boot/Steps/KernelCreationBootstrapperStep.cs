/*
 * Boot step that builds the kernel through the supplied factory and calls InitialiseLocator on it.
 * Shutdown disposes the kernel and drops the reference, and it returns true even when no kernel
 * was built.
 */
using System;
using Ninject;
using daltaTo.Common.InversionOfControl;

namespace daltaTo.Common.Boot.Steps
{
	public class KernelCreationBootstrapperStep : BootstrapperStep
	{
		private readonly Func<IKernel> kernelBuilder;
		private IKernel kernel;

		public KernelCreationBootstrapperStep(Func<IKernel> kernelBuilder)
		{
			if (kernelBuilder == null)
				throw new ArgumentNullException("kernelBuilder");

			this.kernelBuilder = kernelBuilder;
		}

		protected override bool RunCore()
		{
			this.kernel = this.kernelBuilder();
			this.kernel.InitialiseLocator();

			return true;
		}
		protected override bool ShutdownCore()
		{
			if (this.kernel != null)
			{
				this.kernel.Dispose();
				this.kernel = null;
			}

			return true;
		}
	}
}
