// Stand-in for the Qualara server (not in this repo): serial-numbered items, "inventory/productInstance" as the Store
// keeps them. A new item (createProductInstance, generateProductInstances: numbered SN-<id>) keeps its product and
// variant as ids (read as the kept product) and the signed-in user's unit as its owner; a serial number or identifier
// is unique unless another item (of the products asked) holds it; an update keeps an attribute value in the item's
// "attributeValues" (by its attribute, a Remove… one removed) and a current owner as ProductInstanceOwner. A message to
// items (sendProductInstancesMessage) is kept as a batch, sent to the owner of each item it names, which
// checkSendProductInstanceMessageRequisitions counts back; a product's item template is the kept
// "inventory/productInstanceTemplate" naming it, an item's history and costs its own "historicRecords" and "costs"; adjustStockItemsCostPrices sets the cost price of each item
// with a cost dated since the date asked to its purchase price (or initial cost) and its costs, one requisition each; a
// recalculation of the chosen items' service messages is a bulk operation done at once.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Instances
{
    private const string Key = "inventory/productInstance";
    private const int Enqueued = 1, Requested = 1, NothingToAdjust = 2; // SendProductInstancesMessageResultKind, AdjustStockItemCostPricesResultCode

    public static bool Answers(string service, string operation) => (service, operation) is ("productInstance", "createProductInstance"
        or "generateProductInstances" or "getProductInstanceHistoricRecords" or "getProductInstanceCostRecords" or "updateProductInstance" or "isProductInstanceSerialNumberUnique" or "isProductInstanceIdentifierUnique")
        or ("product", "getProductInstanceTemplatesByProducts") or ("productInstanceCommunication", _) or ("stockAdjustments", "adjustStockItemsCostPrices")
        or ("productInstance", "createRecalculateCommunicationWorkflowMessagesOperation" or "getProductInstanceBulkOperationStatus");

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
                return shapes.Answer(type, new JsonObject { ["instances"] = new JsonArray(made.Select(i => (JsonNode)i.DeepClone()).ToArray()) }, null);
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
            case "sendProductInstancesMessage":
                var filter = Shapes.Unwrap(Shapes.Get(sent, "filter")) as JsonObject ?? [];
                var ids = (Shapes.Unwrap(Shapes.Get(filter, "productInstanceIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                var owners = store.All(Key).Where(i => ids.Contains(Store.IdOf(i))).Select(i => Shapes.Number((i["currentOwner"] as JsonObject)?["ownerActorId"])).ToList();
                var batch = store.Keep("inventory/productInstanceMessage", new JsonObject { ["message"] = GatewayApp.Without(sent, "modelType"), ["batchId"] = Guid.NewGuid().ToString(),
                    ["processedCount"] = owners.Count(o => o is not null), ["failedCount"] = owners.Count(o => o is null), ["pendingCount"] = 0 });
                return new JsonObject { ["kind"] = Enqueued, ["batchId"] = batch["batchId"]?.DeepClone() };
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
                    item["costPrice"] = Amounts.Number(item["purchasePrice"] ?? item["initialCost"]) + (item["costs"] as JsonArray)!.OfType<JsonObject>().Sum(c => Amounts.Number(c["total"]));
                    requisitions.Add(Store.IdOf(store.Keep("inventory/costPriceRequisition", new JsonObject { ["productInstanceId"] = Store.IdOf(item), ["costPrice"] = item["costPrice"]?.DeepClone() })));
                }
                return new JsonObject { ["code"] = requisitions.Count > 0 ? Requested : NothingToAdjust, ["requisitionIds"] = requisitions };
        }
        return null;
    }

    /// <summary>Keeps a new item of what <paramref name="sent"/> names: its product and variant as ids.</summary>
    private static JsonObject Make(Store store, JsonObject sent)
    {
        var item = store.Keep(Key, GatewayApp.Without(sent, "modelType", "product", "productVariant", "count"));
        (item["productId"], item["variantId"]) = (Shapes.Number(Shapes.Get(sent, "productId") ?? (Shapes.Unwrap(Shapes.Get(sent, "product")) as JsonObject)?["id"]),
            Shapes.Number((Shapes.Unwrap(Shapes.Get(sent, "productVariant")) as JsonObject)?["id"]));
        if (store.Find("security/user", store.SignedIn ?? 0) is { } user && store.Find("security/organizationalUnit", Shapes.Number(user["organizationalUnitId"]) ?? 0) is { } unit)
            item["currentOwner"] = new JsonObject { ["ownerActorId"] = Store.IdOf(unit), ["displayName"] = unit["displayName"]?.DeepClone() };
        Store.Stamp(item, true, store.SignedIn);
        return item;
    }
}
