using System;
using System.Collections.Generic;
using System.Linq;

namespace daltaTo.Common.ExceptionHandling
{
    /// <summary>
    /// Provides handling facilities for exceptions for the business and presentation layers.
    /// </summary>
    public static class ExceptionHandler
    {
        /// <summary>
        /// The exception data index that can specify where a fatal exception occurs.
        /// </summary>
        public const string IsFatal = "IsFatal";

        /// <summary>
        /// Initializes the <see cref="ExceptionHandler"/> class.
        /// </summary>
        static ExceptionHandler()
        {
            // The default is one catch-all policy for Exception that logs through
            // LoggingExceptionHandler.
            Policies = new[] { new ExceptionHandlerPolicy(typeof(Exception), false, new IExceptionHandler[] { new LoggingExceptionHandler() }) };
        }

        /// <summary>
        /// Gets the policies that are used to handle the exceptions.
        /// </summary>
        /// <value>
        /// The policies.
        /// </value>
        public static IEnumerable<ExceptionHandlerPolicy> Policies { get; internal set; }

        /// <summary>
        /// Handles the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="handledException">The handled exception.</param>
        /// <returns>
        /// True if the exception is replaced by a new exception.
        /// </returns>
        /// <exception cref="ArgumentNullException">Throws when exception is null.</exception>
        public static bool HandleException(Exception exception, out Exception handledException)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // Read once into a local, so a reassignment of Policies during the call cannot change
            // the set being searched.
            IEnumerable<ExceptionHandlerPolicy> policies = Policies;

            if (policies == null)
            {
                throw new InvalidOperationException("No policies were configured.");
            }

            // The first policy whose type is the exception's type or a base of it wins, so order
            // matters. With policies for Exception and then IOException, an IOException goes to
            // the Exception policy.
            var policy = (from p in policies where p.Type.IsAssignableFrom(exception.GetType()) select p).FirstOrDefault();

            // Happens when no configured policy covers the exception's type, for example when none
            // is registered for Exception.
            if (policy == null)
            {
                throw new ExceptionHandlingException("No policy was found that can handle the exception.");
            }

            // The policy alone decides the result and what handledException holds.
            return policy.HandleException(exception, out handledException);
        }
    }
}
