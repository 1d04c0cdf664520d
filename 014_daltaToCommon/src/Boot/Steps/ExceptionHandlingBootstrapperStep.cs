/*
 * Boot step that hands the injected ExceptionHandlerPolicy list to the static ExceptionHandler,
 * then calls the wire-up delegate with the same list. Policies are filled by the injection in
 * BootstrapperStep.Run before RunCore. Shutdown does nothing.
 */
using System;
using System.Collections.Generic;
using Ninject;
using daltaTo.Common.ExceptionHandling;

namespace daltaTo.Common.Boot.Steps
{
	public class ExceptionHandlingBootstrapperStep : BootstrapperStep
	{
		private readonly Action<IEnumerable<ExceptionHandlerPolicy>> eventWireup;

		public ExceptionHandlingBootstrapperStep(Action<IEnumerable<ExceptionHandlerPolicy>> eventWireup)
		{
			if (eventWireup == null)
				throw new ArgumentNullException("eventWireup");

			this.eventWireup = eventWireup;
		}

		[Inject]
		public IEnumerable<ExceptionHandlerPolicy> Policies { get; set; }

		protected override bool RunCore()
		{
			ExceptionHandler.Policies = this.Policies;
			eventWireup(Policies);

			return true;
		}
		protected override bool ShutdownCore()
		{
			return true;
		}
	}
}
