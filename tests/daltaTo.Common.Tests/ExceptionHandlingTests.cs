/*
 * Installs exception policies through the bootstrapper's exception-handling step, then checks what
 * ExceptionHandler.HandleException returns or throws. Each policy names an exception type, a flag
 * and a chain of handlers. The test handlers either wrap the exception in an ApplicationException
 * or throw, showing how a replaced result or a failing handler is reported.
 */
using System;
using System.IO;
using CommonServiceLocator;
using daltaTo.Common.Boot.Steps;
using daltaTo.Common.ExceptionHandling;
using Xunit;

namespace daltaTo.Common.Tests
{
    public class ExceptionHandlingTests
    {
        [Fact]
        public void TheFirstPolicyCoveringTheExceptionDecidesWhatIsRethrown()
        {
            var wrap = new WrappingHandler();
            UsePolicies(
                new ExceptionHandlerPolicy(typeof(IOException), false, wrap, new LoggingExceptionHandler()),
                new ExceptionHandlerPolicy(typeof(ArgumentException), true));

            Exception handled;
            // FileNotFoundException derives from IOException, so the first policy's handlers run.
            // The WrappingHandler result comes back in handled, wrapping the original.
            Assert.True(ExceptionHandler.HandleException(new FileNotFoundException("gone"), out handled));
            Assert.Equal("gone", Assert.IsType<ApplicationException>(handled).InnerException.Message);

            // ArgumentNullException derives from ArgumentException, so the second policy, which
            // has no handlers, applies and the call returns false.
            Assert.False(ExceptionHandler.HandleException(new ArgumentNullException("x"), out handled));
            // No policy covers InvalidOperationException, so handling it throws.
            Assert.Throws<ExceptionHandlingException>(() => ExceptionHandler.HandleException(new InvalidOperationException(), out handled));
        }

        [Fact]
        public void AFailingHandlerReportsBothTheOriginalAndTheFailure()
        {
            var original = new IOException("disk");
            UsePolicies(new ExceptionHandlerPolicy(typeof(Exception), false, new WrappingHandler(), new FailingHandler()));

            Exception handled;
            // WrappingHandler runs before FailingHandler, so the error carries the original, the
            // wrapped exception and the handler's own failure as its inner exception.
            var error = Assert.Throws<ExceptionHandlingException>(() => ExceptionHandler.HandleException(original, out handled));

            Assert.Same(original, error.OriginalException);
            Assert.IsType<ApplicationException>(error.ModifiedException);
            Assert.IsType<NotSupportedException>(error.InnerException);
        }

        /// <summary>Installs the policies the way the bootstrapper does, through its exception-handling step.</summary>
        private static void UsePolicies(params ExceptionHandlerPolicy[] policies)
        {
            ServiceLocator.SetLocatorProvider(() => null);
            var step = new ExceptionHandlingBootstrapperStep(p => { }) { Policies = policies };
            Assert.True(step.Run());
        }

        private class WrappingHandler : IExceptionHandler
        {
            public Exception Handle(Exception e)
            {
                return new ApplicationException("wrapped", e);
            }
        }

        private class FailingHandler : IExceptionHandler
        {
            public Exception Handle(Exception e)
            {
                throw new NotSupportedException();
            }
        }
    }
}
