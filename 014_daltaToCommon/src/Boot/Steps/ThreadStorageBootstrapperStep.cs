/*
 * Boot step that installs the injected IThreadStorage as the LogicalThreadContext storage. When
 * none was injected it falls back to a new CallContextStorage. Shutdown does nothing.
 */
using Ninject;
using daltaTo.Common.Threading;

namespace daltaTo.Common.Boot.Steps
{
	public class ThreadStorageBootstrapperStep : BootstrapperStep
	{
		[Inject]
		[Optional]
		private IThreadStorage StorageProvider { get; set; }

		protected override bool RunCore()
		{
			if (this.StorageProvider == null)
				this.StorageProvider = new CallContextStorage();

			LogicalThreadContext.SetStorage(this.StorageProvider);

			return true;
		}
		protected override bool ShutdownCore()
		{
			return true;
		}
	}
}
