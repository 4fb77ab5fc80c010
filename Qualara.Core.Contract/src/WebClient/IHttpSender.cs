/*
 * Sends requests to a service operation named by module, service and method, and returns a typed
 * response, a stream with metadata or an HTML page, each in blocking and async forms. An
 * IApiUrlMap turns the three names into a URL path, and DefaultApiUrlMap builds it by plain string
 * interpolation. Configuration and ApiUrlMap are set-only, so they are handed in from outside and
 * cannot be read back through this interface.
 */
using Qualara.Core.Contract.Api.Html;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Core.Contract.WebClient;

public interface IHttpSender
{
    WebClientConfiguration Configuration { set; }

    IApiUrlMap ApiUrlMap { set; }

    TResponse Post<TResponse>(IRequest request, string moduleName, string serviceName, string method) where TResponse : IResponse;

    Task<TResponse> PostAsync<TResponse>(IRequest request, string moduleName, string serviceName, string method) where TResponse : IResponse;

    /// <summary>
    /// The route given as { module, service, method }.
    /// </summary>
    TResponse Post<TResponse>(IRequest request, string[] route) where TResponse : IResponse =>
        Post<TResponse>(request, route[0], route[1], route[2]);

    /// <summary>
    /// Reads only route[0] to route[2], so an array with fewer than three items throws
    /// IndexOutOfRangeException and any extra items are ignored.
    /// </summary>
    Task<TResponse> PostAsync<TResponse>(IRequest request, string[] route) where TResponse : IResponse =>
        PostAsync<TResponse>(request, route[0], route[1], route[2]);

    Response<IStreamWithMetadata> GetStream(IRequest request, string moduleName, string serviceName, string method);

    Task<Response<IStreamWithMetadata>> GetStreamAsync(IRequest request, string moduleName, string serviceName, string method);

    Response<HtmlPage> GetHtmlPage(IRequest request, string moduleName, string serviceName, string method);

    Task<Response<HtmlPage>> GetHtmlPageAsync(IRequest request, string moduleName, string serviceName, string method);
}

public interface IWebClient<out T> where T : class
{
    T Service { get; }

    void Init(WebClientConfiguration configuration);
}

/// <summary>
/// Gives the URL path of a service operation, relative to the base address.
/// </summary>
public interface IApiUrlMap
{
    string GetPath(string moduleName, string serviceName, string method);
}

/// <summary>
/// The gateway's API path (see PathMap.Api), e.g. "/api/pos/sale/getSale".
/// </summary>
public class DefaultApiUrlMap : IApiUrlMap
{
    /// <summary>
    /// Each name is inserted exactly as given, with no escaping and no change of case.
    /// </summary>
    public string GetPath(string moduleName, string serviceName, string method) =>
        $"/api/{moduleName}/{serviceName}/{method}";
}
