/*
 * Assembles one POST HttpRequestMessage for a named API method. WithJsonBody and WithPagingModel
 * store state in fields and return the builder for chaining. Build then combines that state with
 * the connection settings: it forms the URL from endpoint, version and method name, adds paging,
 * language and vendor query parameters, sets the Accept and bearer Authorization headers, and
 * attaches the JSON body as UTF-8 content.
 */
using System.Globalization;
using System.Text;
using Flurl;
using Qualara.EBikeConnectClient.Http.Models;

namespace Qualara.EBikeConnectClient.Http;

/// <summary>
/// Builds one API request: POST to {ApiEndpoint}/{ApiVersion}/{method name} with a JSON body and
/// the bearer token.
/// </summary>
public class EBikeConnectRequestBuilder
{
    private readonly string _methodName;
    private string? _jsonBody;
    private EBikeConnectPagingModel? _pagingModel;

    public EBikeConnectRequestBuilder(string methodName)
    {
        _methodName = methodName;
    }

    public EBikeConnectRequestBuilder WithJsonBody<TRequestContent>(TRequestContent requestContent)
    {
        // The body is serialized right away, so later changes to the passed object are not sent. A
        // null argument clears any earlier body.
        _jsonBody = requestContent is null ? null : EBikeConnectJsonSerializer.Serialize(requestContent);
        return this;
    }

    /// <summary>
    /// Sent as limit (page size) and offset (entries before the page).
    /// </summary>
    public EBikeConnectRequestBuilder WithPagingModel(EBikeConnectPagingModel pagingModel)
    {
        _pagingModel = pagingModel;
        return this;
    }

    public HttpRequestMessage Build(IEBikeConnectionInfo connectionInfo, string authorizationToken)
    {
        var url = new Url(connectionInfo.ApiEndpoint)
            .AppendPathSegment(connectionInfo.ApiVersion)
            .AppendPathSegment(_methodName);
        if (_pagingModel is not null)
        {
            url.SetQueryParam(EBikeConnectHttpConstants.QueryParams.Limit, _pagingModel.PageSize.ToString(CultureInfo.InvariantCulture));
            // Offset counts the entries before the zero-based page, e.g. page 2 with size 100
            // gives offset 200.
            url.SetQueryParam(EBikeConnectHttpConstants.QueryParams.Offset, (_pagingModel.PageNumber * _pagingModel.PageSize).ToString(CultureInfo.InvariantCulture));
        }
        // A blank or whitespace setting adds no parameter.
        if (!string.IsNullOrWhiteSpace(connectionInfo.ClientLanguage))
        {
            url.SetQueryParam(EBikeConnectHttpConstants.QueryParams.Language, connectionInfo.ClientLanguage);
        }
        if (!string.IsNullOrWhiteSpace(connectionInfo.CompanyName))
        {
            url.SetQueryParam(EBikeConnectHttpConstants.QueryParams.Vendor, connectionInfo.CompanyName);
        }
        var request = new HttpRequestMessage(HttpMethod.Post, url.ToUri());
        request.Headers.Add(EBikeConnectHttpConstants.Headers.Accept, EBikeConnectHttpConstants.ApplicationJson);
        request.Headers.Add(EBikeConnectHttpConstants.Headers.Authorization, $"Bearer {authorizationToken}");
        // Without a body the request gets no content, and so no Content-Type header.
        if (_jsonBody is not null)
        {
            request.Content = new StringContent(_jsonBody, Encoding.UTF8, EBikeConnectHttpConstants.ApplicationJson);
        }
        return request;
    }
}
