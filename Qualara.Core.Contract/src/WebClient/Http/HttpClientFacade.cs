/*
 * Hands out long-lived HttpClient instances: one lazily created default client without
 * decompression, and one cached client for each other decompression setting that is requested.
 * Every client allows redirects and gets the configured timeout when it is created.
 */
using System.Collections.Concurrent;
using System.Net;

namespace Qualara.Core.Contract.WebClient.Http;

public class HttpClientFacade : IHttpClientFacade
{
    private readonly IHttpClientConfiguration _httpClientConfiguration;
    private readonly Lazy<HttpClient> _defaultHttpClient;
    private readonly ConcurrentDictionary<DecompressionMethods, HttpClient> _decompressionHttpClients = new();
    
    public HttpClientFacade(IHttpClientConfiguration httpClientConfiguration)
    {
        _httpClientConfiguration = httpClientConfiguration;
        _defaultHttpClient = new Lazy<HttpClient>(() => CreateHttpClient(DecompressionMethods.None));
    }

    public HttpClient GetHttpClient() => _defaultHttpClient.Value;

    public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
    {
        return GetHttpClient().SendAsync(request);
    }

    public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, DecompressionMethods decompressionMethods)
    {
        var httpClient = decompressionMethods == DecompressionMethods.None
            ? GetHttpClient()
            : _decompressionHttpClients.GetOrAdd(decompressionMethods, CreateHttpClient);
        
        return httpClient.SendAsync(request);
    }

    private HttpClient CreateHttpClient(DecompressionMethods methods)
    {
        var httpClient = new HttpClient(handler: new HttpClientHandler
        {
            AllowAutoRedirect = true,
            AutomaticDecompression = methods
        });
        // The timeout is applied only here, so clients that already exist keep the timeout they
        // got when they were created.
        _httpClientConfiguration.Apply(httpClient);
        return httpClient;
    }
}
