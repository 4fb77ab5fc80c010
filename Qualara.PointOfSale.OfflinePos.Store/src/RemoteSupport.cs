/*
 * Carries a register's remote support session to the store's server: a session is started, its
 * status polled or answered, stylesheet text and screen snapshots are uploaded gzip-compressed,
 * and the session is finally deleted. Every request goes to a relative path under
 * api/stores/{storeId}/support, so the HttpClient needs a BaseAddress. Each call is bounded by one
 * shared 15-second timeout. Calls that return a status turn a 404 into null, so callers can tell
 * an ended session from a failed request.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>A remote support session as issued by the store's server.</summary>
public sealed record SupportSession(string Id, string Code);

/// <summary>Current state of a support session.</summary>
public sealed record SupportSessionStatus(string Viewer, string State);

/// <summary>A snapshot of what the screen showed at one moment.</summary>
public sealed record SupportFrameData(
    string Html, int Width, int Height, double? PointerX, double? PointerY, string Scroll);

/// <summary>HTTP access to the support channel of a store.</summary>
public sealed class SupportClient
{
    static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

    /// <summary>
    /// Web defaults write camelCase property names and read them case-insensitively, so Register
    /// and Approve go out as "register" and "approve".
    /// </summary>
    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    HttpClient http;
    int storeId;

    public SupportClient(HttpClient http, int storeId)
    {
        this.http = http;
        this.storeId = storeId;
    }

    /// <summary>Throws HttpRequestException when the server refuses the session.</summary>
    public async Task<SupportSession> StartAsync(string register, CancellationToken cancellation)
    {
        using var timeout = Linked(cancellation);
        using var response = await http.PostAsJsonAsync(
            $"api/stores/{storeId}/support", new { Register = register }, Json, timeout.Token);
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<SupportSession>(Json, timeout.Token))!;
    }

    /// <summary>Null when the session no longer exists.</summary>
    public async Task<SupportSessionStatus?> StatusAsync(string id, CancellationToken cancellation)
    {
        using var timeout = Linked(cancellation);
        using var response = await http.GetAsync($"api/stores/{storeId}/support/{id}", timeout.Token);
        return await StatusOf(response, timeout.Token);
    }

    public async Task<SupportSessionStatus?> AnswerAsync(string id, bool approve, CancellationToken cancellation)
    {
        using var timeout = Linked(cancellation);
        using var response = await http.PostAsJsonAsync(
            $"api/stores/{storeId}/support/{id}/answer", new { Approve = approve }, Json, timeout.Token);
        return await StatusOf(response, timeout.Token);
    }

    public async Task SendStylesAsync(string id, string styles, CancellationToken cancellation)
    {
        using var timeout = Linked(cancellation);
        using var content = Gzip(styles, "text/plain");
        using var response = await http.PostAsync(
            $"api/stores/{storeId}/support/{id}/styles", content, timeout.Token);
        response.EnsureSuccessStatusCode();
    }

    public async Task<SupportSessionStatus?> SendFrameAsync(string id, SupportFrameData frame, string? diagnostics, CancellationToken cancellation)
    {
        using var timeout = Linked(cancellation);
        // The anonymous wrapper serializes as {"frame": {...}, "diagnostics": ...}; a null
        // diagnostics value is written as a JSON null.
        var body = new { frame, diagnostics };
        using var content = Gzip(JsonSerializer.Serialize(body, Json), "application/json");
        using var response = await http.PostAsync(
            $"api/stores/{storeId}/support/{id}/frame", content, timeout.Token);
        return await StatusOf(response, timeout.Token);
    }

    public async Task EndAsync(string id)
    {
        // No caller token is taken, only a fresh 15-second timeout, so ending still runs after the
        // caller's token has been cancelled; the response status is not checked.
        using var timeout = new CancellationTokenSource(Timeout);
        using var response = await http.DeleteAsync($"api/stores/{storeId}/support/{id}", timeout.Token);
    }

    static async Task<SupportSessionStatus?> StatusOf(HttpResponseMessage response, CancellationToken cancellation)
    {
        // Tested before EnsureSuccessStatusCode, which would otherwise throw on the 404 that marks
        // a vanished session.
        if (response.StatusCode == HttpStatusCode.NotFound) return null;
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<SupportSessionStatus>(Json, cancellation);
    }

    static ByteArrayContent Gzip(string text, string mediaType)
    {
        using var output = new MemoryStream();
        // The GZipStream is disposed in its own scope before ToArray, so its final block and
        // footer are in the buffer; leaveOpen keeps the MemoryStream readable afterwards.
        using (var gzip = new GZipStream(output, CompressionLevel.Fastest, leaveOpen: true))
            gzip.Write(Encoding.UTF8.GetBytes(text));

        // Content-Encoding gzip tells the server to decompress the body, and charset utf-8 matches
        // the Encoding.UTF8 bytes.
        return new ByteArrayContent(output.ToArray())
        {
            Headers =
            {
                ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mediaType) { CharSet = "utf-8" },
                ContentEncoding = { "gzip" },
            },
        };
    }

    static CancellationTokenSource Linked(CancellationToken cancellation)
    {
        // The linked source fires when either the caller's token is cancelled or 15 seconds pass;
        // each caller disposes it through a using declaration.
        var source = CancellationTokenSource.CreateLinkedTokenSource(cancellation);
        source.CancelAfter(Timeout);
        return source;
    }
}
