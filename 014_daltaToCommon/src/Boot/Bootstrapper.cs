/*
 * Drives host start-up and shutdown through an ordered list of steps that build a Ninject kernel,
 * fill it in two passes, wire up exception handling and thread storage, and register services. Run
 * locks the instance and executes, in list order, each step not yet marked Run. Shutdown walks the
 * run steps in reverse. The step list is built once, so step state carries over between calls.
 * Subclasses change the sequence by overriding CreateSteps or the Create*Step and Register* hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using daltaTo.Common.Boot.Steps;
using daltaTo.Common.Data;
using daltaTo.Common.Extensions;
using daltaTo.Common.Threading;
using CommonServiceLocator;
using Ninject;
using Ninject.Extensions.Conventions;
using daltaTo.Common.ExceptionHandling;
using daltaTo.Common.InversionOfControl;
using daltaTo.Common.Logging;
using Ninject.Modules;
using daltaTo.Common.Configuration;

namespace daltaTo.Common.Boot
{
	public class Bootstrapper
	{
		IEnumerable<BootstrapperStep> steps;
		private static readonly ILog log = Logger.GetLogger(typeof(Bootstrapper));

		public bool Run()
		{
			lock (this)
			{
				Starting.SafeInvoke(this);

				using (log.DebugTiming("Configuring host environment..."))
				{
					// Only steps that are still pending are taken. After a failure, a second Run
					// call resumes at the step that failed, because the steps after it never
					// reached the Run state.
					var steps = this.Steps.Where(s => s.State != BootstrapperStepState.Run).ToList();
					// On a first run the locator is cleared first so that steps run before the kernel
					// exists get no injection.
					if (!this.Steps.Any(s => s.State == BootstrapperStepState.Run))
						ServiceLocator.SetLocatorProvider(() => null);

					for (int i = 0; i < steps.Count(); i++)
					{
						var step = steps[i];

						try
						{
							using (log.DebugTiming("Running step {0}...", step))
							{
								// A false result stops the sequence at once: later steps stay
								// pending and Started is not raised.
								if (!step.Run())
								{
									log.DebugFormat("Step {0} failed. Aborting...", step);
									return false;
								}

								step.State = BootstrapperStepState.Run;
							}
						}
						catch (Exception e)
						{
							log.Error("Unexpected error occurred while running step", e);
							// An exception from a step is logged and rethrown, so Started is
							// skipped and the caller sees the failure.
							throw;
						}
					}
				}

				Started.SafeInvoke(this);
			}

			return true;
		}
		public bool Shutdown()
		{
			lock (this)
			{
				Stopping.SafeInvoke(this);

				// Only steps that reached the Run state are shut down, last started first, so the
				// kernel built by the first step is disposed after the steps that used it.
				var steps = this.steps.Reverse().Where(s => s.State == BootstrapperStepState.Run).ToList();

				using (log.DebugTiming("Shutting down host environment..."))
				{
					for (int i = 0; i < steps.Count(); i++)
					{
						var step = steps[i];

						try
						{
							using (log.DebugTiming("Shutting down step {0}...", step))
							{
								if (!step.Shutdown())
								{
									log.DebugFormat("Step {0} failed. Aborting...", step);
									return false;
								}
							}
						}
						catch (Exception e)
						{
							// The exception is swallowed after logging and the loop goes on, so
							// one failing teardown does not stop the rest. A false return still
							// aborts and skips Stopped.
							log.Error("Unexpected error occurred while shutting down step", e);
						}
					}
				}


				Stopped.SafeInvoke(this);
			}

			return true;
		}

		/// <summary>
		/// The kernel must exist before the initialisation steps get it injected. The first pass
		/// binds the exception policies and thread storage that the next two steps receive by
		/// injection. Registration runs after the scanning pass.
		/// </summary>
		protected virtual IEnumerable<BootstrapperStep> CreateSteps()
		{
			return new BootstrapperStep[]
			       	{
			       		CreateKernelCreationStep(),
			       		CreateKernelInitialisationStep(KernelInitialisationPass.First),
			       		CreateExceptionHandlingStep(),
			       		CreateThreadStorageStep(),
			       		CreateKernelInitialisationStep(KernelInitialisationPass.Second),
			       		CreateKernelRegistrationStep()
			       	};
		}
		protected virtual IKernel CreateKernel()
		{
			return new DefaultKernel();
		}

		protected virtual void InitialiseKernel(IKernel kernel, KernelInitialisationPass pass)
		{
			switch (pass)
			{
				case KernelInitialisationPass.First:
					RegisterBootstrapper(kernel);
					RegisterLogger(kernel);
					RegisterExceptionPolicies(kernel);
					RegisterThreadStorage(kernel);
					RegisterAdditionalServices(kernel);
					break;
				case KernelInitialisationPass.Second:
					ScanForRegistrations(kernel);
					break;
				default:
					break;
			}
		}
		protected virtual void RegisterBootstrapper(IKernel kernel)
		{
			kernel.Bind<Bootstrapper>().ToConstant(this).InSingletonScope();
		}
		protected virtual void RegisterLogger(IKernel kernel)
		{
			// Each injected ILog is created for the reflected type of the member it is injected
			// into, so a class gets a logger for its own type.
			kernel.Bind<ILog>().ToMethod(c => Logger.GetLogger(c.Request.Target.Member.ReflectedType));
		}
		protected virtual void RegisterConfigurationSource(IKernel kernel)
		{
			kernel.Bind<IConfigurationSource>().To<SystemConfigurationSource>().InSingletonScope();
		}
		protected virtual void RegisterExceptionPolicies(IKernel kernel)
		{
			kernel.Bind<ExceptionHandlerPolicy>().ToConstant(new ExceptionHandlerPolicy(typeof(Exception), false, new LoggingExceptionHandler()));
		}
		protected virtual void RegisterThreadStorage(IKernel kernel)
		{
			kernel.Bind<IThreadStorage>().To<CallContextStorage>().InSingletonScope();
		}
		protected virtual void RegisterAdditionalServices(IKernel kernel)
		{

		}
		protected virtual void ScanForRegistrations(IKernel kernel)
		{
			kernel.Bind(s => s.FromAssembliesInPath(this.GetDirectoryToScan())
			                 .IncludingNonePublicTypes()
			                 .WhereRequiresRegistration());
		}
		protected virtual string GetDirectoryToScan()
		{
			return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
		}

		protected virtual void HookEventsForExceptionHandling(IEnumerable<ExceptionHandlerPolicy> policies)
		{
			// IsFatal records whether the runtime is terminating. The exception is routed through
			// ExceptionHandler and rethrown in its returned form when that call returns true.
			// Thrown objects that are not an Exception are passed over.
			AppDomain.CurrentDomain.UnhandledException += ((sender, e) =>
			{
				var exception = e.ExceptionObject as Exception;
				if (exception != null)
				{
					exception.Data["IsFatal"] = e.IsTerminating;
					if (ExceptionHandler.HandleException(exception, out exception))
						throw exception;
				}
			});
		}

		protected virtual BootstrapperStep CreateKernelCreationStep()
		{
			return new KernelCreationBootstrapperStep(CreateKernel);
		}
		protected virtual BootstrapperStep CreateKernelInitialisationStep(KernelInitialisationPass pass)
		{
			return new KernelInitialisationBootstrapperStep(k => this.InitialiseKernel(k, pass));
		}
		protected virtual BootstrapperStep CreateKernelRegistrationStep()
		{
			return new KernelRegistrationBootstrapperStep();
		}
		protected virtual BootstrapperStep CreateThreadStorageStep()
		{
			return new ThreadStorageBootstrapperStep();
		}
		protected virtual BootstrapperStep CreateExceptionHandlingStep()
		{
			return new ExceptionHandlingBootstrapperStep(this.HookEventsForExceptionHandling);
		}

		public IEnumerable<BootstrapperStep> Steps
		{
			get
			{
				if (steps == null)
					steps = this.CreateSteps();

				return steps;
			}
		}

		#region Events
		public virtual event EventHandler Starting;
		public virtual event EventHandler Started;
		public virtual event EventHandler Stopping;
		public virtual event EventHandler Stopped;
		#endregion
	}
}
