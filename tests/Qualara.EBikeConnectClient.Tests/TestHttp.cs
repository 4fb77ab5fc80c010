/*
 * Builds the two dependencies the client tests need. One is an HttpClientFacade whose
 * configuration sets no timeout and no decompression, and whose Apply methods change nothing on
 * the client or the request. The other is an IKeyValueConfiguration that simply exposes the
 * dictionary it is given.
 */
using System.Net;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.WebClient.Http;

namespace Qualara.Tests.Loopback;

/// <summary>
/// The program's HttpClientFacade with default client settings, and a configuration from a
/// dictionary.
/// </summary>
public static class TestHttp
{
    public static IHttpClientFacade CreateFacade() => new HttpClientFacade(new DefaultClientConfiguration());

    public static IKeyValueConfiguration CreateConfiguration(Dictionary<string, string> values) => new Configuration(values);

    private sealed class DefaultClientConfiguration : IHttpClientConfiguration
    {
        public TimeSpan? Timeout => null;
        public DecompressionMethods AutomaticDecompression => DecompressionMethods.None;
        public void Apply(HttpClient httpClient) { }
        public void Apply(HttpWebRequest webRequest) { }
    }

    /// <summary>
    /// The dictionary reference is stored as passed, so entries added to it later are visible
    /// through Dictionary.
    /// </summary>
    private sealed class Configuration(IReadOnlyDictionary<string, string> dictionary) : IKeyValueConfiguration
    {
        public IReadOnlyDictionary<string, string> Dictionary { get; } = dictionary;
    }
}
