namespace Qualara.SyncTool.Common;

using System.Diagnostics;
using Qualara.Core.Contract.Api.Html;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.WebClient;
using Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Wraps the shared <see cref="HttpSender"/> so every post request is gated through the
/// ambient <see cref="MisaviaCallThrottle"/>, without any action knowing about throttling.
///
/// When an ambient throttle is set, we wait on it, call through, and record the elapsed
/// time for the call kind. If no throttle is set, calls pass straight through to the inner
/// sender with no wait or measurement. Stream and HTML-page calls always pass straight through.
/// </summary>
public sealed class ThrottledHttpSender : IHttpSender
{
    private Qualara.Core.Contract.WebClient.HttpSender _inner;
    private string _host;

    /// <param name="inner">
    /// The real <see cref="HttpSender"/>.
    /// </param>
    public ThrottledHttpSender(Qualara.Core.Contract.WebClient.HttpSender inner)
    {
        // Stays empty until Configuration is set, so call kinds recorded before that start with an
        // empty host.
        _host = string.Empty;
        _inner = inner;
    }

    /// <summary>
    /// Forwarded to the wrapped sender; the BaseAddress is remembered to qualify call kinds.
    /// </summary>
    public WebClientConfiguration Configuration
    {
        set
        {
            _inner.Configuration = value;
            // A null BaseAddress becomes empty, so Kind never embeds a null host.
            _host = value.BaseAddress ?? string.Empty;
        }
    }

    /// <summary>
    /// Forwarded to the wrapped sender.
    /// </summary>
    public IApiUrlMap ApiUrlMap
    {
        set => _inner.ApiUrlMap = value;
    }

    public TResponse Post<TResponse>(
        Qualara.Core.Contract.Api.Requests.IRequest request,
        string moduleName, string serviceName, string method)
        where TResponse : Qualara.Core.Contract.Api.Response.IResponse =>
        Throttled(moduleName, serviceName, method, () => _inner.Post<TResponse>(request, moduleName, serviceName, method));

    public async Task<TResponse> PostAsync<TResponse>(
        Qualara.Core.Contract.Api.Requests.IRequest request,
        string moduleName, string serviceName, string method)
        where TResponse : Qualara.Core.Contract.Api.Response.IResponse
    {
        // Reads the ambient throttle once, so the wait and the record use the same throttle even
        // if it changes during the await.
        var ambient = MisaviaCallThrottle.Current;
        // Without an ambient throttle the call is neither paced nor timed.
        if (ambient is not { } current) return await _inner.PostAsync<TResponse>(request, moduleName, serviceName, method);
        var (throttle, cancel) = current;

        // The wait happens before the stopwatch starts, so queueing time is never counted in the
        // recorded duration.
        throttle.Wait(cancel);
        var watch = Stopwatch.StartNew();
        // Recording in finally means failed or cancelled calls still report their elapsed time.
        try { return await _inner.PostAsync<TResponse>(request, moduleName, serviceName, method); }
        finally { throttle.Record(Kind(moduleName, serviceName, method), watch.Elapsed); }
    }

    public Task<Response<IStreamWithMetadata>> GetStreamAsync(
        Qualara.Core.Contract.Api.Requests.IRequest request,
        string moduleName, string serviceName, string method) =>
        // Passed straight through, without throttling.
        _inner.GetStreamAsync(request, moduleName, serviceName, method);

    public Response<IStreamWithMetadata> GetStream(
        Qualara.Core.Contract.Api.Requests.IRequest request,
        string moduleName, string serviceName, string method) =>
        _inner.GetStream(request, moduleName, serviceName, method);

    public Task<Response<HtmlPage>> GetHtmlPageAsync(
        Qualara.Core.Contract.Api.Requests.IRequest request,
        string moduleName, string serviceName, string method) =>
        _inner.GetHtmlPageAsync(request, moduleName, serviceName, method);

    public Response<HtmlPage> GetHtmlPage(
        Qualara.Core.Contract.Api.Requests.IRequest request,
        string moduleName, string serviceName, string method) =>
        _inner.GetHtmlPage(request, moduleName, serviceName, method);

    /// <summary>
    /// Synchronous counterpart of PostAsync with the same wait, time and record order; call runs at
    /// most once.
    /// </summary>
    private T Throttled<T>(string moduleName, string serviceName, string method, Func<T> call)
    {
        var ambient = MisaviaCallThrottle.Current;
        if (ambient is not { } current) return call();
        var (throttle, cancel) = current;

        // Waiting with the ambient token lets a cancelled run stop while queued, before any
        // request is sent.
        throttle.Wait(cancel);
        var watch = Stopwatch.StartNew();
        try
        {
            return call();
        }
        finally
        {
            // Recorded even when call throws, so slow failures still count against the endpoint.
            throttle.Record(Kind(moduleName, serviceName, method), watch.Elapsed);
        }
    }

    /// <summary>A host-qualified name for the call kind, so the same endpoint on different
    /// hosts is measured separately.</summary>
    private string Kind(string moduleName, string serviceName, string method) =>
        $"{_host} {moduleName}/{serviceName}/{method}";
}
