using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;

/// <summary>
/// The Qualara gateway on a loopback port: answers the routes it is given in the Response&lt;T&gt; envelope and keeps
/// what it was sent. Any other route gets an empty 404.
/// </summary>
public sealed class Gateway : IDisposable
{
    private readonly HttpListener _listener = new();

    public Gateway()
    {
        Url = $"http://127.0.0.1:{FreePort()}";
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                // A caller that gave up (a timed-out online check) leaves its answer unwritable; the next are still answered.
                try
                {
                    var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                    var path = context.Request.Url!.AbsolutePath;
                    Requests.Enqueue((path, context.Request.Headers["Authorization"], body));
                    var (status, answer) = Routes.TryGetValue(path, out var route) ? (200, route()) : (404, "");
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    // With a length, not chunked: an empty chunked answer (the 404s) at times left its end marker on the
                    // kept-alive connection, where the next call read it as its status line ("invalid status line: '0'").
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.ContentLength64 = bytes.Length;
                    await context.Response.OutputStream.WriteAsync(bytes);
                    context.Response.Close();
                }
                catch (Exception e) when (e is HttpListenerException or IOException) { }
            }
        });
    }

    public string Url { get; }

    public ConcurrentDictionary<string, Func<string>> Routes { get; } = new();

    public ConcurrentQueue<(string Path, string? Authorization, string Body)> Requests { get; } = new();

    /// <summary>Answers <paramref name="path"/> with <paramref name="value"/> (JSON) as the envelope's value.</summary>
    public void Answer(string path, string value) => Answer(path, () => value);

    public void Answer(string path, Func<string> value) => Routes[path] = () => "{\"errorOrValue\":{\"value\":" + value() + "}}";

    /// <summary>Answers <paramref name="path"/> with an error of the given code.</summary>
    public void Fail(string path, int errorCode, string message) =>
        Routes[path] = () => "{\"errorOrValue\":{\"error\":{\"errorCode\":" + errorCode + ",\"message\":\"" + message + "\",\"data\":\"\"}}}";

    public void Dispose() => _listener.Close();

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>A session whose storage already holds <paramref name="login"/>.</summary>
    public static SaperaSession Session(SaperaLogin? login, out MemorySessionStorage storage)
    {
        storage = new MemorySessionStorage();
        if (login is not null)
            storage.Set(SaperaSession.LoginKey, JsonSerializer.Serialize(login));
        return new SaperaSession(storage, TimeProvider.System, new UiStall(TimeProvider.System));
    }
}
