// Stand-in for the Qualara server (not in this repo): a register's settlements (cash count and Z report), worked out
// from the sales and payouts that the sync server hands on. POST kept/{module}/{service} keeps what the sync-server
// stand-in sends (a JSON array: "pos/sale", "pos/payout", "actors/actor") in the Store with the rest, and each returned
// line of a sale as an entry of what was returned of the sale whose line it names ("pos/saleReturnItem"); a sale that
// pays a resumed reservation ("replacesReservationId") discards that reservation, and one that took sales orders at the
// register ("invoiceOrderIds") pays and delivers them (financial/salesOrder); a completed sale's lines leave its
// store's stock (Stock; a gift card's none), its returned lines come back, the items its sold lines name are sold (those its returned lines name, bought back, or the sale lines they return, are its store's again), the exchange labels on its sold lines are sold with it and the line (those it took back, returned), the points it paid with leave its customer's actor, what it put
// on the account adds to the actor's booked balance, and the invoices it pays have that much less remaining (paid at none), their customer's debtor entries too. The pos/settlement
// calls of the POS app's RegisterClosings are answered here: a period runs from the register's last booked settlement to now; its
// cash is the completed sales' cash payments less the change given and the payouts (its expenses), the other payment options are
// summed apiece, and the drawer at opening is what the last settlement left in it. A created settlement is a draft
// until performed (then booked) or discarded. The other settlement calls go on to the gateway's own routes.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Settlements
{
    private const string Key = "pos/settlement";
    private const int Cash = 1, DebtorAccount = 5, LoyaltyPoints = 9; // the device's PaymentKind
    private const int Draft = 1, Booked = 5, Discarded = 10; // SettlementState
    private const int Success = 1, NotADraft = 2, PerformNotADraft = 3; // the result codes
    private const int Completed = 3, SaleDiscarded = 4; // SaleState
    private const int InvoicePaid = 6; // InvoiceState

    public static void Use(WebApplication app, Store store, object gate)
    {
        app.MapPost("kept/{module}/{service}", (string module, string service, JsonArray entities) =>
        {
            lock (gate)
                foreach (var entity in entities.OfType<JsonObject>())
                {
                    var kept = store.Keep($"{module}/{service}", entity, Store.IdOf(entity));
                    // A sale that pays a resumed reservation ("replacesReservationId") replaces it: the reservation is discarded.
                    if (Int(kept, "replacesReservationId") is { } reservation && store.Find(module + "/sale", reservation) is { } reserved)
                        reserved["state"] = SaleDiscarded;
                    // A sale that took sales orders at the register ("invoiceOrderIds") pays and delivers them: each reads
                    // invoiced (Completed, fully invoiced) and fully dispatched, its lines too, delivered at the sale's time.
                    foreach (var orderId in (kept["invoiceOrderIds"] as JsonArray ?? []).Select(Shapes.Number))
                        if (store.Find("financial/salesOrder", orderId ?? 0) is { } order)
                        {
                            (order["state"], order["invoiceState"], order["dispatchState"], order["deliveredAt"]) = (3, 3, 3, kept["transactionDate"]?.DeepClone()); // Completed, FullyInvoiced, FullyDispatched
                            foreach (var line in (order["salesOrderItems"] as JsonArray ?? []).OfType<JsonObject>())
                                (line["invoicedQuantity"], line["dispatchedQuantity"]) = (line["quantity"]?.DeepClone(), line["quantity"]?.DeepClone());
                        }
                    if (service == "sale" && Int(kept, "state") == Completed)
                    {
                        // A completed sale takes its sold lines out of its store's stock, and puts its returned lines back; a gift card's (its type's product) takes none.
                        foreach (var (line, sign) in new[] { ("items", -1), ("returnItems", 1) }.SelectMany(it => (kept[it.Item1] as JsonArray ?? []).OfType<JsonObject>().Select(line => (line, it.Item2))))
                            if (!store.All("financial/giftCardType").Any(type => Shapes.Number(type["productId"]) == Shapes.Number(line["inventoryData"]?["productId"])))
                                Stock.Enter(store, Shapes.Number(line["inventoryData"]?["productId"]) ?? 0, Int(kept, "organizationalUnitId") ?? 0, sign * Math.Abs(Amounts.Number(line["quantity"])), null, "PosSale", (string?)kept["identifier"]);
                        // The exchange labels on its sold lines (a line's "exchangeLabels", as its "items" list them) are sold with it and that line.
                        foreach (var (line, item) in (kept["lines"] as JsonArray ?? []).OfType<JsonObject>().Where(line => (bool?)line["isReturn"] != true).Zip((kept["items"] as JsonArray ?? []).OfType<JsonObject>()))
                            foreach (var label in (line["exchangeLabels"] as JsonArray ?? []).Select(id => store.Find(module + "/exchangeLabel", Shapes.Number(id) ?? 0)).OfType<JsonObject>())
                                (label["sale"], label["saleItem"], label["exchangeLabel"]!["isSold"], label["exchangeLabel"]!["isUsed"]) = (kept.DeepClone(), item.DeepClone(), true, true);
                        // The exchange label its returned lines were taken back by ("returnOf"'s "ExchangeLabelId") is returned with it and that line.
                        foreach (var (line, item) in (kept["lines"] as JsonArray ?? []).OfType<JsonObject>().Where(line => (bool?)line["isReturn"] == true).Zip((kept["returnItems"] as JsonArray ?? []).OfType<JsonObject>()))
                            if (store.Find(module + "/exchangeLabel", Shapes.Number(line["returnOf"]?["ExchangeLabelId"]) ?? 0) is { } label)
                                (label["returnSale"], label["returnItem"], label["exchangeLabel"]!["isReturned"]) = (kept.DeepClone(), item.DeepClone(), true);
                        // The items its sold lines name are sold at its time; those its returned lines name (a buy-back), or the sale lines they return, are its store's again.
                        Instances.Sell(store, kept, kept["transactionDate"]);
                        // Its customer spent the points it paid with (each payment's reference) and owes what it put on the account.
                        if (store.Find("actors/actor", Shapes.Number(kept["customer"]?["customerId"]) ?? 0) is { } customer)
                            foreach (var payment in (kept["payments"] as JsonArray ?? []).OfType<JsonObject>())
                            {
                                var (record, field, change) = Int(payment, "kind") switch
                                {
                                    LoyaltyPoints => ("financialDataRecord", "loyaltyPointsCount", -decimal.Parse(Text(payment, "reference") ?? "0", CultureInfo.InvariantCulture)),
                                    DebtorAccount => ("accountingDataRecord", "accountingTotalBookedAmount", Number(payment, "amount")),
                                    _ => ("", "", 0m),
                                };
                                if (change != 0) (customer[record] ??= new JsonObject())[field] = Amounts.Number(customer[record]![field]) + change;
                            }
                        // It pays what it names of its invoices ("amountToPay", kept as paid: Amounts): one with nothing remaining is paid.
                        foreach (var paid in (kept["invoices"] as JsonArray ?? []).OfType<JsonObject>())
                            if (store.Find("financial/invoice", Int(paid, "invoiceId") ?? 0) is { } invoice)
                            {
                                invoice["paidAmount"] = Amounts.Number(invoice["paidAmount"]) + Number(paid, "amountToPay");
                                invoice["remainingAmount"] = Amounts.Number(invoice["remainingAmount"]) - Number(paid, "amountToPay");
                                if (Amounts.Number(invoice["remainingAmount"]) <= 0) invoice["state"] = InvoicePaid;
                                // The payment is booked as its customer's entry on the account of the invoice's open debtor entry (Ledger.Book), which it settles.
                                if (store.All("accounting/financialEntry").FirstOrDefault(e => Int(e, "entryKind") == 2 && Amounts.Number(e["remainingAmount"]) > 0 && Int(e, "appendixNo") == Int(invoice, "accountingAppendixNumber")) is { } owed)
                                    Ledger.Settle(store, owed, store.Keep("accounting/financialEntry", new JsonObject { ["financialAccountId"] = owed["financialAccountId"]?.DeepClone(), ["amount"] = -Number(paid, "amountToPay"),
                                        ["remainingAmount"] = -Number(paid, "amountToPay"), ["entryType"] = new JsonObject { ["kind"] = 2 }, ["entryKind"] = 2, ["actorId"] = owed["actorId"]?.DeepClone(), // Debtor
                                        ["appendixNo"] = Ledger.NextAppendixNo(store), ["bookedAt"] = DateTimeOffset.Now, ["financialDate"] = kept["transactionDate"]?.DeepClone(), ["organizationalUnitId"] = kept["organizationalUnitId"]?.DeepClone(),
                                        ["description"] = "Betaling", ["invoiceIdentifier"] = owed["invoiceIdentifier"]?.DeepClone() }), Number(paid, "amountToPay"));
                            }
                    }
                    // A sale's returned line is also kept as what was returned of the sale whose line it names (as
                    // getSaleReturnItemsPage reads it): that line, the returned one, and both sales.
                    foreach (var line in (kept["returnItems"] as JsonArray ?? []).OfType<JsonObject>())
                        if (Returned(store, module, line) is { Item: not null } original)
                            store.Keep(module + "/saleReturnItem", new JsonObject { ["saleId"] = Store.IdOf(kept), ["saleState"] = kept["state"]?.DeepClone(),
                                ["originalSaleId"] = Store.IdOf(original.Sale), ["originalSaleItem"] = original.Item.DeepClone(), ["saleReturnItem"] = line.DeepClone() });
                }
            return Results.Ok();
        });
        app.Use(async (http, next) =>
        {
            var route = http.Request.Path.Value!.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (!HttpMethods.IsPost(http.Request.Method) || route.Length < 3 || $"{route[^3]}/{route[^2]}" != Key)
            {
                await next(http);
                return;
            }
            http.Request.EnableBuffering();
            var sent = await JsonNode.ParseAsync(http.Request.Body) as JsonObject ?? [];
            http.Request.Body.Position = 0;
            (bool Answers, JsonNode? Value) answer;
            lock (gate) answer = Answer(store, route[^1], sent);
            if (!answer.Answers) await next(http);
            else await Results.Text(new JsonObject { ["errorOrValue"] = new JsonObject { ["value"] = answer.Value } }.ToJsonString(), "application/json").ExecuteAsync(http);
        });
    }

    /// <summary>The kept sale, and its line, that a sale's returned line <paramref name="line"/> returns ("originalSaleItem"); none: nulls.</summary>
    public static (JsonObject Sale, JsonObject Item) Returned(Store store, string module, JsonObject line) =>
        store.All(module + "/sale").SelectMany(sale => (sale["items"] as JsonArray ?? []).OfType<JsonObject>().Select(item => (Sale: sale, Item: item)))
            .FirstOrDefault(it => Store.IdOf(it.Item) == Shapes.Number(line["originalSaleItem"]?["id"]));

    private static (bool, JsonNode?) Answer(Store store, string operation, JsonObject sent)
    {
        var settlement = store.Find(Key, Int(sent, "settlementId") ?? Int(sent, "id") ?? 0);
        var now = DateTimeOffset.Now;
        switch (operation)
        {
            case "getIsUnsettledItemsExists":
                var period = Period(store, Int(sent, "cashRegisterId"));
                return (true, period.Sales.Count + period.Payouts.Count > 0);
            case "getSettlementPrecondition":
                var register = Int(sent, "cashRegisterId");
                var (from, sales, payouts, opening) = Period(store, register);
                var payments = sales.SelectMany(sale => Get(sale, "payments") as JsonArray ?? []).OfType<JsonObject>().ToList();
                return (true, Found(new JsonObject
                {
                    ["cashRegister"] = new JsonObject { ["id"] = register }, ["fromDate"] = from, ["toDate"] = now,
                    ["unsettledCashAmount"] = CashOf(sales) - payouts.Sum(it => Number(it, "amount")),
                    ["totalOutgoingExpensesAmount"] = payouts.Sum(it => Number(it, "amount")),
                    ["settlementConditionInRegisterAtOpening"] = new JsonObject { ["amountInRegisterAtOpening"] = opening },
                    ["unhandledSettlementDraftsCount"] = Of(store, register).Count(it => Int(it, "state") == Draft),
                    ["simplePaymentOptionInfos"] = new JsonArray(payments.Where(it => Int(it, "kind") != Cash)
                        .GroupBy(it => Text(it, "paymentOptionSystemName"))
                        .Select(option => (JsonNode)new JsonObject
                        {
                            ["paymentOptionSystemName"] = option.Key, ["paymentOptionDisplayName"] = Text(option.First(), "displayName"),
                            ["expectedAmount"] = option.Sum(it => Number(it, "amount")), ["isEnabled"] = true,
                        }).ToArray()),
                }));
            case "createSettlement":
                var created = store.Keep(Key, sent);
                created["state"] = Draft;
                created["settlementDate"] = now;
                created["identifier"] = created["id"]!.ToString();
                return (true, created["id"]!.DeepClone());
            case "updateSettlement":
                if (settlement is null || Int(settlement, "state") != Draft) return (true, new JsonObject { ["resultCode"] = NotADraft });
                settlement["userData"] = sent["userData"]?.DeepClone();
                if (Get(sent, "description") is { } description) settlement["description"] = description.DeepClone();
                if (Get(sent, "updateSettlementDate")?.GetValue<bool>() == true) settlement["settlementDate"] = now;
                return (true, new JsonObject { ["resultCode"] = Success });
            case "performSettlement":
                if (settlement is null || Int(settlement, "state") != Draft) return (true, new JsonObject { ["resultCode"] = PerformNotADraft });
                var closed = Period(store, Int(settlement, "cashRegisterId"));
                var data = settlement["userData"] as JsonObject ?? [];
                var counted = Get(data, "manualTotalCashAmount") is { } manual ? manual.GetValue<decimal>()
                    : (Get(data, "cashPaymentSummaryModels") as JsonArray ?? []).OfType<JsonObject>()
                    .SelectMany(it => Get(it, "summaryItems") as JsonArray ?? []).OfType<JsonObject>().Sum(it => Number(it, "quantity") * Number(it, "value"));
                var expenses = closed.Payouts.Sum(it => Number(it, "amount"));
                var expected = Number(data, "cashAmountAtOpening") + CashOf(closed.Sales) - expenses;
                settlement["state"] = Booked;
                settlement["settlementDate"] = now;
                settlement["cashAmountAtOpening"] = Number(data, "cashAmountAtOpening");
                settlement["transferToBankCashAmount"] = Number(data, "transferToBankCashAmount");
                settlement["totalOutgoingExpensesAmount"] = expenses;
                settlement["expectedCashAmount"] = expected;
                settlement["totalCashAmount"] = counted;
                settlement["differenceCashAmount"] = counted - expected;
                return (true, new JsonObject { ["resultCode"] = Success });
            case "discardSettlement":
                if (settlement is null || Int(settlement, "state") != Draft) return (true, NotADraft);
                settlement["state"] = Discarded;
                return (true, Success);
            case "getSettlement":
                return (true, settlement is null ? new JsonObject { ["resultCode"] = 1 } : Found(settlement.DeepClone()));
            case "getSettlementsPage":
                var registers = Ints(sent, "cashRegisterIds");
                var excluded = Ints(sent, "excludeStates");
                var page = store.All(Key).Where(it => registers.Count == 0 || registers.Contains(Int(it, "cashRegisterId") ?? 0))
                    .Where(it => !excluded.Contains(Int(it, "state") ?? 0)).OrderByDescending(it => Date(it, "settlementDate")).ToList();
                return (true, new JsonObject
                {
                    ["entries"] = new JsonArray(page.Skip(Int(sent, "offset") ?? 0).Take(Int(sent, "count") ?? page.Count)
                        .Select(it => (JsonNode)new JsonObject { ["settlement"] = it.DeepClone() }).ToArray()),
                    ["overallEntryCount"] = page.Count,
                });
            default:
                return (false, null);
        }
    }

    /// <summary>The register's sales and payouts since its last booked settlement, and what that left in the drawer.</summary>
    private static (DateTimeOffset? From, List<JsonObject> Sales, List<JsonObject> Payouts, decimal Opening) Period(Store store, int? register)
    {
        var last = Of(store, register).Where(it => Int(it, "state") == Booked).MaxBy(it => Date(it, "settlementDate"));
        var from = last is null ? (DateTimeOffset?)null : Date(last, "settlementDate");
        List<JsonObject> Since(string key, string date) =>
            store.All(key).Where(it => Int(it, "cashRegisterId") == register && (from is null || Date(it, date) > from)).ToList();
        // Only completed sales were paid: a reservation or a loan took no money.
        return (from, Since("pos/sale", "transactionDate").Where(it => Int(it, "state") == Completed).ToList(), Since("pos/payout", "date"),
            last is null ? 0 : Number(last, "totalCashAmount") - Number(last, "transferToBankCashAmount"));
    }

    private static IEnumerable<JsonObject> Of(Store store, int? register) => store.All(Key).Where(it => Int(it, "cashRegisterId") == register);

    /// <summary>The cash the sales left in the drawer: their cash payments less the change given.</summary>
    private static decimal CashOf(List<JsonObject> sales) =>
        sales.Sum(sale => (Get(sale, "payments") as JsonArray ?? []).OfType<JsonObject>().Where(it => Int(it, "kind") == Cash).Sum(it => Number(it, "amount"))
                          + Number(sale, "cashBack"));

    private static JsonObject Found(JsonNode value) => new() { ["resultCode"] = 0, ["value"] = value };

    private static JsonNode? Get(JsonObject entity, string name) => Shapes.Unwrap(Shapes.Get(entity, name));

    private static int? Int(JsonObject entity, string name) => Get(entity, name) is JsonValue v && v.TryGetValue<int>(out var n) ? n : null;

    private static decimal Number(JsonObject entity, string name) => Get(entity, name) is JsonValue v && v.TryGetValue<decimal>(out var n) ? n : 0;

    private static string? Text(JsonObject entity, string name) => Get(entity, name) is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;

    private static DateTimeOffset Date(JsonObject entity, string name) =>
        Get(entity, name) is JsonValue v && v.TryGetValue<DateTimeOffset>(out var at) ? at : DateTimeOffset.MinValue;

    private static HashSet<int> Ints(JsonObject entity, string name) =>
        (Get(entity, name) as JsonArray ?? []).OfType<JsonValue>().Select(v => v.TryGetValue<int>(out var n) ? n : 0).ToHashSet();
}
