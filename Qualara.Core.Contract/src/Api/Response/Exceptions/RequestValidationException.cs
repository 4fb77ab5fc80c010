/*
 * Aggregate exception for request validation errors whose message counts the inner errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Contract.Api.Response.Exceptions;

public class RequestValidationException : AggregateException
{
    public RequestValidationException(IReadOnlyList<Exception> exceptions) : base(FormatAggregatedExceptionMessage(exceptions.Count), exceptions)
    {
    }

    public RequestValidationException(string message) : base(message)
    {
    }

    private static string FormatAggregatedExceptionMessage(int innerExceptionsCount) => $"Request validation error(s) ({innerExceptionsCount})";

    /// <summary>
    /// With two inner errors "a" and "b", this returns "Request validation error(s) (2): a, b".
    /// With none, as after the message-only constructor, it returns the plain message.
    /// </summary>
    public string ToResponseErrorMessage()
    {
        if (!InnerExceptions.Any())
            return Message;

        var errors = InnerExceptions.Select(it => it.Message);
        return FormatAggregatedExceptionMessage(InnerExceptions.Count) + ": " + string.Join(", ", errors);
    }
}
