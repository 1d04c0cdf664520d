/*
 * Drives LoggingFilter by hand around an MVC action. Small HttpContextBase and HttpRequestBase
 * subclasses describe a GET to /orders/list, and a log records each write as one line. The
 * filter's executing and executed calls must give a start line, an error line for the exception
 * passed in, and a finish line, in that order.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using daltaTo.Common.Logging;
using daltaTo.Common.Threading;
using daltaTo.Common.Web.Mvc.Filters;
using Xunit;

namespace daltaTo.Common.Tests
{
    public class LoggingFilterTests
    {
        [Fact]
        public void TimesTheActionOfARequestAndLogsItsError()
        {
            LogicalThreadContext.SetStorage(new CallContextStorage());
            var log = new JournalLog();
            var filter = new LoggingFilter(log);
            var controllerContext = new ControllerContext(new RequestContext(new Context(), new RouteData()), new OrdersController());
            // FindAction resolves the List method by name, giving the descriptor that supplies the
            // controller and action names in the log lines.
            var action = new ReflectedControllerDescriptor(typeof(OrdersController)).FindAction(controllerContext, "List");

            filter.OnActionExecuting(new ActionExecutingContext(controllerContext, action, new Dictionary<string, object>()));
            // The false argument marks the action as not cancelled, and the TimeoutException is
            // what the filter logs as the error.
            filter.OnActionExecuted(new ActionExecutedContext(controllerContext, action, false, new TimeoutException("slow")));

            Assert.Equal("Started - Executing action - GET /orders/list, controller:Orders, action:List", log.Lines[0]);
            Assert.Equal("Unexpected error occurred while executing the action. TimeoutException", log.Lines[1]);
            // The finish line ends with timing text that varies from run to run, so only its
            // prefix is compared.
            Assert.StartsWith("Finished - Executing action - GET /orders/list, controller:Orders, action:List - ", log.Lines[2]);
        }

        public class OrdersController : Controller
        {
            public ActionResult List()
            {
                return new EmptyResult();
            }
        }

        private class Context : HttpContextBase
        {
            /// <summary>
            /// Only Request is overridden, and the request supplies just the method and URL that
            /// appear in the log lines.
            /// </summary>
            private readonly HttpRequestBase m_Request = new GetRequest();

            public override HttpRequestBase Request
            {
                get { return m_Request; }
            }
        }

        private class GetRequest : HttpRequestBase
        {
            public override string HttpMethod
            {
                get { return "GET"; }
            }

            public override Uri Url
            {
                get { return new Uri("http://localhost/orders/list"); }
            }
        }

        private class JournalLog : LogBase
        {
            public readonly List<string> Lines = new List<string>();

            /// <summary>
            /// Every level is enabled, so no write is dropped before it reaches WriteInternal.
            /// </summary>
            public override bool IsTraceEnabled { get { return true; } }

            public override bool IsDebugEnabled { get { return true; } }

            public override bool IsInfoEnabled { get { return true; } }

            public override bool IsWarnEnabled { get { return true; } }

            public override bool IsErrorEnabled { get { return true; } }

            public override bool IsFatalEnabled { get { return true; } }

            protected override void WriteInternal(LogLevel level, object message, Exception exception)
            {
                // A line is the message, plus a space and the exception's type name when one is
                // given, as in the error line ending in " TimeoutException".
                Lines.Add(exception == null ? message.ToString() : message + " " + exception.GetType().Name);
            }
        }
    }
}
