/*
 * Answers one HTTP/1.1 request per connection from the customer display's browser. ServeAsync
 * reads the request through ReadRequestAsync, then either keeps an event-stream writer in _clients
 * (guarded by _gate) until the peer closes, or writes one response with a fixed Content-Length. A
 * broken or cancelled connection ends quietly.
 */
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;

public sealed partial class CustomerDisplay
{
    /// <summary>
    /// Passing false means no byte-order mark, so the StreamWriter on the network stream writes
    /// none before the HTTP status line.
    /// </summary>
    static readonly UTF8Encoding Utf8 = new(false);

    /// <summary>
    /// One connection from the display's browser, plain HTTP/1.1: <c>/</c> the page, <c>/events</c> the sale as
    /// server-sent events (kept open till the display goes), <c>/logo.svg</c> the store's logotype, and
    /// <c>POST /self/…</c> the guest's own answers.
    /// </summary>
    async Task ServeAsync(TcpClient client, CancellationToken stop)
    {
        using var _ = client;
        try
        {
            var stream = client.GetStream();
            var (method, path, body) = await ReadRequestAsync(stream, stop);
            if (path is null) return;
            if (method == "GET" && path == "/events")
            {
                var writer = new StreamWriter(stream, Utf8);
                await writer.WriteAsync("HTTP/1.1 200 OK\r\nContent-Type: text/event-stream\r\nCache-Control: no-cache\r\nConnection: keep-alive\r\n\r\n");
                // The current state goes out first, so a newly connected display shows the sale at
                // once.
                await writer.WriteAsync($"data: {JsonSerializer.Serialize(_state, Json)}\n\n");
                await writer.FlushAsync(stop);
                lock (_gate) _clients.Add(writer);
                try
                {
                    // The display sends nothing more; the connection ends when it reads nothing.
                    var buffer = new byte[256];
                    // ReadAsync returns 0 when the peer closes, or throws when stop fires; either
                    // way the finally block unregisters the writer.
                    while (await stream.ReadAsync(buffer, stop) > 0)
                    {
                    }
                }
                finally
                {
                    lock (_gate) _clients.Remove(writer);
                }
                return;
            }

            // Any other pair, such as GET /other or PUT /self/x, gets a 404.
            var (status, type, content) = (method, path) switch
            {
                ("GET", "/") => ("200 OK", "text/html; charset=utf-8", Utf8.GetBytes(_page.Page())),
                ("GET", "/logo.svg") => _logo.Current is { } logo
                    ? ("200 OK", logo.MediaType, logo.Data)
                    : ("200 OK", "image/svg+xml", Utf8.GetBytes(_page.Logo)),
                ("POST", _) when path.StartsWith("/self/", StringComparison.Ordinal) =>
                    ("200 OK", "application/json", JsonSerializer.SerializeToUtf8Bytes(SelfServiceAction(path, body), Json)),
                _ => ("404 Not Found", "text/plain; charset=utf-8", Utf8.GetBytes("Not found")),
            };
            // The client is disposed by the using once the content is written, which matches
            // Connection: close.
            var head = Utf8.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {content.Length}\r\nCache-Control: no-cache\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head, stop);
            await stream.WriteAsync(content, stop);
        }
        catch (Exception ex) when (ex is IOException or SocketException or OperationCanceledException or ObjectDisposedException)
        {
            // The display went away; it connects again by itself.
        }
    }

    /// <summary>The request line, then the headers up to the blank line, then a body of Content-Length bytes.</summary>
    static async Task<(string Method, string? Path, string Body)> ReadRequestAsync(NetworkStream stream, CancellationToken stop)
    {
        var head = new List<byte>();
        var one = new byte[1];
        // The head is read one byte at a time so no body byte is taken past the blank line; after
        // 16,384 bytes it is parsed as it stands.
        while (head.Count < 16_384)
        {
            // A close before the blank line gives a null path, and the caller then sends nothing.
            if (await stream.ReadAsync(one, stop) == 0) return ("", null, "");
            head.Add(one[0]);
            if (head.Count >= 4 && head[^4] == '\r' && head[^3] == '\n' && head[^2] == '\r' && head[^1] == '\n') break;
        }
        var lines = Encoding.ASCII.GetString([.. head]).Split("\r\n");
        var parts = lines[0].Split(' ');
        // A request line without a space, such as "GET", has no path.
        if (parts.Length < 2) return ("", null, "");
        // The first Content-Length header counts; a missing or unparsable value gives 0, so no
        // body is read.
        var length = lines.Skip(1)
            .Select(it => it.Split(':', 2))
            .Where(it => it.Length == 2 && it[0].Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
            .Select(it => int.TryParse(it[1].Trim(), out var n) ? n : 0)
            .FirstOrDefault();
        // Negative lengths become 0 and large ones are cut, so Content-Length 100000 reads only
        // 65,536 bytes.
        var body = new byte[Math.Clamp(length, 0, 65_536)];
        for (var read = 0; read < body.Length;)
        {
            var got = await stream.ReadAsync(body.AsMemory(read), stop);
            // If the peer stops early, the unread tail stays zero bytes and decodes as NUL
            // characters.
            if (got == 0) break;
            read += got;
        }
        // The query is dropped, so "/events?x=1" is served as "/events"; the method is
        // upper-cased, so "get" matches "GET".
        var path = parts[1].Split('?')[0];
        return (parts[0].ToUpperInvariant(), path, Utf8.GetString(body));
    }
}
