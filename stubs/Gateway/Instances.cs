// Stand-in for the Qualara server (not in this repo): serial-numbered items, "inventory/productInstance" as the Store
// keeps them. A new item (createProductInstance, generateProductInstances: numbered SN-<id>) keeps its product and
// variant as ids (read as the kept product), its bar code sent (a text) as its ProductBarCode ("code") and the signed-in user's unit as its owner; a serial number or identifier
// is unique unless another item (of the products asked) holds it; an update keeps an attribute value in the item's
// "attributeValues" (by its attribute, a Remove… one removed) and a current owner as ProductInstanceOwner. A message to
// items (sendProductInstancesMessage) is sent by Mails to the owner of each item it names and kept as a batch, which
// checkSendProductInstanceMessageRequisitions counts back; an item is used (getProductInstanceUsage) where a sales order
// (as its own item, or a line) or a dispatch's line names it; its economy (getProductInstanceEconomyOverview) and stock value are its purchase and its
// costs; it is sold ("soldAt") once an applied dispatch (SalesOrderSteps) or a completed register sale's sold line (Settlements) names it, and its store's again (not sold, owned by the sale's unit) once such a sale's returned line, or the sale line it returns, does (a buy-back, a return of a sale); a product's item template is the kept
// "inventory/productInstanceTemplate" naming it, an item's history and costs its own "historicRecords" and "costs"; adjustStockItemsCostPrices sets the cost price of each item
// with a cost dated since the date asked to its purchase price (or initial cost) and its costs, one requisition each; a
// recalculation of the chosen items' service messages is a bulk operation done at once.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Instances
{
    public const string Key = "inventory/productInstance";
    private const int Requested = 1, NothingToAdjust = 2; // AdjustStockItemCostPricesResultCode
    private const int StockEntry = 1, NonStockEntry = 2, AccruedCosts = 5, Purchase = 6; // ProductInstanceUsageKind, ProductInstanceEntryKind

    public static bool Answers(string service, string operation) => (service, operation) is ("productInstance", "createProductInstance"
        or "generateProductInstances" or "getProductInstanceHistoricRecords" or "getProductInstanceCostRecords" or "updateProductInstance" or "isProductInstanceSerialNumberUnique" or "isProductInstanceIdentifierUnique")
        or ("product", "getProductInstanceTemplatesByProducts") or ("productInstanceCommunication", "checkSendProductInstanceMessageRequisitions") or ("stockAdjustments", "adjustStockItemsCostPrices")
        or ("productInstance", "createRecalculateCommunicationWorkflowMessagesOperation" or "getProductInstanceBulkOperationStatus" or "getProductInstanceUsage" or "getProductInstancesStockValue")
        or ("productInstanceEconomy", "getProductInstanceEconomyOverview");

    /// <summary>True when <paramref name="entity"/> (a sales order, a dispatch, a purchase invoice, a sale) names item <paramref name="used"/>: as its own item, or a line's (or one its deliveries made).</summary>
    public static bool Names(JsonObject entity, int? used) => Shapes.Number(entity["productInstance"]?["productInstanceId"]) == used || entity.Select(p => p.Value).OfType<JsonArray>()
        .SelectMany(a => a.OfType<JsonObject>()).Any(l => Shapes.Number((l["inventoryItemData"] ?? l["inventoryData"])?["instanceId"]) == used
            || (l["deliveries"] as JsonArray ?? []).Any(d => (d?["productInstanceIds"] as JsonArray ?? []).Any(i => Shapes.Number(i) == used)));

    /// <summary>Every item that <paramref name="entity"/> (an applied dispatch, a completed sale) names, but in a sale's returned lines, is sold at <paramref name="at"/>, unless it
    /// already was; one that a returned line names (a buy-back), or the sale line it returns, is the sale's store's again: not sold, its owner that store's unit.</summary>
    public static void Sell(Store store, JsonObject entity, JsonNode? at)
    {
        var (sold, back, unit) = (GatewayApp.Without(entity, "returnItems"), new JsonObject { ["returnItems"] = entity["returnItems"]?.DeepClone() }, Shapes.Number(entity["organizationalUnitId"]) ?? 0);
        // A returned line of a returned sale names no item, but the sale line it returns ("originalSaleItem") may: that item comes back with it.
        back["originalSaleItems"] = new JsonArray((back["returnItems"] as JsonArray ?? []).OfType<JsonObject>().Select(line => Settlements.Returned(store, "pos", line).Item?.DeepClone()).OfType<JsonNode>().ToArray());
        foreach (var item in store.All(Key))
            if (Names(sold, Store.IdOf(item))) item["soldAt"] ??= at?.DeepClone();
            else if (Names(back, Store.IdOf(item)))
            {
                item.Remove("soldAt");
                item["currentOwner"] = OwnedBy(store, unit);
            }
    }

    /// <summary>An item's owner (ProductInstanceOwner): unit <paramref name="unit"/>, by its name.</summary>
    public static JsonObject OwnedBy(Store store, int unit) => new JsonObject { ["ownerActorId"] = unit, ["displayName"] = store.Find("security/organizationalUnit", unit)?["displayName"]?.DeepClone() };

    public static JsonNode? Answer(Store store, Shapes shapes, string service, string operation, JsonObject sent)
    {
        var type = shapes.Of(service, operation);
        switch (operation)
        {
            case "createProductInstance":
                return new JsonObject { ["productInstanceId"] = Store.IdOf(Make(store, sent)) };
            case "generateProductInstances":
                var made = Enumerable.Range(0, Shapes.Number(Shapes.Get(sent, "count")) ?? 0).Select(_ => Make(store, sent)).ToList();
                foreach (var item in made) item["serialNumber"] = $"SN-{Store.IdOf(item)}";
                return shapes.Answer(type, new JsonObject { ["instances"] = new JsonArray(made.Select(i => i.DeepClone()).ToArray()) }, null);
            case "isProductInstanceSerialNumberUnique" or "isProductInstanceIdentifierUnique":
                var field = operation.Contains("Serial") ? "serialNumber" : "identifier";
                var products = (Shapes.Unwrap(Shapes.Get(sent, "productIds")) as JsonArray)?.Select(Shapes.Number).ToHashSet();
                return !store.All(Key).Any(i => string.Equals((string?)i[field], ((string?)Shapes.Unwrap(Shapes.Get(sent, "pattern")))?.Trim(), StringComparison.OrdinalIgnoreCase)
                    && (products is null || products.Contains(Shapes.Number(i["productId"]))));
            case "updateProductInstance":
                var instance = store.Find(Key, Store.RequestedId(sent, service) ?? 0) ?? throw new RefusedException(5, $"{Key} keeps no such item");
                var rest = new JsonArray();
                foreach (var update in (Shapes.Get(sent, "modelUpdates") as JsonArray ?? []).OfType<JsonObject>())
                {
                    var kind = (string?)update["modelType"] ?? "";
                    var attribute = Shapes.Number(update["productAttributeId"]);
                    if (attribute is not null)
                    {
                        if (instance["attributeValues"] is not JsonArray values) instance["attributeValues"] = values = new JsonArray();
                        foreach (var old in values.OfType<JsonObject>().Where(v => Shapes.Number(v["productAttributeId"]) == attribute).ToList()) values.Remove(old);
                        if (kind.StartsWith("Set")) values.Add(GatewayApp.Without(update, "modelType"));
                    }
                    else if (kind == "SetProductInstanceCurrentOwnerModelUpdate" && Shapes.Unwrap(update["currentOwner"]) is JsonObject owner)
                        instance["currentOwner"] = new JsonObject { ["ownerActorId"] = Shapes.Number(owner["id"]), ["displayName"] = Shapes.Unwrap(owner["displayValue"] ?? owner["displayName"])?.DeepClone() };
                    else if (kind == "ClearProductInstanceCurrentOwnerModelUpdate") instance.Remove("currentOwner");
                    else rest.Add(update.DeepClone());
                }
                store.Merge(instance, new JsonObject { ["modelUpdates"] = rest });
                Store.Stamp(instance, false, store.SignedIn);
                return shapes.Answer(type, instance, null);
            // An item is used where a sales order (its own item, or a line: no stock entry yet) or a dispatch's line (a stock entry) names it.
            case "getProductInstanceUsage":
                var used = Shapes.Number(Shapes.Get(sent, "productInstanceId"));
                var kinds = new[] { ("financial/salesOrder", NonStockEntry), ("financial/dispatch", StockEntry) }.Where(k => store.All(k.Item1).Any(e => Names(e, used))).Select(k => (JsonNode)k.Item2).ToArray();
                return shapes.Answer(type, new JsonObject { ["entityId"] = used, ["usageKinds"] = new JsonArray(kinds) }, null);
            // An item's economy: its entries in the period asked ("financialDate") as the flow, those up to its end as the stock.
            case "getProductInstanceEconomyOverview":
                var economy = store.Find(Key, Shapes.Number(Shapes.Get(sent, "productInstanceId")) ?? 0);
                var period = Shapes.Unwrap(Shapes.Get(sent, "financialDate")) as JsonObject;
                return shapes.Answer(type, new JsonObject { ["flow"] = Section(Entries(economy, Shapes.Time(period?["from"]), Shapes.Time(period?["to"]))),
                    ["stock"] = Section(Entries(economy, null, Shapes.Time(period?["to"]))) }, null);
            case "getProductInstancesStockValue":
                var valued = (Shapes.Unwrap(Shapes.Get(sent, "instanceIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                return shapes.Answer(type, null, store.All(Key).Where(i => valued.Contains(Store.IdOf(i)))
                    .Select(i => new JsonObject { ["instanceId"] = Store.IdOf(i), ["stockValue"] = Entries(i, null, null).Sum(e => e.Amount) }).ToList());
            // A recalculation of the service messages of the items chosen is a bulk operation done at once: the items kept
            // processed, the others failed.
            case "createRecalculateCommunicationWorkflowMessagesOperation":
                var chosen = (Shapes.Unwrap((Shapes.Unwrap(Shapes.Get(sent, "filter")) as JsonObject)?["entityIds"]) as JsonArray ?? []).Select(Shapes.Number).ToList();
                var processed = chosen.Count(id => store.Find(Key, id ?? 0) is not null);
                var bulk = store.Keep("inventory/productInstanceBulkOperation", new JsonObject { ["state"] = 2, // BulkOperationState.Completed
                    ["totalCount"] = chosen.Count, ["processedCount"] = processed, ["failedCount"] = chosen.Count - processed });
                bulk["operationId"] = Store.IdOf(bulk);
                return new JsonObject { ["resultCode"] = 0, ["operationId"] = Store.IdOf(bulk), ["entitiesToProcessCount"] = chosen.Count }; // Success
            case "getProductInstanceBulkOperationStatus":
                return shapes.Answer(type, store.Find("inventory/productInstanceBulkOperation", Shapes.Number(Shapes.Get(sent, "operationId")) ?? 0), null);
            case "getProductInstanceHistoricRecords" or "getProductInstanceCostRecords":
                var records = store.Find(Key, Store.RequestedId(sent, service) ?? 0)?[operation.Contains("Cost") ? "costs" : "historicRecords"] as JsonArray ?? [];
                return shapes.Answer(type, null, records.OfType<JsonObject>().ToList());
            case "getProductInstanceTemplatesByProducts":
                var asking = (Shapes.Unwrap(Shapes.Get(sent, "productIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                return shapes.Answer(type, null, store.All("inventory/productInstanceTemplate").Where(t => asking.Contains(Shapes.Number(t["productId"]))).ToList());
            case "checkSendProductInstanceMessageRequisitions":
                var asked = (string?)Shapes.Unwrap(Shapes.Get(sent, "batchId"));
                return shapes.Answer(type, store.All("inventory/productInstanceMessage").FirstOrDefault(b => (string?)b["batchId"] == asked) ?? new JsonObject(), null);
            case "adjustStockItemsCostPrices":
                var since = Shapes.Time(Shapes.Get(sent, "sinceDate"));
                var requisitions = new JsonArray();
                foreach (var item in store.All(Key).Where(i => (i["costs"] as JsonArray ?? []).OfType<JsonObject>().Any(c => Shapes.Time(c["costDate"]) >= since)))
                {
                    item["costPrice"] = Entries(item, null, null).Sum(e => e.Amount);
                    requisitions.Add(Store.IdOf(store.Keep("inventory/costPriceRequisition", new JsonObject { ["productInstanceId"] = Store.IdOf(item), ["costPrice"] = item["costPrice"]?.DeepClone() })));
                }
                return new JsonObject { ["code"] = requisitions.Count > 0 ? Requested : NothingToAdjust, ["requisitionIds"] = requisitions };
        }
        return null;
    }

    /// <summary>An item's economy entries dated from … to (an open end: any): its purchase (its purchase price, else its initial
    /// cost, when it was made) and its costs (their dates).</summary>
    private static List<(int Kind, decimal Amount)> Entries(JsonObject? item, DateTimeOffset? from, DateTimeOffset? to)
    {
        bool In(JsonNode? at) => Shapes.Time(at) is not { } time || (from is null || time >= from) && (to is null || time <= to);
        return [.. (item?["purchasePrice"] ?? item?["initialCost"]) is { } price && In(item!["createdAt"]) ? [(Purchase, Amounts.Number(price))] : new List<(int, decimal)>(),
            .. (item?["costs"] as JsonArray ?? []).OfType<JsonObject>().Where(c => In(c["costDate"])).Select(c => (AccruedCosts, Amounts.Number(c["total"])))];
    }

    /// <summary>An economy section of the entries: a line per kind and their summary (amount, count, kinds).</summary>
    private static JsonObject Section(List<(int Kind, decimal Amount)> entries)
    {
        JsonObject Summary(IEnumerable<(int Kind, decimal Amount)> some) => new()
            { ["amount"] = some.Sum(e => e.Amount), ["entryCount"] = some.Count(), ["kinds"] = new JsonArray(some.Select(e => e.Kind).Distinct().Select(k => (JsonNode)k).ToArray()) };
        return new JsonObject { ["lines"] = new JsonArray(entries.GroupBy(e => e.Kind).Select(g => (JsonNode)new JsonObject { ["kind"] = g.Key, ["entriesSummary"] = Summary(g) }).ToArray()),
            ["summary"] = Summary(entries) };
    }

    /// <summary>Keeps a new item of what <paramref name="sent"/> names: its product and variant as ids, its bar code (a text) as a ProductBarCode.</summary>
    public static JsonObject Make(Store store, JsonObject sent)
    {
        var item = store.Keep(Key, GatewayApp.Without(sent, "modelType", "product", "productVariant", "count"));
        (item["productId"], item["variantId"]) = (Shapes.Number(Shapes.Get(sent, "productId") ?? (Shapes.Unwrap(Shapes.Get(sent, "product")) as JsonObject)?["id"]),
            Shapes.Number((Shapes.Unwrap(Shapes.Get(sent, "productVariant")) as JsonObject)?["id"]));
        if (Shapes.Unwrap(item["barCode"]) is JsonValue code) item["barCode"] = new JsonObject { ["code"] = code.DeepClone() };
        if (store.Find("security/user", store.SignedIn ?? 0) is { } user && store.Find("security/organizationalUnit", Shapes.Number(user["organizationalUnitId"]) ?? 0) is { } unit)
            item["currentOwner"] = new JsonObject { ["ownerActorId"] = Store.IdOf(unit), ["displayName"] = unit["displayName"]?.DeepClone() };
        Store.Stamp(item, true, store.SignedIn);
        return item;
    }
}
