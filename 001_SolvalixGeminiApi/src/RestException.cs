/*
 * Wraps a caught exception together with an HTTP status, keeping its message and stack trace in
 * fields that the overrides return.
 */
using System;
using System.Net;

namespace Solvalix.Gemini.Api
{
    public class RestException :  Exception
    {
        private string _message;
        private string _stackTrace;

        public RestException(Exception ex, HttpStatusCode statusCode)
        {
            _message = ex.Message;
            _stackTrace = ex.StackTrace;
            ExceptionType = ex.Message;
            this.StatusCode = statusCode;
            // Each inner exception is rebuilt recursively with the same status. The hiding
            // property holds that chain, while base Exception.InnerException stays null.
            if(ex.InnerException != null)
            {
                InnerException = new RestException(ex.InnerException, statusCode);
            }
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string ExceptionType { get; private set; }

        public override string Message
        {
            get { return _message; }
        }

        public override string StackTrace
        {
            get { return _stackTrace; }
        }

        public new RestException InnerException { get; private set; }
    }
}
