/*
 * Adapts the request headers of an HttpRequestMessage to the header container that client
 * behaviors use to check, add, read and remove headers.
 */
using System.Net.Http.Headers;

namespace Qualara.Core.Contract.WebClient.Http;

public class HttpRequestMessageHeaderContainer : IHttpHeaderContainer
{
    private readonly HttpRequestMessage _message;

    public HttpRequestMessageHeaderContainer(HttpRequestMessage message)
    {
        _message = message;
    }
    
    public bool Contains(string headerName)
    {
        return _message.Headers.Contains(headerName);
    }

    public void Add(string headerName, string value)
    {
        // Add validates the value; TryAddWithoutValidation accepts values that this validating
        // path would reject.
        _message.Headers.Add(headerName, value);
    }

    public bool TryAddWithoutValidation(string headerName, string value)
    {
        return _message.Headers.TryAddWithoutValidation(headerName, value);
    }

    public KeyValuePair<string, IEnumerable<string>> FirstWithName(string headerName)
    {
        // Compares names case-insensitively, but throws InvalidOperationException when no header
        // matches, so call Contains first.
        return _message.Headers.First(it => string.Compare(it.Key, headerName, StringComparison.OrdinalIgnoreCase) == 0);
    }

    public void Remove(string headerName)
    {
        _message.Headers.Remove(headerName);
    }
}
