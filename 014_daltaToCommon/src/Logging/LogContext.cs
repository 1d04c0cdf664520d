/*
 * Keeps a stack of nested context ids for each logical thread. Creating a LogContext captures the
 * current one as its parent and makes itself current. Disposing it restores the parent, so
 * contexts must be disposed innermost first. The stack lives in LogicalThreadContext under the
 * type's assembly-qualified name, and ToString renders the whole chain for log lines.
 */
namespace daltaTo.Common.Logging
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using daltaTo.Common.Threading;

	public class LogContext : IDisposable
	{
		private static readonly string logContextKey = typeof(LogContext).AssemblyQualifiedName;

		private readonly LogContext parent;

		private readonly object id;

		private volatile string cachedOutput;

		private bool disposed;

		public LogContext()
			: this(Guid.NewGuid())
		{
		}

		public LogContext(object id)
		{
			this.parent = LogContext.Current;
			this.id = id;

			LogContext.Current = this;
		}

		public static LogContext Current
		{
			get
			{
				return LogicalThreadContext.GetData<LogContext>(logContextKey);
			}

			private set
			{
				if (value == null)
				{
					LogicalThreadContext.FreeNamedDataSlot(logContextKey);
				}
				else
				{
					LogicalThreadContext.SetData(logContextKey, value);
				}
			}
		}

		public object Id
		{
			get
			{
				return this.id;
			}
		}

		public LogContext Parent
		{
			get
			{
				return this.parent;
			}
		}

		public void Dispose()
		{
			if (!this.disposed)
			{
				this.disposed = true;
				// The flag is set before this check, so an out-of-order Dispose throws once and
				// leaves Current unchanged.
				if (this != LogContext.Current)
				{
					throw new InvalidOperationException("LogContext disposed out of order!");
				}
				LogContext.Current = this.Parent;
			}
		}

		public override string ToString()
		{
			if (this.disposed)
			{
				throw new ObjectDisposedException("LogContext");
			}

			// Caching holds because the id and the parent chain are readonly.
			if (string.IsNullOrEmpty(this.cachedOutput))
			{
				var stackItems = new List<string>();
				// Walks from this context up to the root. After Reverse the root comes first: id A
				// with B nested inside it gives "A -> B".
				for (LogContext current = this; current != null; current = current.parent)
				{
					stackItems.Add(current.id.ToString());
				}

				stackItems.Reverse();
				this.cachedOutput = string.Join(" -> ", stackItems.ToArray());
			}

			return this.cachedOutput;
		}

		public override int GetHashCode()
		{
			return this.ToString().GetHashCode();
		}
	}
}
