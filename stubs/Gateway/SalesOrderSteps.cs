// Stand-in for the Qualara server (not in this repo): the steps on a kept sales order ("financial/salesOrder") that its
// buttons take, each leaving the record as its name says.
// - salesOrder/abortSalesOrder: the order is Aborted (what it has of invoicing and dispatch stays); reopenSalesOrder: it
//   is in progress again.
// - collectSalesOrder/collectSalesOrder: the order is collected ("isCollected", with a collected record of the signed-in
//   user's time; again: AlreadyCollected); rejectSalesOrderCollection takes that back (not collected: NotCollected).
// - dispatch/applyDispatch: the dispatch is Dispatched, and each of its lines adds its quantity to the dispatched
//   quantity of the order line it names ("salesOrderItemReference"); the order reads fully dispatched (delivered now)
//   when each line is, else partly; the items its lines name are sold ("soldAt").
// - shipping/printSaleOrderShippingLabel: keeps the label printed of the order's last shipment ("financial/shipmentLabel":
//   a one-page PDF of the order, method and weight); an order without one: MissingShipmentId.
// - salesOrder/getSalesOrdersReadinessStatistics: counts the orders by their readiness (Readiness), as the page's
//   "readinessStatuses" filter lists them.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class SalesOrderSteps
{
    private const string Orders = "financial/salesOrder";
    private const int InProgress = 2, Aborted = 7, Dispatched = 2; // SalesOrderState, DispatchState

    public static bool Answers(string service, string operation) =>
        (service, operation) is ("salesOrder", "abortSalesOrder" or "reopenSalesOrder" or "getSalesOrdersReadinessStatistics") or ("collectSalesOrder", "collectSalesOrder" or "rejectSalesOrderCollection")
            or ("dispatch", "applyDispatch") or ("shipping", "printSaleOrderShippingLabel");

    public static JsonNode? Answer(Store store, Shapes shapes, string service, string operation, JsonObject sent)
    {
        var type = shapes.Of(service, operation);
        var order = store.Find(Orders, Shapes.Number(Shapes.Get(sent, "salesOrderId") ?? Shapes.Get(sent, "saleOrderId")) ?? 0);
        var now = Store.Now;
        int? code = null;
        switch (operation)
        {
            case "abortSalesOrder" when order is not null:
                order["state"] = Aborted;
                break;
            case "reopenSalesOrder" when order is not null:
                order["state"] = InProgress;
                break;
            case "collectSalesOrder" when order is not null:
                if (Shapes.Flag(order["isCollected"])) code = 2; // AlreadyCollected
                else
                {
                    order["isCollected"] = true;
                    store.AddLine(order, "salesOrderCollectedRecords", new JsonObject { ["collectedAt"] = now, ["collectedBy"] = store.SignedIn, ["organizationalUnitId"] = order["collectAtOrganizationalUnitId"]?.DeepClone() });
                }
                break;
            case "rejectSalesOrderCollection" when order is not null:
                if (!Shapes.Flag(order["isCollected"])) code = 3; // NotCollected
                else order["isCollected"] = false;
                break;
            case "applyDispatch" when store.Find("financial/dispatch", Shapes.Number(Shapes.Get(sent, "dispatchId")) ?? 0) is { } dispatch:
                dispatch["state"] = Dispatched;
                foreach (var line in (dispatch["dispatchItems"] as JsonArray ?? []).OfType<JsonObject>())
                    if (line["salesOrderItemReference"] is JsonObject reference && store.Find(Orders, Shapes.Number(reference["salesOrderId"]) ?? 0) is { } named
                        && (named["salesOrderItems"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(i => Store.IdOf(i) == Shapes.Number(reference["salesOrderItemId"])) is { } item)
                    {
                        item["dispatchedQuantity"] = Amounts.Number(item["dispatchedQuantity"]) + Amounts.Number(line["quantity"]);
                        var items = (named["salesOrderItems"] as JsonArray)!.OfType<JsonObject>().ToList();
                        var full = items.All(i => Amounts.Number(i["dispatchedQuantity"]) >= Amounts.Number(i["quantity"]));
                        named["dispatchState"] = full ? 3 : 2; // SalesOrderDispatchState: FullyDispatched, PartlyDispatched
                        if (full) named["deliveredAt"] = now;
                    }
                Instances.Sell(store, dispatch, now);
                Store.Stamp(dispatch, false, store.SignedIn);
                break;
            case "printSaleOrderShippingLabel" when order is not null:
                if (store.All("financial/shipping").LastOrDefault(s => Shapes.Number(s["saleOrderId"]) == Store.IdOf(order)) is not { } shipment)
                    return shapes.Answer(type, new JsonObject { ["resultKind"] = 3 }, null); // MissingShipmentId
                var method = store.Find("financial/shippingMethod", Shapes.Number(shipment["shippingMethodId"]) ?? 0);
                var label = store.Keep("financial/shipmentLabel", new JsonObject { ["shipmentId"] = Store.IdOf(shipment), ["saleOrderId"] = Store.IdOf(order), ["agentProfileId"] = Shapes.Get(sent, "agentProfileId")?.DeepClone(),
                    ["data"] = Convert.ToBase64String(Pdf.Page([$"Forsendelse, salgsordre {order["identifier"]}", (string?)method?["displayName"] ?? "", $"{Amounts.Number(shipment["shippingTotalWeight"]?["value"])} kg"])) });
                Store.Stamp(label, true, store.SignedIn);
                break;
            case "getSalesOrdersReadinessStatistics":
                var statuses = store.Filter(Orders, sent).Select(Readiness).ToList();
                return shapes.Answer(type, new JsonObject { ["okCount"] = statuses.Count(s => s == 2), ["promisedSoonCount"] = statuses.Count(s => s == 3), ["deadlineMissedCount"] = statuses.Count(s => s == 4) }, null);
            default:
                throw new RefusedException(5, $"{service} keeps no such order or dispatch"); // NotExists
        }
        if (order is not null && code is null) Store.Stamp(order, false, store.SignedIn);
        return shapes.Answer(type, new JsonObject { ["code"] = code ?? 1 }, null);
    }

    /// <summary>An order's SalesOrderReadinessStatusKind by its promised completion date, while it is open (a draft or in
    /// progress, not fully dispatched): before today its deadline missed (4), today or tomorrow promised soon (3), later
    /// ok (2); else not relevant (1).</summary>
    public static int Readiness(JsonObject order) =>
        Shapes.Number(order["state"]) is not (1 or InProgress) || Shapes.Number(order["dispatchState"]) == 3 || Shapes.Time(order["promisedCompletionDate"]) is not { } promised ? 1
            : promised.LocalDateTime.Date < Store.Now.Date ? 4 : promised.LocalDateTime.Date <= Store.Now.Date.AddDays(1) ? 3 : 2;
}
