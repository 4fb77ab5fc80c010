/*
 * Contracts for the HTTP layer. The facade exposes its HttpClient and sends messages, optionally
 * with chosen decompression methods. The configuration applies a timeout and decompression to
 * either an HttpClient or an HttpWebRequest. Behaviors write headers through a container that
 * hides which request class holds them.
 */
using System.Net;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.WebClient.Http;

public interface IHttpClientFacade
{
    HttpClient GetHttpClient();

    Task<HttpResponseMessage> SendAsync(HttpRequestMessage request);

    Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, DecompressionMethods decompressionMethods);
}

public interface IHttpClientConfiguration
{
    TimeSpan? Timeout { get; }

    DecompressionMethods AutomaticDecompression { get; }

    void Apply(HttpClient httpClient);

    void Apply(HttpWebRequest webRequest);
}

/// <summary>
/// The headers of an outgoing request, whichever request class carries them.
/// </summary>
public interface IHttpHeaderContainer
{
    bool Contains(string headerName);

    void Add(string headerName, string value);

    /// <summary>
    /// Reports with its bool whether the header was added, while Add returns nothing.
    /// </summary>
    bool TryAddWithoutValidation(string headerName, string value);

    KeyValuePair<string, IEnumerable<string>> FirstWithName(string headerName);

    void Remove(string headerName);
}

/// <summary>
/// Adds headers to every request the sender sends.
/// </summary>
public interface IHttpClientBehavior
{
    void Apply<TRequest>(TRequest request, IHttpHeaderContainer headers) where TRequest : IRequest;
}

public enum PartKind
{
    Index,
    Property
}
