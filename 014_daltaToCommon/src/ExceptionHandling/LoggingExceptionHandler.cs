/*
 * Exception handler that returns the exception it receives unchanged, so the policy chain passes
 * it on as is.
 */
using System;
using Ninject;
using daltaTo.Common.Logging;

namespace daltaTo.Common.ExceptionHandling
{
	public class LoggingExceptionHandler : IExceptionHandler
	{
		public Exception Handle(Exception e)
		{
			return e;
		}

		private static readonly ILog log = Logger.GetLogger(typeof(LoggingExceptionHandler));
	}
}
