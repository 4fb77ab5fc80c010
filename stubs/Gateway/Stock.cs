// Stand-in for the Qualara server (not in this repo): the stock it keeps per store, as stock entries ("inventory/stockEntry",
// each a product's count at a unit and location, its cost price, stock date and source). Entries are made by:
// - a stock draft booked (inventory/stockDraft/bookStockDraftEntries): each unbooked entry of the draft, its count (a count
//   draft's, kind Settlement: the counted, a product's lines together, less the stock kept at its unit), priced from the product's cost where the line
//   has none; the entries read booked, and the booking is a requisition done at once (getStockBookingOperationState); sent
//   deleteFutureSettlementEntries, the booked count lines of its products at its unit with a later stock date are deleted first (their stock entries go, and they leave their draft);
// - a receipt put in stock (its lines' quantities, taken back out of stock: less), a completed sale that the sync server
//   passes on (its sold lines less, its returned lines more), a stock transfer sent (less at the sender; its entries are
//   the receiver's lines in its internal-transfer draft, kind InternalTransfer, booked there as received: the item a line names
//   then the receiver's, its current owner).
// What is read from them: a product's availability per unit (and location: getProductAvailabilityOverview, getProductsAvailabilityOverview;
// a product page entry's record of a unit), a stock item's at its location and date (getStockItemsInLocationAvailability),
// its entries (the card's stock history, getInventoryEntryInfoPage, and FIFO list, getProductAvailabilityPage, with
// getProductsAvailabilitySummary's totals) and per location (getProductStockSummaryPage).
// The draft tools work on the draft's entries ("inventory/stockDraftEntry" of its stockDraftId): an appendix of entries made
// together gets the draft's next number; addProductsToStockDraft adds an entry per product of its filter's ids (counted at
// its stock at the draft's unit where useStockCount, else 0) as a line added by hand is (Add); removeStockDraftEntries removes those named, mergeStockDraft merges a product's
// unbooked lines of one location into one, markStockDraftEntriesCount(Un)Confirmed and changeStockDraftEntriesStockDate
// change those the request names (all, else its ids), getResetStockCostPricesEntriesCount counts its unbooked ones, resetStockCostPricesTo… sets their cost price (Default the product's,
// Average and AverageAvailability the average of its stock entries', LatestPurchase its last receipt's) as a requisition
// done at once (getResetCostPriceRequisition).
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Stock
{
    public const string Key = "inventory/stockEntry", Drafts = "inventory/stockDraftEntry";
    private const int Settlement = 1, InternalTransfer = 3; // StockDraftKind
    private const int Reserved = 10; // SaleState
    private const int Started = 1, Success = 2, Ok = 1, Completed = 2; // BookStockDraftEntriesResultCode, StockBookingRequisitionStateKind, …ResultCode, BackgroundWorkerRequisitionState

    public static bool Answers(string service, string operation) => (service, operation) is
        ("stockDraft", "bookStockDraftEntries" or "getStockBookingOperationState" or "mergeStockDraft" or "getResetCostPriceRequisition")
        or ("stockDraft", "getResetStockCostPricesEntriesCount" or "resetStockCostPricesToDefault" or "resetStockCostPricesToAverage" or "resetStockCostPricesToAverageAvailability" or "resetStockCostPricesToLatestPurchase")
        or ("stockDraftEntry", "removeStockDraftEntries") or ("stockDraft", "addProductsToStockDraft")
        or ("notBookedStockDraftEntries", "markStockDraftEntriesCountConfirmed" or "markStockDraftEntriesCountUnconfirmed" or "changeStockDraftEntriesStockDate")
        or ("stockSummary", "getProductAvailabilityOverview" or "getProductsAvailabilityOverview" or "getProductStockSummaryPage")
        or ("stockEntry", "getStockItemsInLocationAvailability" or "getProductAvailabilityPage" or "getProductsAvailabilitySummary")
        or ("inventoryEntry", "getInventoryEntryInfoPage") or ("stockTransfer", "getStockTransferOperationIdsByStockDraftEntries" or "rejectStockTransferEntryForStockDraftEntry")
        or ("stockDraft", "validateStockDraftEntries" or "applyDeprecateProductsPrice") or ("stockDraftEntry", "getProductsToResetDate" or "getProductsToResetPage" or "resetNotCountedProducts")
        or ("revertSettlement", "getRevertibleStockEntriesPage" or "revertStockDraftEntries")
        or ("stockDraftEntry", "getReservationsPage" or "addReservationsToStockDraft") or ("notBookedStockDraftEntries", "getStockDraftEntriesWithFutureSettlementsCount")
        or ("purchaseOrder", "getProductsOrderedPurchaseSummary" or "getRestockProductInfosForPurchasePage");

    public static JsonNode? Answer(Store store, Shapes shapes, string service, string operation, JsonObject sent)
    {
        var type = shapes.Of(service, operation);
        var draftId = Shapes.Number(Shapes.Get(sent, "stockDraftId"));
        var product = Shapes.Number(Shapes.Get(sent, "productId"));
        var entries = store.All(Key).Where(e => product is null || Shapes.Number(e["productId"]) == product).ToList();
        switch (operation)
        {
            case "bookStockDraftEntries":
                var draft = store.Referenced("stockDraft", draftId ?? 0);
                var named = Named(store, draftId, sent);
                var deleted = Shapes.Flag(Shapes.Get(sent, "deleteFutureSettlementEntries"))
                    ? Reverted(store, null, Shapes.Number(draft?["organizationalUnitId"]), null).Where(later => named.Any(line => CountsLater(later, line))).ToList() : [];
                Unbook(store, deleted);
                store.Remove(Drafts, deleted);
                var counted = new HashSet<(int?, int)>();
                foreach (var line in named)
                {
                    var unit = Shapes.Number(line["organizationalUnitId"]) ?? Shapes.Number(draft?["organizationalUnitId"]) ?? 1;
                    var count = Amounts.Number(line["count"]) - (Shapes.Number(draft?["stockDraft"]?["kind"]) == Settlement && counted.Add((Shapes.Number(line["productId"]), unit)) ? Count(store, Shapes.Number(line["productId"]) ?? 0, unit) : 0);
                    line["stockEntryId"] = Enter(store, Shapes.Number(line["productId"]) ?? 0, unit, count, line["costPrice"] is null ? null : Amounts.Number(line["costPrice"]), "StockDraft",
                        (string?)draft?["stockDraft"]?["displayName"], Shapes.Number(line["appendix"]?["appendixNo"]), Shapes.Number(line["productLocationId"]), Shapes.Time(line["stockDate"]));
                    (line["isBooked"], line["bookedAt"]) = (true, DateTimeOffset.Now);
                    if (store.Find(Instances.Key, Shapes.Number(line["instanceId"]) ?? 0) is { } owned)
                        owned["currentOwner"] = Instances.OwnedBy(store, unit);
                }
                var booking = store.Keep("inventory/stockBookingOperation", new JsonObject { ["stockDraftId"] = draftId, ["state"] = Success, ["resultCode"] = Ok });
                return shapes.Answer(type, new JsonObject { ["code"] = Started, ["requisitionId"] = Store.IdOf(booking), ["state"] = booking.DeepClone() }, null);
            case "getStockBookingOperationState":
                return shapes.Answer(type, store.Find("inventory/stockBookingOperation", Shapes.Number(Shapes.Get(sent, "id")) ?? 0), null);
            case "removeStockDraftEntries":
                var ids = (Shapes.Unwrap(Shapes.Get(sent, "stockDraftEntryIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                store.Remove(Drafts, store.All(Drafts).Where(e => ids.Contains(Store.IdOf(e))));
                return null;
            case "mergeStockDraft":
                foreach (var same in Named(store, draftId, sent).GroupBy(e => (Shapes.Number(e["productId"]), Shapes.Number(e["variantId"]), Shapes.Number(e["productLocationId"]))).Where(g => g.Count() > 1))
                {
                    same.First()["count"] = same.Sum(e => Amounts.Number(e["count"]));
                    store.Remove(Drafts, same.Skip(1));
                }
                return null;
            case "addProductsToStockDraft":
                var adding = Shapes.Number(store.Referenced("stockDraft", draftId ?? 0)?["organizationalUnitId"]);
                Add(store, (Shapes.Unwrap((Shapes.Unwrap(Shapes.Get(sent, "filter")) as JsonObject)?["ids"]) as JsonArray ?? []).Select(id => Shapes.Number(id) ?? 0).Select(added =>
                    new JsonObject { ["stockDraftId"] = draftId, ["productId"] = added, ["organizationalUnitId"] = adding, ["stockDate"] = DateTimeOffset.Now,
                        ["count"] = Shapes.Flag(Shapes.Get(sent, "useStockCount")) ? Count(store, added, adding ?? 0) : 0 }));
                return null;
            case "markStockDraftEntriesCountConfirmed" or "markStockDraftEntriesCountUnconfirmed":
                foreach (var line in Named(store, draftId, sent)) line["countWasNotConfirmed"] = operation.EndsWith("Unconfirmed");
                return null;
            case "changeStockDraftEntriesStockDate":
                foreach (var line in Named(store, draftId, sent)) line["stockDate"] = Shapes.Unwrap(Shapes.Get(sent, "stockDate"))?.DeepClone();
                return null;
            case "validateStockDraftEntries":
                return shapes.Answer(type, new JsonObject { ["appendixValidationResults"] = new JsonArray(Named(store, draftId, sent).GroupBy(e => Shapes.Number(e["appendix"]?["appendixNo"]) ?? 0).Select(appendix =>
                {
                    var (noCost, noPrice) = (appendix.Any(e => Amounts.Number(e["costPrice"] ?? store.Referenced("product", Shapes.Number(e["productId"]) ?? 0)?["costPrice"]) == 0),
                        appendix.Any(e => Amounts.Number(e["salesPrice"] ?? Products.Price(store, store.Referenced("product", Shapes.Number(e["productId"]) ?? 0) ?? [])) == 0));
                    return (JsonNode)new JsonObject { ["appendixNo"] = appendix.Key, ["hasEntriesWithZeroCostPrice"] = noCost, ["hasEntriesWithZeroSalesPrice"] = noPrice, ["hasWarnings"] = noCost || noPrice };
                }).ToArray()) }, null);
            case "applyDeprecateProductsPrice":
                foreach (var line in Named(store, draftId, sent))
                    line["costPrice"] = Math.Round(Amounts.Number(line["costPrice"] ?? store.Referenced("product", Shapes.Number(line["productId"]) ?? 0)?["costPrice"]) * (1 - Amounts.Number(Shapes.Get(sent, "percent")) / 100), 2);
                return null;
            case "getProductsToResetDate":
                return DateTimeOffset.Now;
            case "getProductsToResetPage":
                var notCounted = NotCounted(store, draftId, Shapes.Time(Shapes.Get(sent, "firstSettlementDate"))).Select(p => new JsonObject { ["id"] = p, ["productId"] = p }).ToList();
                return shapes.Answer(type, null, GatewayApp.Page(notCounted, sent), notCounted.Count);
            case "resetNotCountedProducts":
                var counting = store.Referenced("stockDraft", draftId ?? 0);
                Add(store, NotCounted(store, draftId, Shapes.Time(Shapes.Get(sent, "firstSettlementDate"))).Select(reset =>
                    new JsonObject { ["stockDraftId"] = draftId, ["productId"] = reset, ["count"] = 0, ["organizationalUnitId"] = counting?["organizationalUnitId"]?.DeepClone(),
                        ["stockDate"] = Shapes.Unwrap(Shapes.Get(sent, "resetOnDate"))?.DeepClone() }));
                return shapes.Answer(type, new JsonObject { ["resultKind"] = Ok }, null); // ResetNotCountedResultKind.Success
            case "getRevertibleStockEntriesPage" or "revertStockDraftEntries":
                var reverted = Reverted(store, draftId, Shapes.Number(Shapes.Get(sent, "organizationalUnitId")), Shapes.Time(Shapes.Get(sent, "fromDate")));
                if (operation == "getRevertibleStockEntriesPage")
                    return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(reverted.Select(line => (JsonNode)new JsonObject { ["id"] = Store.IdOf(line), ["count"] = line["count"]?.DeepClone(), ["stockDate"] = line["stockDate"]?.DeepClone(),
                        ["displayName"] = store.Referenced("product", Shapes.Number(line["productId"]) ?? 0)?["displayName"]?.DeepClone(), ["identifier"] = store.Referenced("product", Shapes.Number(line["productId"]) ?? 0)?["identifier"]?.DeepClone(),
                        ["variantDisplayName"] = line["productVariant"]?["displayName"]?.DeepClone(), ["draftDisplayName"] = store.Referenced("stockDraft", Shapes.Number(line["stockDraftId"]) ?? 0)?["stockDraft"]?["displayName"]?.DeepClone() }).ToArray()), ["overallEntryCount"] = reverted.Count }, null);
                Unbook(store, reverted);
                return null;
            // The reservations of the draft's products (ReservationsFilter's onlyProductsFromStockDraftId): added, each is a line of
            // the draft at its reserved count, as a line a draft tool makes (Add).
            case "getReservationsPage":
                var reservations = Reservations(store, sent);
                return shapes.Answer(type, null, GatewayApp.Page(reservations, sent), reservations.Count);
            case "addReservationsToStockDraft":
                Add(store, Reservations(store, sent).Select(reserved =>
                    new JsonObject { ["stockDraftId"] = draftId, ["productId"] = reserved["productId"]?.DeepClone(), ["count"] = reserved["count"]?.DeepClone(),
                        ["organizationalUnitId"] = reserved["organizationalUnitId"]?.DeepClone(), ["stockDate"] = DateTimeOffset.Now }));
                return null;
            // The draft's unbooked lines whose product a count at the draft's unit (Reverted) counts at a later stock date.
            case "getStockDraftEntriesWithFutureSettlementsCount":
                var counts = Reverted(store, null, Shapes.Number(store.Referenced("stockDraft", draftId ?? 0)?["organizationalUnitId"]), null);
                return Named(store, draftId, sent).Count(line => counts.Any(later => CountsLater(later, line)));
            case "rejectStockTransferEntryForStockDraftEntry":
                var moved = store.Find(Drafts, Shapes.Number(Shapes.Get(sent, "stockDraftEntryId")) ?? 0);
                var transfer = store.Find("inventory/stockTransferOperation", Shapes.Number(moved?["stockTransferOperationId"]) ?? 0);
                var sender = (transfer?["entries"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(e => Shapes.Number(e["productId"]) == Shapes.Number(moved?["productId"]));
                if (moved is null || sender is null) return shapes.Answer(type, new JsonObject { ["code"] = 2 }, null); // CannotLocateTransferOperation
                Enter(store, Shapes.Number(moved["productId"]) ?? 0, Shapes.Number(sender["sourceOrganizationalUnitId"]) ?? 0, Amounts.Number(moved["count"]), moved["costPrice"] is null ? null : Amounts.Number(moved["costPrice"]),
                    "StockTransfer", transfer?["identifier"]?.ToString(), location: Shapes.Number(sender["sourceLocationId"]));
                store.Remove(Drafts, [moved]);
                return shapes.Answer(type, new JsonObject { ["code"] = 1, ["stockDraftEntryId"] = Store.IdOf(moved) }, null); // Rejected
            case "getResetStockCostPricesEntriesCount":
                return shapes.Answer(type, null, Named(store, draftId, sent));
            case var reset when reset.StartsWith("resetStockCostPricesTo"):
                foreach (var line in Named(store, draftId, sent))
                {
                    var kept = store.All(Key).Where(e => Shapes.Number(e["productId"]) == Shapes.Number(line["productId"]) && e["costPrice"] is not null).ToList();
                    var purchased = kept.LastOrDefault(e => (string?)e["appendixSourceType"] == "PurchaseDelivery");
                    line["costPrice"] = reset.EndsWith("Default") || kept.Count == 0 || reset.EndsWith("LatestPurchase") && purchased is null
                        ? store.Referenced("product", Shapes.Number(line["productId"]) ?? 0)?["costPrice"]?.DeepClone()
                        : reset.EndsWith("LatestPurchase") ? purchased!["costPrice"]?.DeepClone()
                        : kept.Sum(e => Amounts.Number(e["count"])) is not 0 and var all ? Math.Round(kept.Sum(e => Amounts.Number(e["count"]) * Amounts.Number(e["costPrice"])) / all, 2) : kept.Average(e => Amounts.Number(e["costPrice"]));
                }
                var requisition = store.Keep("inventory/resetCostPriceRequisition", new JsonObject { ["stockDraftId"] = draftId, ["state"] = Completed, ["createdAt"] = DateTimeOffset.Now });
                return shapes.Answer(type, new JsonObject { ["requisitionId"] = Store.IdOf(requisition) }, null);
            case "getResetCostPriceRequisition":
                return shapes.Answer(type, store.Find("inventory/resetCostPriceRequisition", Shapes.Number(Shapes.Get(sent, "requisitionId")) ?? 0), null);
            case "getProductAvailabilityOverview":
                return shapes.Answer(type, new JsonObject { ["availabilityOverviewItems"] = new JsonArray(entries.GroupBy(e => (Unit: Shapes.Number(e["organizationalUnitId"]), Location: Shapes.Number(e["productLocationId"])))
                    .Select(unit => (JsonNode)new JsonObject { ["productId"] = product, ["organizationalUnitId"] = unit.Key.Unit, ["locationId"] = unit.Key.Location, ["available"] = unit.Sum(e => Amounts.Number(e["count"])) }).ToArray()) }, null);
            case "getProductsAvailabilityOverview":
                var products = (Shapes.Unwrap(Shapes.Get(sent, "productIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                return shapes.Answer(type, null, store.All(Key).Where(e => products.Count == 0 || products.Contains(Shapes.Number(e["productId"])))
                    .GroupBy(e => (Product: Shapes.Number(e["productId"]), Unit: Shapes.Number(e["organizationalUnitId"]), Location: Shapes.Number(e["productLocationId"])))
                    .Select(g => new JsonObject { ["productId"] = g.Key.Product, ["organizationalUnitId"] = g.Key.Unit, ["productLocationId"] = g.Key.Location, ["available"] = g.Sum(e => Amounts.Number(e["count"])) }).ToList());
            case "getProductStockSummaryPage":
                var rows = entries.GroupBy(e => (Unit: Shapes.Number(e["organizationalUnitId"]), Location: Shapes.Number(e["productLocationId"]))).Select(g => new JsonObject
                {
                    ["organizationalUnitId"] = g.Key.Unit, ["productLocation"] = store.Referenced("productLocation", g.Key.Location ?? 0)?.DeepClone(),
                    ["count"] = g.Sum(e => Amounts.Number(e["count"])), ["availableCount"] = g.Sum(e => Amounts.Number(e["count"])),
                    ["addedCount"] = g.Sum(e => Math.Max(0, Amounts.Number(e["count"]))), ["subtractedCount"] = g.Sum(e => Math.Max(0, -Amounts.Number(e["count"]))),
                }).ToList();
                return shapes.Answer(type, null, GatewayApp.Page(rows, sent), rows.Count);
            case "getStockItemsInLocationAvailability":
                return shapes.Answer(type, null, (Shapes.Unwrap(Shapes.Get(sent, "stockItems")) as JsonArray ?? []).OfType<JsonObject>().Select(item =>
                {
                    var stock = Count(store, Shapes.Number(item["productId"]) ?? 0, Shapes.Number(item["organizationalUnitId"]) ?? 0, Shapes.Time(item["stockDate"]));
                    var answer = (JsonObject)item.DeepClone(); // a KeyedResult: the stock item is its key, its counts its value
                    (answer["stockCount"], answer["availableCount"]) = (stock, stock);
                    return answer;
                }).ToList());
            case "getStockTransferOperationIdsByStockDraftEntries":
                return shapes.Answer(type, null, (Shapes.Unwrap(Shapes.Get(sent, "stockDraftEntryIds")) as JsonArray ?? []).Select(id => new JsonObject
                    { ["stockDraftEntryId"] = Shapes.Number(id), ["transferOperationId"] = store.Find(Drafts, Shapes.Number(id) ?? 0)?["stockTransferOperationId"]?.DeepClone() }).ToList());
            case "getProductsAvailabilitySummary":
                var value = entries.Sum(e => Amounts.Number(e["count"]) * Amounts.Number(e["costPrice"]));
                var average = entries.Sum(e => Amounts.Number(e["count"])) is not 0 and var total ? Math.Round(value / total, 2) : 0;
                return shapes.Answer(type, new JsonObject { ["stockValue"] = value, ["fifoStockValue"] = value, ["avgCostPrice"] = average, ["avgFifoCostPrice"] = average }, null);
            // The purchase assistant: what the unit's ordered purchase orders still bring of each product asked, and the products
            // with a purchase minimum and maximum at the unit ("purchaseQuantitySettings"), each recommended up to its maximum
            // where its stock and what is on order fall under its minimum, with its suppliers (inventory/productSupplier).
            case "getProductsOrderedPurchaseSummary":
                return shapes.Answer(type, new JsonObject { ["summary"] = new JsonArray((Shapes.Unwrap(Shapes.Get(sent, "matchKeys")) as JsonArray ?? []).OfType<JsonObject>().Select(key =>
                    (JsonNode)new JsonObject { ["matchKey"] = key.DeepClone(), ["details"] = new JsonArray(Ordered(store, Shapes.Number(key["productId"]) ?? 0, Shapes.Number(key["organizationalUnitId"]) ?? 0).ToArray<JsonNode>()) }).ToArray()) }, null);
            case "getRestockProductInfosForPurchasePage":
                var at = Shapes.Number(Shapes.Get(sent, "stockOrganizationalUnitId")) ?? 0;
                var restock = store.All("inventory/product").Select(p => (Product: p, Limits: (p["purchaseQuantitySettings"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(l => Shapes.Number(l["organizationalUnitId"]) == at)))
                    .Where(p => p.Limits is not null).Select(p =>
                    {
                        var id = Store.IdOf(p.Product) ?? 0;
                        var (stock, ordered) = (Count(store, id, at), Ordered(store, id, at).Sum(l => Amounts.Number(l["orderedQuantity"]) - Amounts.Number(l["deliveredQuantity"])));
                        var (min, max) = (Amounts.Number(p.Limits!["minQuantity"]), Amounts.Number(p.Limits["maxQuantity"]));
                        return new JsonObject { ["id"] = id, ["productId"] = id, ["displayName"] = p.Product["displayName"]?.DeepClone(), ["productIdentifier"] = p.Product["identifier"]?.DeepClone(),
                            ["productCostPrice"] = p.Product["costPrice"]?.DeepClone(), ["stockCount"] = stock, ["orderedQuantity"] = ordered, ["purchaseMinQuantity"] = min, ["purchaseMaxQuantity"] = max,
                            ["recommendedQuantity"] = stock + ordered < min ? max - stock - ordered : 0,
                            ["suppliers"] = new JsonArray(store.All("inventory/productSupplier").Where(l => Shapes.Number(l["productId"]) == id).Select(l => (JsonNode)new JsonObject { ["actorId"] = l["supplierActorId"]?.DeepClone(),
                                ["actorText"] = store.Find("actors/actor", Shapes.Number(l["supplierActorId"]) ?? 0)?["actorText"]?.DeepClone(), ["costPrice"] = l["costPrice"]?.DeepClone(), ["isMain"] = l["isMain"]?.DeepClone() }).ToArray()) };
                    }).ToList();
                return shapes.Answer(type, null, GatewayApp.Page(restock, sent), restock.Count);
            default: // getProductAvailabilityPage, getInventoryEntryInfoPage: the entries the request's filters find, newest first
                var found = store.Filter(Key, sent).OrderByDescending(e => Shapes.Time(e["stockDate"])).ToList();
                return shapes.Answer(type, null, GatewayApp.Page(found, sent), found.Count);
        }
    }

    /// <summary>The unbooked entries of the draft that the request names: its "draftEntryIds" (included ids), else all.</summary>
    private static List<JsonObject> Named(Store store, int? draftId, JsonObject sent)
    {
        var include = (Shapes.Unwrap((Shapes.Unwrap(Shapes.Get(sent, "draftEntryIds")) as JsonObject)?["includeEntryIds"]) as JsonArray)?.Select(Shapes.Number).ToHashSet();
        return store.All(Drafts).Where(e => Shapes.Number(e["stockDraftId"]) == draftId && e["isBooked"] is null && (include is null || include.Contains(Store.IdOf(e)))).ToList();
    }

    /// <summary>A product's lines on the unit's ordered purchase orders (PurchaseOrderState.Ordered), as a summary's details.</summary>
    private static List<JsonObject> Ordered(Store store, int product, int unit) =>
        store.All("financial/purchaseOrder").Where(o => Amounts.Number(o["state"]) == 3 && Shapes.Number(o["organizationalUnitId"]) == unit)
            .SelectMany(o => (o["purchaseOrderItems"] as JsonArray ?? []).OfType<JsonObject>().Where(l => Shapes.Number(l["inventoryItemData"]?["productId"]) == product)
                .Select(l => new JsonObject { ["purchaseOrderIdentifier"] = o["identifier"]?.DeepClone(), ["orderedQuantity"] = Amounts.Number(l["quantity"]), ["deliveredQuantity"] = Amounts.Number(l["deliveredQuantity"]) })).ToList();

    /// <summary>The products with stock at the draft's unit that no entry of the draft counts since <paramref name="from"/>.</summary>
    private static List<int> NotCounted(Store store, int? draftId, DateTimeOffset? from)
    {
        var unit = Shapes.Number(store.Referenced("stockDraft", draftId ?? 0)?["organizationalUnitId"]);
        var counted = store.All(Drafts).Where(e => Shapes.Number(e["stockDraftId"]) == draftId && !(Shapes.Time(e["stockDate"]) < from)).Select(e => Shapes.Number(e["productId"])).ToHashSet();
        return store.All(Key).Where(e => Shapes.Number(e["organizationalUnitId"]) == unit).GroupBy(e => Shapes.Number(e["productId"]) ?? 0)
            .Where(p => p.Sum(e => Amounts.Number(e["count"])) != 0 && !counted.Contains(p.Key)).Select(p => p.Key).ToList();
    }

    /// <summary>Whether <paramref name="later"/>, a booked count line, counts the product of <paramref name="line"/> at a later stock date.</summary>
    private static bool CountsLater(JsonObject later, JsonObject line) =>
        Shapes.Number(later["productId"]) == Shapes.Number(line["productId"]) && Shapes.Time(later["stockDate"]) > Shapes.Time(line["stockDate"]);

    /// <summary>The booked entries of the count draft at the unit (any count draft's, kind Settlement, where none is named) with a stock date from <paramref name="from"/>.</summary>
    private static List<JsonObject> Reverted(Store store, int? draftId, int? unit, DateTimeOffset? from) =>
        store.All(Drafts).Where(e => (draftId is null || Shapes.Number(e["stockDraftId"]) == draftId) && e["isBooked"] is not null && !(Shapes.Time(e["stockDate"]) < from)
            && Shapes.Number(store.Referenced("stockDraft", Shapes.Number(e["stockDraftId"]) ?? 0)?["stockDraft"]?["kind"]) == Settlement
            && (Shapes.Number(e["organizationalUnitId"]) ?? Shapes.Number(store.Referenced("stockDraft", Shapes.Number(e["stockDraftId"]) ?? 0)?["organizationalUnitId"])) == unit).ToList();

    /// <summary>Reverts booked lines: their stock entries go, and they read unbooked.</summary>
    private static void Unbook(Store store, IEnumerable<JsonObject> lines)
    {
        foreach (var line in lines)
        {
            store.Remove(Key, store.All(Key).Where(e => Store.IdOf(e) == Shapes.Number(line["stockEntryId"])));
            foreach (var booked in new[] { "isBooked", "bookedAt", "stockEntryId" }) line.Remove(booked);
        }
    }

    /// <summary>The open reservations (a sale kept Reserved) at the unit of the draft that the filter sent names (its
    /// onlyProductsFromStockDraftId), of the products its unbooked lines name: a stock entry each of a reserved line, its product
    /// and count, described by the sale's customer (else its number).</summary>
    private static List<JsonObject> Reservations(Store store, JsonObject sent)
    {
        var draftId = Shapes.Number(Shapes.Get(Shapes.Unwrap(Shapes.Get(sent, "filter")) as JsonObject ?? [], "onlyProductsFromStockDraftId"));
        var unit = Shapes.Number(store.Referenced("stockDraft", draftId ?? 0)?["organizationalUnitId"]);
        var products = Named(store, draftId, []).Select(e => Shapes.Number(e["productId"])).ToHashSet();
        return store.All("pos/sale").Where(sale => Shapes.Number(sale["state"]) == Reserved && Shapes.Number(sale["organizationalUnitId"]) == unit)
            .SelectMany(sale => (sale["items"] as JsonArray ?? []).OfType<JsonObject>().Where(line => products.Contains(Shapes.Number(line["inventoryData"]?["productId"]))).Select(line =>
            {
                var product = store.Referenced("product", Shapes.Number(line["inventoryData"]?["productId"]) ?? 0);
                return new JsonObject { ["productId"] = line["inventoryData"]?["productId"]?.DeepClone(), ["product"] = new JsonObject { ["id"] = line["inventoryData"]?["productId"]?.DeepClone(),
                    ["displayName"] = product?["displayName"]?.DeepClone(), ["identifier"] = product?["identifier"]?.DeepClone() }, ["count"] = Math.Abs(Amounts.Number(line["quantity"])),
                    ["organizationalUnitId"] = unit, ["description"] = sale["customer"]?["displayName"]?.DeepClone() ?? sale["identifier"]?.DeepClone() };
            })).ToList();
    }

    /// <summary>Keeps the lines a draft tool makes (addProductsToStockDraft, resetNotCountedProducts) as a line added by hand is
    /// kept: at its unit's default location (Location), in a new appendix (Number: at its product's cost and current sales price).</summary>
    private static void Add(Store store, IEnumerable<JsonObject> lines) => Number(store, new JsonObject { ["references"] = new JsonArray(lines.Select(line =>
    {
        line["productLocationId"] = Location(store, Shapes.Number(line["organizationalUnitId"]));
        return (JsonNode)new JsonObject { ["id"] = Store.IdOf(store.Keep(Drafts, line)) };
    }).ToArray()) });

    /// <summary>A unit's default location: its first.</summary>
    private static int? Location(Store store, int? unit) => Shapes.Number(store.All("inventory/productLocation").FirstOrDefault(l => Shapes.Number(l["organizationalUnitId"]) == unit)?["id"]);

    /// <summary>The stock of a product kept at a unit (up to a stock date).</summary>
    public static decimal Count(Store store, int product, int unit, DateTimeOffset? until = null) =>
        store.All(Key).Where(e => Shapes.Number(e["productId"]) == product && Shapes.Number(e["organizationalUnitId"]) == unit && (until is null || Shapes.Time(e["stockDate"]) <= until))
            .Sum(e => Amounts.Number(e["count"]));

    /// <summary>Keeps a stock entry: <paramref name="count"/> of a product at a unit (its default location where none is
    /// named), at its cost price (the product's where none is sent), from a source (its type and identifier).</summary>
    public static int? Enter(Store store, int product, int unit, decimal count, decimal? cost, string source, string? identifier, int? appendixNo = null, int? location = null, DateTimeOffset? at = null)
    {
        if (count == 0) return null;
        var kept = store.Referenced("product", product);
        var price = cost ?? Amounts.Number(kept?["costPrice"]);
        var date = at ?? DateTimeOffset.Now;
        var entry = store.Keep(Key, new JsonObject
        {
            ["productId"] = product, ["product"] = new JsonObject { ["id"] = product, ["displayName"] = kept?["displayName"]?.DeepClone(), ["identifier"] = kept?["identifier"]?.DeepClone() },
            ["organizationalUnitId"] = unit, ["productLocationId"] = location ?? Location(store, unit),
            ["count"] = count, ["availableCount"] = count, ["costPrice"] = price, ["costAmount"] = price * count, ["stockValue"] = price * count,
            ["stockDate"] = date, ["originalStockDate"] = date, ["bookDate"] = DateTimeOffset.Now, ["inventoryEntryKind"] = 1, // InventoryEntryKind.StockEntry
            ["appendixSourceType"] = source, ["appendixSourceIdentifier"] = identifier, ["stockAppendix"] = new JsonObject { ["appendixNo"] = appendixNo },
        });
        (entry["stockEntryId"], entry["fifoStockCount"], entry["fifoStockValue"]) = (Store.IdOf(entry), count, price * count);
        return Store.IdOf(entry);
    }

    /// <summary>A transfer sent: each of its entries leaves the stock of the sender and is a line of the receiver's
    /// internal-transfer draft (its "stockTransferOperationId" the transfer, its item the entry's), which that store books as received.</summary>
    public static void Send(Store store, JsonObject transfer)
    {
        var received = new JsonArray();
        foreach (var entry in (transfer["entries"] as JsonArray ?? []).OfType<JsonObject>())
        {
            var (product, count, cost) = (Shapes.Number(entry["productId"]) ?? 0, Amounts.Number(entry["count"]), entry["costPrice"] is null ? (decimal?)null : Amounts.Number(entry["costPrice"]));
            Enter(store, product, Shapes.Number(entry["sourceOrganizationalUnitId"]) ?? 0, -count, cost, "StockTransfer", transfer["identifier"]?.ToString(), location: Shapes.Number(entry["sourceLocationId"]));
            var to = Shapes.Number(entry["destinationOrganizationalUnitId"]);
            if (store.All("inventory/stockDraft").FirstOrDefault(d => Shapes.Number(d["organizationalUnitId"]) == to && Shapes.Number(d["stockDraft"]?["kind"]) == InternalTransfer) is { } draft)
                received.Add(new JsonObject { ["id"] = Store.IdOf(store.Keep(Drafts, new JsonObject { ["stockDraftId"] = Store.IdOf(draft), ["productId"] = product, ["instanceId"] = entry["instanceId"]?.DeepClone(), ["count"] = count, ["costPrice"] = cost, ["salesPrice"] = entry["salesPrice"]?.DeepClone(),
                    ["salesPriceVatRate"] = store.Referenced("product", product)?["salesPriceVatRate"]?.DeepClone(), ["organizationalUnitId"] = to, ["productLocationId"] = entry["destinationLocationId"]?.DeepClone(), ["stockDate"] = DateTimeOffset.Now, ["stockTransferOperationId"] = Store.IdOf(transfer) })) });
        }
        Number(store, new JsonObject { ["references"] = received });
    }

    /// <summary>Numbers the appendix of the draft entries just made (the "references" of a createStockAppendixWithDraftEntries):
    /// the draft's next appendix number, which each entry keeps (with its product's VAT rate, its variant of the product's,
    /// and its cost and current sales price where it has none) and the answer gives.</summary>
    public static void Number(Store store, JsonObject made)
    {
        var ids = (made["references"] as JsonArray ?? []).OfType<JsonObject>().Select(Store.IdOf).ToHashSet();
        var lines = store.All(Drafts).Where(e => ids.Contains(Store.IdOf(e))).ToList();
        var next = store.All(Drafts).Select(e => Shapes.Number(e["appendix"]?["appendixNo"]) ?? 0).DefaultIfEmpty().Max() + 1;
        foreach (var line in lines)
        {
            line["appendix"] = new JsonObject { ["appendixNo"] = next };
            var product = store.Referenced("product", Shapes.Number(line["productId"]) ?? 0);
            line["salesPriceVatRate"] ??= product?["salesPriceVatRate"]?.DeepClone();
            if ((product?["variants"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(v => Store.IdOf(v) == Shapes.Number(line["variantId"])) is { } variant)
                line["productVariant"] = new JsonObject { ["id"] = Store.IdOf(variant), ["displayName"] = variant["displayName"]?.DeepClone(), ["identifier"] = variant["identifier"]?.DeepClone() };
            line["costPrice"] ??= product?["costPrice"]?.DeepClone();
            line["salesPrice"] ??= product is null ? null : Products.Price(store, product)?.DeepClone();
        }
        made["stockAppendixCreateResult"] = new JsonObject { ["appendixNo"] = next };
    }
}
