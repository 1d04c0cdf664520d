/*
 * Hands out one cached logger per name, keyed by the name or a type's FullName, each a GarvatecLog
 * at LogLevel.All; later calls for a name return the first stored instance.
 */
namespace daltaTo.Common.Logging
{
	using System;
	using System.Collections.Concurrent;

	public static class Logger
	{
		private static readonly ConcurrentDictionary<string, ILog> cachedLogs =
			new ConcurrentDictionary<string, ILog>();

		public static ILog GetLogger<T>()
		{
			return GetLogger(typeof(T));
		}

		public static ILog GetLogger(Type type)
		{
			return GetLogger(type.FullName);
		}

		public static ILog GetLogger(string name)
		{
			return cachedLogs.GetOrAdd(name, new GarvatecLog(name, LogLevel.All));
		}
	}
}
