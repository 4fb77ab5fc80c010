/*
 * Wraps one register's HTTP calls to the self-service relay, each routed under the store id.
 * StartAsync posts the store name and club flag and returns a token and barcode URL; PendingAsync,
 * AnswerAsync and EndAsync take a token in their routes to fetch requests, answer one, or delete
 * the session. Each call is bounded by a ten-second limit, which the first three combine with the
 * caller's cancellation.
 */
using System.Net.Http.Json;
using System.Text.Json;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Half of the self-service exchange per register. The relay is networked, so every call keeps its own short
/// timeout.
/// </summary>
public sealed class SelfServiceClient
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    /// <summary>
    /// Web defaults read and write camelCase property names and match them case-insensitively when
    /// reading.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private readonly HttpClient http;
    private readonly int storeId;

    public SelfServiceClient(HttpClient http, int storeId)
    {
        this.http = http;
        this.storeId = storeId;
    }

    /// <summary>Opening an offer answers with the token and the URL the barcode encodes.</summary>
    public async Task<SelfServiceSession> StartAsync(string storeName, bool hasClub, CancellationToken cancellation)
    {
        using var timeout = Linked(cancellation);
        using HttpResponseMessage response = await http.PostAsJsonAsync(
            $"api/stores/{storeId}/selfservice", new { storeName, hasClub }, Json, timeout.Token);
        // A non-success status throws HttpRequestException before the body is read.
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<SelfServiceSession>(Json, timeout.Token))!;
    }

    public async Task<IReadOnlyList<SelfServiceRequest>> PendingAsync(string token, CancellationToken cancellation)
    {
        using var timeout = Linked(cancellation);
        var requests = await http.GetFromJsonAsync<List<SelfServiceRequest>>(
            $"api/stores/{storeId}/selfservice/{token}/requests", Json, timeout.Token);
        // A JSON null body becomes an empty list, so callers can iterate without a null check.
        return requests ?? new List<SelfServiceRequest>();
    }

    public async Task AnswerAsync(
        string token, string requestId, SelfServiceAnswer answer, CancellationToken cancellation)
    {
        using var timeout = Linked(cancellation);
        using HttpResponseMessage response = await http.PostAsJsonAsync(
            $"api/stores/{storeId}/selfservice/{token}/requests/{requestId}", answer, Json, timeout.Token);
        response.EnsureSuccessStatusCode();
    }

    /// <summary>End ignores the response status.</summary>
    public async Task EndAsync(string token)
    {
        // No caller token here, so only the ten-second limit can cancel it; a timeout or transport
        // failure still throws.
        using var timeout = new CancellationTokenSource(Timeout);
        using HttpResponseMessage _ = await http.DeleteAsync(
            $"api/stores/{storeId}/selfservice/{token}", timeout.Token);
    }

    /// <summary>
    /// Cancels when the caller cancels or ten seconds pass, whichever comes first; callers dispose
    /// it with using.
    /// </summary>
    private static CancellationTokenSource Linked(CancellationToken cancellation)
    {
        var source = CancellationTokenSource.CreateLinkedTokenSource(cancellation);
        source.CancelAfter(Timeout);
        return source;
    }
}

public sealed record SelfServiceSession(string Token, string Url);

public sealed record SelfServiceRequest(
    string Id, string Kind, string? Phone, string? Name, string? Email, bool JoinsClub, bool IsConsentReceived);

public sealed record SelfServiceAnswer(string Outcome, string? FirstName);
