/*
 * Runs a local HTTP server for tests. The constructor picks a free loopback port, starts an
 * HttpListener on it and launches a background loop that accepts one request at a time. Each
 * request becomes a Received record holding the method, path and query, case-insensitive headers
 * and UTF-8 body. The record is appended to Requests under a lock and then passed to the handler,
 * whose status and body are sent back as JSON. Dispose closes the listener, so the pending accept
 * fails and the loop returns.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Qualara.Tests.Loopback;

/// <summary>
/// HTTP listener on 127.0.0.1 that answers each request through a handler and records what it was
/// sent.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    public record Received(string Method, string PathAndQuery, IDictionary<string, string?> Headers, string Body);

    private readonly HttpListener _listener = new();
    private readonly Func<Received, (int Status, string Body)> _handler;

    public LoopbackServer(Func<Received, (int Status, string Body)> handler)
    {
        _handler = handler;
        // Binding port 0 lets the operating system choose a free port. The probe is stopped again
        // so that HttpListener can bind that same port under the prefix built from it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(BaseUrl);
        _listener.Start();
        // The serve loop runs unawaited for the server's lifetime, and the constructor returns as
        // soon as the listener is started.
        _ = Task.Run(ServeAsync);
    }

    public string BaseUrl { get; }

    public List<Received> Requests { get; } = [];

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                // After Dispose closes the listener, this await throws. The filter below swallows
                // that exception only once listening has stopped, so any other failure ends the
                // loop task with that exception.
                context = await _listener.GetContextAsync();
            }
            catch (Exception) when (!_listener.IsListening)
            {
                return;
            }
            using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
            var received = new Received(
                context.Request.HttpMethod,
                context.Request.Url!.PathAndQuery,
                context.Request.Headers.AllKeys.ToDictionary(k => k!, k => context.Request.Headers[k], StringComparer.OrdinalIgnoreCase),
                await reader.ReadToEndAsync());
            // Test code reads Requests from another thread, so appends are locked. The request is
            // recorded before the handler runs, so it appears in Requests even if the handler's
            // reply is never sent.
            lock (Requests)
            {
                Requests.Add(received);
            }
            var (status, body) = _handler(received);
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            // Setting the length up front sends the body with a fixed Content-Length; for an empty
            // body the length is 0.
            context.Response.ContentLength64 = bytes.Length;
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
