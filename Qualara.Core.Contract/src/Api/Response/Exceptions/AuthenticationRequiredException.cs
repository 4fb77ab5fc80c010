/*
 * Exception that EnsureSuccess throws when a response carries AuthenticationRequired.
 */
using System;

namespace Qualara.Core.Contract.Api.Response.Exceptions
{
    public class AuthenticationRequiredException : Exception
    {
        public AuthenticationRequiredException(string message) : base(message) { }
    }
}
