// Stand-in for the sync server (not in this repo): the sales orders that the register's DocumentClient takes into a sale
// ("Hent ind på salget"), read from the Qualara server that the data file's platform names (financial/salesOrder:
// getSalesOrdersPage, getSalesOrder). GET api/stores/{s}/salesorders?drafts=&customerId=&search= lists the ready ones
// (in progress or work done), drafts too where asked, of the customer and text sent, none invoiced (even partly);
// salesorders/{id} is one with its lines (their VAT rate the one their amounts hold); POST salesorders/{id}/lock?saleId=
// gives the order to that sale (another sale's lock: 409 Conflict), DELETE releases it. Without that server there are
// none. The Qualara server marks an order paid when the sale that took it arrives.
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.SyncServer;

public static class SalesOrderRoutes
{
    private const int Draft = 1, InProgress = 2, WorkDone = 8; // SalesOrderState
    private const int PartlyInvoiced = 2, FullyInvoiced = 3; // SalesOrderInvoiceState

    public static void Use(RouteGroupBuilder store, Func<string?> gateway, HttpClient platform, object gate)
    {
        var locks = new Dictionary<int, Guid>();
        async Task<JsonNode?> Ask(string operation, JsonObject sent)
        {
            if (gateway() is not { } at) return null;
            try
            {
                var answer = await (await platform.PostAsJsonAsync(new Uri(new Uri(at), "api/financial/salesOrder/" + operation), sent)).Content.ReadFromJsonAsync<JsonObject>();
                return answer?["errorOrValue"]?["value"];
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException) { return null; }
        }

        store.MapGet("salesorders", async (bool? drafts, int? customerId, string? search) =>
        {
            var page = await Ask("getSalesOrdersPage", new JsonObject { ["salesOrderStates"] = drafts == true ? new JsonArray(Draft, InProgress, WorkDone) : new JsonArray(InProgress, WorkDone),
                ["customerActorId"] = customerId, ["searchPattern"] = search });
            return (page?["entries"] as JsonArray ?? []).OfType<JsonObject>().Where(order => (int?)order["invoiceState"] is not (PartlyInvoiced or FullyInvoiced)).Select(Summary).ToList();
        });
        store.MapGet("salesorders/{id:int}", async (int id) => await Ask("getSalesOrder", new JsonObject { ["id"] = id }) is { } found && found["value"] is JsonObject order
            ? Results.Ok(new
            {
                Order = Summary(order), Problems = Array.Empty<string>(),
                Lines = (order["salesOrderItems"] as JsonArray ?? []).OfType<JsonObject>().Select(line => new
                {
                    ItemId = (int?)line["id"] ?? 0, ProductId = (int?)line["inventoryItemData"]?["productId"] ?? 0, VariantId = (int?)line["inventoryItemData"]?["variantId"],
                    DisplayName = (string?)line["inventoryItemData"]?["displayName"], Quantity = Number(line["quantity"]), Price = Number(line["price"]), Amount = Number(line["amount"]),
                    VatRate = Number(line["amountWithoutVat"]) is > 0 and var net ? Math.Round((Number(line["amount"]) - net) / net * 100, 2) : (decimal?)null,
                    SalesAccountNumber = (string?)null, VatAccountNumber = (string?)null,
                }).ToList(),
            })
            : Results.NotFound());
        store.MapPost("salesorders/{id:int}/lock", (int id, Guid saleId) =>
        {
            lock (gate) return locks.TryAdd(id, saleId) || locks[id] == saleId ? Results.Ok() : Results.Conflict();
        });
        store.MapDelete("salesorders/{id:int}/lock", (int id, Guid saleId) =>
        {
            lock (gate) return locks.TryGetValue(id, out var holder) && holder == saleId && locks.Remove(id) ? Results.Ok() : Results.NotFound();
        });
    }

    /// <summary>An order as the register lists it (SalesOrderSummary): number, customer, total, state, when made.</summary>
    private static object Summary(JsonObject order) => new
    {
        Id = (int?)order["id"] ?? 0, Number = long.TryParse((string?)order["identifier"], out var number) ? number : (long?)order["numericIdentifier"] ?? 0,
        CustomerName = (string?)order["customer"]?["fullName"] ?? "", CustomerId = (int?)order["customer"]?["actorId"], TotalAmount = Number(order["totalAmount"]),
        State = (int?)order["state"] ?? InProgress, CreatedAt = (DateTimeOffset?)order["createdInfo"]?["modifiedAt"] ?? DateTimeOffset.MinValue,
    };

    private static decimal Number(JsonNode? node) => node is JsonValue value && value.TryGetValue<decimal>(out var number) ? number : 0;
}
