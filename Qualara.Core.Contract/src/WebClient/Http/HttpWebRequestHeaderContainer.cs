/*
 * Exposes an HttpWebRequest's header collection through IHttpHeaderContainer by passing each call
 * to the request's Headers, so every change applies directly to that request.
 */
using System.Net;

namespace Qualara.Core.Contract.WebClient.Http;

public class HttpWebRequestHeaderContainer : IHttpHeaderContainer
{
    private readonly HttpWebRequest _webRequest;

    public HttpWebRequestHeaderContainer(HttpWebRequest webRequest)
    {
        _webRequest = webRequest;
    }
    
    public bool Contains(string headerName)
    {
        // This lookup is case-sensitive, unlike FirstWithName.
        return _webRequest.Headers.AllKeys.Contains(headerName);
    }

    public void Add(string headerName, string value)
    {
        // The request's header collection rejects some headers and names by throwing
        // ArgumentException, which propagates to the caller here.
        _webRequest.Headers.Add(headerName, value);
    }

    public bool TryAddWithoutValidation(string headerName, string value)
    {
        // Adds through the validating path; a rejected header reports false.
        try
        {
            _webRequest.Headers.Add(headerName, value);
        }
        catch (ArgumentException)
        {
            // Only ArgumentException is turned into false; other exceptions still propagate.
            return false;
        }
        return true;
    }

    public KeyValuePair<string, IEnumerable<string>> FirstWithName(string headerName)
    {
        // Throws if no header matches the name, compared ignoring case.
        var foundHeaderName = _webRequest.Headers.AllKeys.First(key => String.Compare(key, headerName, StringComparison.OrdinalIgnoreCase) == 0);
        var values = _webRequest.Headers.GetValues(foundHeaderName);
        // The key is returned with its stored casing, so asking for "content-type" yields
        // "Content-Type" when that is how it was added.
        return new KeyValuePair<string, IEnumerable<string>>(foundHeaderName!, values!);
    }

    public void Remove(string headerName)
    {
        _webRequest.Headers.Remove(headerName);
    }
}
