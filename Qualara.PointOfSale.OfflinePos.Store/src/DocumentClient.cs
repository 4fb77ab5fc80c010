/*
 * Wraps the server's store-scoped HTTP endpoints for listing and reading Sales Orders, locking and
 * releasing them for a sale, converting completed sales, and listing invoices. Every route is
 * built under api/stores/{storeId} from the id given at construction. Each call creates its own
 * fifteen-second cancellation source, so the limit covers both sending the request and reading the
 * body. Lock and release are keyed by the same order id and sale Guid.
 */
using System.Globalization;
using System.Net;
using System.Net.Http.Json;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Server access for the first document round: Sales Orders (the
/// "disposit" flow — list, read, lock for the sale, conversion) and the
/// invoice list.
/// </summary>
public sealed class DocumentClient
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
    /// <summary>
    /// Web defaults give camelCase property names and case-insensitive matching when reading
    /// responses.
    /// </summary>
    private static readonly System.Text.Json.JsonSerializerOptions Json = new(System.Text.Json.JsonSerializerDefaults.Web);
    private readonly HttpClient _http;
    private readonly int _storeId;

    public DocumentClient(HttpClient http, int storeId)
    {
        _http = http;
        _storeId = storeId;
    }

    public async Task<IReadOnlyList<SalesOrderSummary>> ListSalesOrdersAsync(
        int? customerId, string? search, bool includeDrafts)
    {
        using var t = new CancellationTokenSource(Timeout);
        // The drafts flag is always sent, so the query is never empty; for example, customerId 7
        // and search " abc " with drafts off give drafts=false&customerId=7&search=abc.
        string query = "drafts=" + (includeDrafts ? "true" : "false");
        if (customerId is { } cid)
            query += "&customerId=" + cid.ToString(CultureInfo.InvariantCulture);
        if (!string.IsNullOrWhiteSpace(search))
            query += "&search=" + Uri.EscapeDataString(search.Trim());
        // A JSON null body becomes an empty list instead of null.
        return await _http.GetFromJsonAsync<List<SalesOrderSummary>>(
                   $"api/stores/{_storeId}/salesorders?{query}", Json, t.Token)
               ?? [];
    }

    public async Task<SalesOrderDetails?> GetSalesOrderAsync(int orderId)
    {
        using var t = new CancellationTokenSource(Timeout);
        using var response = await _http.GetAsync($"api/stores/{_storeId}/salesorders/{orderId}", t.Token);
        // A 404 means no such order and yields null; any other non-success status throws.
        if (response.StatusCode == HttpStatusCode.NotFound)
            return null;
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<SalesOrderDetails>(Json, t.Token);
    }

    public async Task<IReadOnlyList<InvoiceInfo>> ListInvoicesAsync(int? customerId, string? search)
    {
        using var t = new CancellationTokenSource(Timeout);
        // Filters are joined with ampersands; with no filters the URL ends in a bare question
        // mark.
        var query = new List<string>();
        if (customerId is { } cid)
            query.Add("customerId=" + cid.ToString(CultureInfo.InvariantCulture));
        if (!string.IsNullOrWhiteSpace(search))
            query.Add("search=" + Uri.EscapeDataString(search.Trim()));
        return await _http.GetFromJsonAsync<List<InvoiceInfo>>(
                   $"api/stores/{_storeId}/invoices?{string.Join("&", query)}", Json, t.Token)
               ?? [];
    }

    /// <summary>True when this sale now owns the Sales Order; false when another sale holds it.</summary>
    public async Task<bool> LockSalesOrderAsync(int orderId, Guid saleId)
    {
        using var t = new CancellationTokenSource(Timeout);
        using var response = await _http.PostAsync(
            $"api/stores/{_storeId}/salesorders/{orderId}/lock?saleId={saleId}", content: null, t.Token);
        // A 409 Conflict is read as the order being locked by another sale.
        if (response.StatusCode == HttpStatusCode.Conflict)
            return false;
        response.EnsureSuccessStatusCode();
        return true;
    }

    public async Task ReleaseSalesOrderAsync(int orderId, Guid saleId)
    {
        using var t = new CancellationTokenSource(Timeout);
        using var response = await _http.DeleteAsync(
            $"api/stores/{_storeId}/salesorders/{orderId}/lock?saleId={saleId}", t.Token);
        // A 404 on release is not treated as an error; other failure statuses throw.
        if (response.StatusCode != HttpStatusCode.NotFound)
            response.EnsureSuccessStatusCode();
    }

    /// <summary>Tells the server to convert this completed sale (disposit or financial invoice).</summary>
    public async Task<ConvertedSale?> ConvertSaleAsync(Guid saleId, string kind, int customerId, decimal total, string payload)
    {
        using var t = new CancellationTokenSource(Timeout);
        // The anonymous body is serialized with camelCase names, and the sale id is sent as a
        // string.
        using var response = await _http.PostAsJsonAsync(
            $"api/stores/{_storeId}/conversions",
            new { saleId = saleId.ToString(), kind, customerId, total, payload },
            Json, t.Token);
        response.EnsureSuccessStatusCode();
        // This can still be null if the server answers with a JSON null.
        return await response.Content.ReadFromJsonAsync<ConvertedSale>(Json, t.Token);
    }
}
