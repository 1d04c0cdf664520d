/*
 * Boot step that passes the injected KernelRegistration objects to KernelRegistration.RegisterAll.
 * Initialize sorts them by Order into an array. A null list is skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Ninject;
using daltaTo.Common.InversionOfControl;

namespace daltaTo.Common.Boot.Steps
{
	public class KernelRegistrationBootstrapperStep : BootstrapperStep, IInitializable
	{
		[Inject]
		private IEnumerable<KernelRegistration> Registrations { get; set; }

		void IInitializable.Initialize()
		{
			this.Registrations = this.Registrations.OrderBy(r => r.Order).ToArray();
		}

		protected override bool RunCore()
		{
			if (this.Registrations != null)
				KernelRegistration.RegisterAll(Registrations);

			return true;
		}
		protected override bool ShutdownCore()
		{
			return true;
		}
	}
}
