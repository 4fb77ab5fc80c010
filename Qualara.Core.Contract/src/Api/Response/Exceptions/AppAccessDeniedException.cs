/*
 * Exception that Response.EnsureSuccess throws for AppAccessDenied codes. It offers the usual
 * constructor set, including a serialization constructor that passes its SerializationInfo and
 * context to the base.
 */
using System;
using System.Runtime.Serialization;

namespace Qualara.Core.Contract.Api.Response.Exceptions;

public class AppAccessDeniedException : Exception
{
    public AppAccessDeniedException()
    {
    }

    public AppAccessDeniedException(string message)
        : base(message)
    {
    }

    public AppAccessDeniedException(string message, Exception inner)
        : base(message, inner)
    {
    }

    protected AppAccessDeniedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
