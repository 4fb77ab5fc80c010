// Stand-in for the Qualara server (not in this repo): a purchase invoice's lines ("financial/purchaseInvoice") put in stock
// and taken out again.
// - addPurchaseInvoiceItemToStock: the line of the "itemUuid" puts what of it is not yet in stock (or the "quantity" sent)
//   into the stock of its location's unit, else the invoice's, on the "deliveryDate", as a receipt's lines do (Stock.Enter,
//   at the line's price); its "deliveredQuantity" grows by it and its "deliveries" keep it (with the stock entry made), and so
//   does that of the purchase order line it names (GatewayApp.Deliver); each of its serial numbers ("instanceDrafts") put in
//   stock (the next not yet made) is made an item of the line's product at the line's price ("purchasePrice"), as "Ny
//   serienummervare" makes one (Instances.Make), which the delivery names ("productInstanceIds");
//   addPurchaseInvoiceToStock: so each line of the invoice not yet in stock (a product's, not a receipt's).
// - removePurchaseInvoiceItemsFromStock: the lines named ("itemIds") take their deliveries out again (their stock entries
//   and items go, nothing is delivered, their order lines take it back); refused (StockCannotBeReverted) where the unit
//   keeps less of a product than they took in, or a sales order or dispatch names an item made of them: sold or moved.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class PurchaseInvoiceStock
{
    private const string Invoices = "financial/purchaseInvoice";
    private const int Success = 1, StockCannotBeReverted = 2; // RemovePurchaseInvoiceItemsFromStockResultKind

    public static bool Answers(string service, string operation) =>
        (service, operation) is ("purchaseInvoice", "addPurchaseInvoiceItemToStock" or "addPurchaseInvoiceToStock" or "removePurchaseInvoiceItemsFromStock");

    public static JsonNode? Answer(Store store, Shapes shapes, string operation, JsonObject sent)
    {
        var type = shapes.Of("purchaseInvoice", operation);
        var lines = store.All(Invoices).SelectMany(invoice => (invoice["purchaseInvoiceItems"] as JsonArray ?? []).OfType<JsonObject>().Select(line => (Invoice: invoice, Line: line))).ToList();
        var date = Shapes.Time(Shapes.Get(sent, "deliveryDate"));
        switch (operation)
        {
            case "addPurchaseInvoiceItemToStock":
                foreach (var (invoice, line) in lines.Where(it => (string?)it.Line["uuid"] == (string?)Shapes.Unwrap(Shapes.Get(sent, "itemUuid"))))
                    Deliver(store, invoice, line, Shapes.Unwrap(Shapes.Get(sent, "quantity")) is { } quantity ? Amounts.Number(quantity) : NotInStock(line), date);
                return null;
            case "addPurchaseInvoiceToStock":
                foreach (var (invoice, line) in lines.Where(it => Store.IdOf(it.Invoice) == Shapes.Number(Shapes.Get(sent, "purchaseInvoiceId"))
                    && it.Line["inventoryItemData"] is not null && it.Line["purchaseDeliveryItemReference"] is null))
                    Deliver(store, invoice, line, NotInStock(line), date);
                return null;
            default: // removePurchaseInvoiceItemsFromStock
                var named = (Shapes.Unwrap(Shapes.Get(sent, "itemIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                var taken = lines.Where(it => Store.IdOf(it.Invoice) == Shapes.Number(Shapes.Get(sent, "purchaseInvoiceId")) && named.Contains(Store.IdOf(it.Line))).ToList();
                var deliveries = taken.SelectMany(it => (it.Line["deliveries"] as JsonArray ?? []).OfType<JsonObject>()).ToList();
                var entries = deliveries.Select(delivery => store.Find(Stock.Key, Shapes.Number(delivery["stockEntryId"]) ?? 0)).OfType<JsonObject>().ToList();
                var made = deliveries.SelectMany(delivery => delivery["productInstanceIds"] as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                if (entries.GroupBy(e => (Product: Shapes.Number(e["productId"]) ?? 0, Unit: Shapes.Number(e["organizationalUnitId"]) ?? 0))
                    .Any(g => Stock.Count(store, g.Key.Product, g.Key.Unit) < g.Sum(e => Amounts.Number(e["count"])))
                    || store.All("financial/salesOrder").Concat(store.All("financial/dispatch")).Any(e => made.Any(item => Instances.Names(e, item))))
                    return shapes.Answer(type, new JsonObject { ["kind"] = StockCannotBeReverted }, null);
                store.Remove(Stock.Key, entries);
                store.Remove(Instances.Key, store.All(Instances.Key).Where(i => made.Contains(Store.IdOf(i))));
                foreach (var (_, line) in taken)
                {
                    Order(store, line, -Amounts.Number(line["deliveredQuantity"]));
                    (line["deliveredQuantity"], line["deliveries"]) = (0, new JsonArray());
                }
                return shapes.Answer(type, new JsonObject { ["kind"] = Success }, null);
        }
    }

    private static decimal NotInStock(JsonObject line) => Amounts.Number(line["quantity"]) - Amounts.Number(line["deliveredQuantity"]);

    /// <summary>Puts <paramref name="quantity"/> of the line in stock on <paramref name="date"/> (now where none), a delivery of it (naming the items made of its serial numbers).</summary>
    private static void Deliver(Store store, JsonObject invoice, JsonObject line, decimal quantity, DateTimeOffset? date)
    {
        var entry = Stock.Enter(store, Shapes.Number(line["inventoryItemData"]?["productId"]) ?? 0, Shapes.Number(line["location"]?["organizationalUnitId"] ?? invoice["organizationalUnitId"]) ?? 0,
            quantity, line["price"] is null ? null : Amounts.Number(line["price"]), "PurchaseInvoice", (string?)invoice["identifier"], location: Shapes.Number(line["location"]?["locationId"]), at: date);
        if (entry is null) return;
        line["deliveredQuantity"] = Amounts.Number(line["deliveredQuantity"]) + quantity;
        var made = (line["instanceDrafts"] as JsonArray ?? []).OfType<JsonObject>().Skip((line["deliveries"] as JsonArray ?? []).Sum(delivery => (delivery?["productInstanceIds"] as JsonArray)?.Count ?? 0)).Take((int)quantity)
            .Select(draft =>
            {
                var sent = GatewayApp.Without(draft, "id", "uuid");
                (sent["productId"], sent["productVariant"], sent["purchasePrice"]) = (line["inventoryItemData"]?["productId"]?.DeepClone(), new JsonObject { ["id"] = line["inventoryItemData"]?["variantId"]?.DeepClone() }, line["price"]?.DeepClone());
                return Instances.Make(store, sent);
            }).ToList();
        store.AddLine(line, "deliveries", new JsonObject { ["deliveryDate"] = date ?? DateTimeOffset.Now, ["quantity"] = quantity, ["stockEntryId"] = entry,
            ["productInstanceIds"] = new JsonArray(made.Select(item => (JsonNode?)Store.IdOf(item)).ToArray()) });
        Order(store, line, quantity);
    }

    /// <summary>Delivers <paramref name="quantity"/> (takes it back where less than 0) to the purchase order line that the line names.</summary>
    private static void Order(Store store, JsonObject line, decimal quantity) =>
        GatewayApp.Deliver(store, [new JsonObject { ["purchaseOrderItemReference"] = line["purchaseOrderItemReference"]?.DeepClone(), ["quantity"] = quantity }], 1);
}
