/*
 * Exception raised when a handler fails while handling another exception. It keeps the exception
 * as first raised and as changed by the handlers, with the handler failure as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace daltaTo.Common.ExceptionHandling
{
	[Serializable]
	public class ExceptionHandlingException : Exception
	{
		private const string ErrorMessage = "An unexpected error occurred while handling an exception.";
		private readonly Exception modified;
		private readonly Exception original;

		/// <summary>
		/// With this constructor both kept exceptions stay null, which ToString allows for.
		/// </summary>
		public ExceptionHandlingException(string message)
			: base(message)
		{
		}
		public ExceptionHandlingException(Exception inner, Exception modified, Exception original)
			: base(ErrorMessage, inner)
		{
			if (modified == null)
				throw new ArgumentNullException("modified");
			if (original == null)
				throw new ArgumentNullException("original");

			this.modified = modified;
			this.original = original;
		}
		/// <summary>
		/// Only base fields are restored here, so both properties read null after deserialization.
		/// </summary>
		protected ExceptionHandlingException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public Exception OriginalException
		{
			get { return original; }
		}

		public Exception ModifiedException
		{
			get { return modified; }
		}

		public override string ToString()
		{
			var local = this.modified == null ? string.Empty : this.modified.ToString();
			var server = this.original == null ? string.Empty : this.original.ToString();

			// Output order is the modified exception text, the original exception text, then this
			// exception's own text, each on its own line. A null part prints as empty.
			return string.Format("{1}{0}{2}{0}{3}", Environment.NewLine, local, server, base.ToString());
		}
	}
}
