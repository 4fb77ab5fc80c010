/*
 * Exception for a failed HTTP call that keeps the status code and puts the path, the status (e.g.
 * 404 NotFound) and the response body into its message.
 */
using System.Net;

namespace Qualara.Core.Contract.WebClient.Http;

public class CustomHttpException : Exception
{
    public CustomHttpException(HttpStatusCode statusCode, string urlPath, string responseString, string message)
        : base($"{message}\r\nPath: {urlPath}\r\nStatus code: {(int) statusCode} {statusCode}\r\nResponse string: [{responseString}]")
    {
        StatusCode = statusCode;
    }

    public HttpStatusCode StatusCode { get; }
}
