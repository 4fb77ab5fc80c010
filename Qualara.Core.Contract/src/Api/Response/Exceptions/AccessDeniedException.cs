/*
 * Exception that EnsureSuccess throws for an AccessDenied error code.
 */
using System;

namespace Qualara.Core.Contract.Api.Response.Exceptions;

public class AccessDeniedException : Exception
{
    public AccessDeniedException(string message) : base(message)
    {
    }
}
