/*
 * Contract that takes an exception and returns an exception.
 */
using System;

namespace daltaTo.Common.ExceptionHandling
{
    public interface IExceptionHandler
    {
        Exception Handle(Exception e);
    }
}
