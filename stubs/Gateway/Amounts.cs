// Stand-in for the Qualara server (not in this repo): the amounts of a sales order, a quote, a dispatch, a purchase order, a
// receipt (purchase delivery), an invoice and a purchase invoice (what a sale has not paid of it remaining), computed from their lines as they are kept. A line's "amount" is its price × quantity
// ("amountBeforeDiscount") less its discount ("manualDiscountAmount"); a sales line's "amountWithoutVat" and "vatAmount" part it by the VAT rate
// that its product keeps ("salesPriceVatRate", as a product page entry holds it; none where the line is exempt or the
// product keeps none: a purchase price holds no VAT; a purchase invoice's line adds the VAT of its financial data's "vatRate", unless exempt). The head's
// "totalAmount" (with that VAT) and "totalAmountWithoutVat" are the sums of its lines.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Amounts
{
    /// <summary>The services whose lines are priced, each with whether its prices hold VAT.</summary>
    private static readonly Dictionary<string, bool> Priced = new() { ["salesOrder"] = true, ["salesOrderQuote"] = true, ["purchaseOrder"] = false, ["purchaseDelivery"] = false, ["invoice"] = true, ["purchaseInvoice"] = false, ["dispatch"] = true };

    /// <summary>Keeps the amounts of <paramref name="entity"/>'s lines (<paramref name="items"/>) and its totals, where
    /// <paramref name="service"/> is priced.</summary>
    public static void Total(Store store, string service, string items, JsonObject entity)
    {
        if (!Priced.TryGetValue(service, out var withVat)) return;
        decimal total = 0, withoutVat = 0;
        foreach (var line in (entity[items] as JsonArray ?? []).OfType<JsonObject>())
        {
            var beforeDiscount = Number(line["price"]) * Number(line["quantity"]);
            line["amountBeforeDiscount"] = Math.Round(beforeDiscount, 2);
            var amount = Math.Round(beforeDiscount - Number(line["manualDiscountAmount"]), 2);
            var rate = !withVat || line["isExemptVat"] is JsonValue exempt && exempt.TryGetValue<bool>(out var isExempt) && isExempt ? 0
                : store.Referenced("product", (int)Number(line["inventoryItemData"]?["productId"])) is { } product ? Number(product["salesPriceVatRate"]) : 0;
            var net = Math.Round(amount * 100 / (100 + rate), 2);
            // A purchase invoice's line adds the VAT of its financial data's rate (none where it is exempt), as its books owe it (Ledger.Book).
            var vat = service == "purchaseInvoice" ? Shapes.Flag(line["isExemptVat"]) ? 0 : Math.Round(amount * Number(line["financialData"]?["vatRate"]) / 100, 2, MidpointRounding.AwayFromZero) : amount - net;
            (line["amount"], line["amountWithoutVat"], line["vatAmount"]) = (amount, net, vat);
            (total, withoutVat) = (total + net + vat, withoutVat + net);
        }
        (entity["totalAmount"], entity["totalAmountWithoutVat"]) = (total, withoutVat);
        // What remains of an invoice is what a sale passed on has not paid of it ("paidAmount", Settlements).
        if (service is "invoice" or "purchaseInvoice") entity["remainingAmount"] = total - Number(entity["paidAmount"]);
    }

    /// <summary>A kept number, as sent (JSON) or as kept by the stand-in itself (an int product id).</summary>
    public static decimal Number(JsonNode? node) =>
        Shapes.Unwrap(node) is JsonValue v && decimal.TryParse(v.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : 0;
}
