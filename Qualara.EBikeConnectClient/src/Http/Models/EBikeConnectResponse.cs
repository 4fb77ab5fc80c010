/*
 * Holds the outcome of one API call, built either by Create with a parsed envelope or by
 * CreateError with error text. Success depends only on the envelope, so a result from CreateError
 * always fails. EnsureSuccess throws on failure, and UnwrapValue returns the payload after that
 * check. The extension methods await a pending call and then do the same.
 */
using System.Net;

namespace Qualara.EBikeConnectClient.Http.Models;

/// <summary>
/// Outcome of one API call: the HTTP status with either the reply envelope or an error text.
/// </summary>
public class EBikeConnectResponse<T>
{
    private readonly EBikeConnectHttpResponseModel<T>? _responseModel;
    private readonly string? _error;

    private EBikeConnectResponse(HttpStatusCode statusCode, EBikeConnectHttpResponseModel<T>? responseModel, string? error)
    {
        StatusCode = statusCode;
        _responseModel = responseModel;
        _error = error;
    }

    public HttpStatusCode StatusCode { get; }

    /// <summary>
    /// The HTTP status code plays no part here, and a missing envelope counts as failure.
    /// </summary>
    public bool IsSuccess => _responseModel?.IsSuccess() ?? false;

    public static EBikeConnectResponse<T> Create(HttpStatusCode statusCode, EBikeConnectHttpResponseModel<T>? responseModel) =>
        new(statusCode, responseModel, null);

    public static EBikeConnectResponse<T> CreateError(HttpStatusCode statusCode, string error) =>
        new(statusCode, null, error);

    /// <summary>
    /// Throws EBikeConnectException with the error text when the call failed.
    /// </summary>
    public void EnsureSuccess()
    {
        if (!IsSuccess)
        {
            // Explicit error text takes precedence over the envelope's own message.
            throw new EBikeConnectException(StatusCode, _error ?? _responseModel?.GetErrorMessage());
        }
    }

    public T UnwrapValue()
    {
        EnsureSuccess();
        // EnsureSuccess has returned, so the envelope is present.
        return _responseModel!.Response!;
    }
}

public static class EBikeConnectResponseExtensions
{
    public static async Task<T> UnwrapValueAsync<T>(this Task<EBikeConnectResponse<T>> task)
    {
        var response = await task;
        return response.UnwrapValue();
    }

    public static async Task EnsureSuccessAsync<T>(this Task<EBikeConnectResponse<T>> task)
    {
        var response = await task;
        response.EnsureSuccess();
    }
}
