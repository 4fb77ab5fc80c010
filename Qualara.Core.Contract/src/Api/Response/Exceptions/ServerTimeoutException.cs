/*
 * Exception for a service call that ran out of time; Create wraps a caught exception as the inner
 * exception under a fixed message.
 */
using System;

namespace Qualara.Core.Contract.Api.Response.Exceptions;

public class ServerTimeoutException : Exception
{
    public ServerTimeoutException()
    {
    }

    public ServerTimeoutException(string message)
        : base(message)
    {
    }

    public ServerTimeoutException(string message, Exception inner)
        : base(message, inner)
    {
    }

    public static ServerTimeoutException Create(Exception inner)
    {
        return new ServerTimeoutException("Timeout is elapsed on performing of service call", inner);
    }
}
