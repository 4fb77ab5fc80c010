// Stand-in for the Qualara server (not in this repo): matching a sales order's claims (Reklamationer, "financial/salesOrderClaim",
// kept for an order's lines with the claim action code) to the credit lines of purchase invoices (a line of negative quantity).
// - salesOrderClaim/getSalesOrderClaimMatchCandidates: the active claims (open, not deleted) and every credit line of a purchase
//   invoice not discarded, each with its invoice's identifier and supplier; the stand-in books no claim (CanBookingHandleClaim false).
// - salesOrderClaim/matchSalesOrderClaims: an AddClaimMatchChange links the open claim of the order line it names to the credit
//   line (the claim keeps the line, its invoice and supplier, and when it was matched and by whom); a RemoveClaimMatchChange
//   takes the link off the claim it names. Refused: no open claim of the line (ItemIsNotClaim), not a credit line
//   (PurchaseInvoiceItemNotNegative), another product (ProductMismatch), more than the claim or than the line has left
//   (SalesOrderItemQuantityExceeded, PurchaseInvoiceItemQuantityExceeded), another supplier on the claim unless it may be
//   overwritten (SupplierMismatch).
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class ClaimMatches
{
    private const string Key = "financial/salesOrderClaim";
    private const int Open = 1, Discarded = 5; // SalesOrderClaimState, PurchaseInvoiceState

    public static bool Answers(string service, string operation) =>
        service == "salesOrderClaim" && operation is "getSalesOrderClaimMatchCandidates" or "matchSalesOrderClaims";

    public static JsonNode? Answer(Store store, Shapes shapes, string operation, JsonObject sent)
    {
        var type = shapes.Of("salesOrderClaim", operation);
        var active = store.All(Key).Where(c => Shapes.Number(c["state"]) == Open && c["deleteInfo"]?["at"] is null).ToList();
        var lines = store.All("financial/purchaseInvoice").Where(i => Shapes.Number(i["state"]) != Discarded)
            .SelectMany(i => (i["purchaseInvoiceItems"] as JsonArray ?? []).OfType<JsonObject>().Where(l => Amounts.Number(l["quantity"]) < 0).Select(l => (Invoice: i, Line: l))).ToList();
        if (operation == "getSalesOrderClaimMatchCandidates")
            return shapes.Answer(type, new JsonObject { ["purchaseInvoiceItemClaims"] = new JsonArray(active.Select(c => c.DeepClone()).ToArray()),
                ["purchaseInvoiceItems"] = new JsonArray(lines.Select(it => (JsonNode)new JsonObject { ["canBookingHandleClaim"] = false, ["purchaseInvoiceIdentifier"] = it.Invoice["identifier"]?.DeepClone(),
                    ["purchaseInvoiceItem"] = it.Line.DeepClone(), ["purchaseInvoiceSupplierActorId"] = it.Invoice["supplier"]?["actorId"]?.DeepClone(),
                    ["purchaseInvoiceSupplierName"] = it.Invoice["supplier"]?["fullName"]?.DeepClone() }).ToArray()) }, null);
        var now = Store.Now;
        var overwrite = Shapes.Flag(Shapes.Get(sent, "canOverwriteClaimSupplier"));
        JsonArray invoiceLines = [], orderLines = [];
        foreach (var change in (Shapes.Get(sent, "changes") as JsonArray ?? []).OfType<JsonObject>())
        {
            if ((string?)change["modelType"] == "RemoveClaimMatchChange")
            {
                if (active.FirstOrDefault(c => Store.IdOf(c) == Shapes.Number(change["claimId"])) is not { } matched) return Code(shapes, type, 6); // ItemIsNotClaim
                foreach (var name in new[] { "purchaseInvoiceItemId", "purchaseInvoiceId", "purchaseInvoiceItemInvoiceId", "matchedInfo" }) matched.Remove(name);
                Store.Stamp(matched, false, store.SignedIn);
                continue;
            }
            var quantity = Amounts.Number(change["quantity"]);
            if (active.FirstOrDefault(c => Shapes.Number(c["salesOrderItemId"]) == Shapes.Number(change["salesOrderItemId"])) is not { } claim) return Code(shapes, type, 6); // ItemIsNotClaim
            if (lines.FirstOrDefault(it => Store.IdOf(it.Line) == Shapes.Number(change["purchaseInvoiceItemId"])) is not ({ } invoice, { } line)) return Code(shapes, type, 4); // PurchaseInvoiceItemNotNegative
            var orderLine = (store.Find("financial/salesOrder", Shapes.Number(claim["salesOrderId"]) ?? 0)?["salesOrderItems"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(l => Store.IdOf(l) == Shapes.Number(claim["salesOrderItemId"]));
            if (Shapes.Number(orderLine?["inventoryItemData"]?["productId"]) != Shapes.Number(line["inventoryItemData"]?["productId"])) return Code(shapes, type, 10); // ProductMismatch
            if (quantity > Amounts.Number(claim["quantity"])) return Code(shapes, type, 8); // SalesOrderItemQuantityExceeded
            var taken = active.Where(c => c != claim && Shapes.Number(c["purchaseInvoiceItemId"]) == Store.IdOf(line)).Sum(c => Amounts.Number(c["quantity"]));
            if (quantity > -Amounts.Number(line["quantity"]) - taken) return Code(shapes, type, 7); // PurchaseInvoiceItemQuantityExceeded
            var supplier = Shapes.Number(invoice["supplier"]?["actorId"]);
            if (Shapes.Number(claim["supplierActorId"]) is { } other && other != supplier && !overwrite) return Code(shapes, type, 18); // SupplierMismatch
            (claim["purchaseInvoiceItemId"], claim["purchaseInvoiceId"], claim["purchaseInvoiceItemInvoiceId"], claim["supplierActorId"]) = (Store.IdOf(line), Store.IdOf(invoice), Store.IdOf(invoice), supplier);
            claim["matchedInfo"] = store.Trace(now);
            Store.Stamp(claim, false, store.SignedIn);
            invoiceLines.Add(Store.IdOf(line));
            orderLines.Add(claim["salesOrderItemId"]?.DeepClone());
        }
        return shapes.Answer(type, new JsonObject { ["code"] = 1, ["purchaseInvoiceItemIds"] = invoiceLines, ["salesOrderItemIds"] = orderLines }, null);
    }

    private static JsonNode? Code(Shapes shapes, Type? type, int code) => shapes.Answer(type, new JsonObject { ["code"] = code }, null);
}
