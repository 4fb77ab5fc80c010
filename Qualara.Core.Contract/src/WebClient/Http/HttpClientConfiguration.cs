/*
 * Reads an optional HTTP timeout in minutes from key-value configuration and applies it to an
 * HttpClient or an HttpWebRequest. A missing setting or zero leaves each client's default timeout
 * in place.
 */
using System.Net;
using Qualara.Core.Contract.Config;

namespace Qualara.Core.Contract.WebClient.Http;

internal class HttpClientConfiguration : IHttpClientConfiguration
{
    private readonly IKeyValueConfiguration _keyValueConfiguration;
    
    private const string HttpClientTimeoutInMinutes = "HttpClientTimeoutInMinutes";

    public HttpClientConfiguration(IKeyValueConfiguration keyValueConfiguration)
    {
        _keyValueConfiguration = keyValueConfiguration;
    }

    public TimeSpan? Timeout
    {
        get
        {
            // Looked up on every access instead of being cached.
            var httpClientTimeoutInMinutes = _keyValueConfiguration.GetIntValueOrDefault(HttpClientTimeoutInMinutes, 0);
            return httpClientTimeoutInMinutes == 0 ? null : TimeSpan.FromMinutes(httpClientTimeoutInMinutes);
        }
    }

    /// <summary>
    /// This configuration never turns on decompression.
    /// </summary>
    public DecompressionMethods AutomaticDecompression => DecompressionMethods.None;

    public void Apply(HttpClient httpClient)
    {
        var timeout = Timeout;
        if (timeout.HasValue)
        {
            httpClient.Timeout = timeout.Value;
        }
    }

    public void Apply(HttpWebRequest webRequest)
    {
        var timeout = Timeout;
        if (timeout.HasValue)
        {
            // The same value limits both the whole request and each read or write, e.g. 2 minutes
            // gives 120000 ms.
            var milliseconds = (int) timeout.Value.TotalMilliseconds;
            webRequest.Timeout = milliseconds;
            webRequest.ReadWriteTimeout = milliseconds;
        }
    }
}
