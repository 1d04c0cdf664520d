/*
 * Rule for handling one exception type. HandleException passes the exception through each handler
 * in order, each handler receiving the previous result, and reports whether the caller should
 * rethrow the final result.
 */
using System;
using System.Collections.Generic;

namespace daltaTo.Common.ExceptionHandling
{
	public class ExceptionHandlerPolicy
	{
		public ExceptionHandlerPolicy(Type type, bool ignore, params IExceptionHandler[] handlers)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			if (handlers == null)
				throw new ArgumentNullException("handlers");

			this.Type = type;
			this.Ignore = ignore;
			this.Handlers = handlers;
		}

		public Type Type { get; private set; }
		public IEnumerable<IExceptionHandler> Handlers { get; private set; }
		public bool Ignore { get; set; }

		public bool HandleException(Exception e, out Exception handledException)
		{
			var originalException = e;

			try
			{
				foreach (var handler in this.Handlers)
				{
					e = handler.Handle(e);
				}

				handledException = e;
				// True unless Ignore is set, so an ignored policy still runs its handlers.
				return !this.Ignore;
			}
			catch (Exception handlingError)
			{
				// A handler failure is wrapped together with the last handler output and the first
				// exception.
				throw new ExceptionHandlingException(handlingError, e, originalException);
			}
		}
	}
}
