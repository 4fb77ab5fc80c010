/*
 * Carries an HTTP status along with the failure. A null or blank message is replaced by the status
 * name, for example "Unauthorized" for 401.
 */
using System.Net;

namespace Qualara.EBikeConnectClient.Http.Models;

public class EBikeConnectException : Exception
{
    public HttpStatusCode? StatusCode { get; }

    public EBikeConnectException(HttpStatusCode statusCode, string? errorMessage = null)
        : base(string.IsNullOrWhiteSpace(errorMessage) ? $"{statusCode}" : errorMessage)
    {
        StatusCode = statusCode;
    }
}
