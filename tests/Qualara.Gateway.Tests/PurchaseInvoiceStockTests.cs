/*
 * Starts the gateway app in-process for each test (xUnit makes a new class instance per test, and
 * IAsyncLifetime builds and starts it before the test and disposes it after). Each test drives it
 * only through JSON POSTs under api/. The tests build a purchase invoice or order through the
 * helpers, act on it through the stock, serial-number or sales-order routes, then read the state
 * back. That read-back uses the invoice lines, availability at unit 1, order lines, product
 * instance pages or the economy overview. Every result is unwrapped from errorOrValue.value, so a
 * failed call surfaces as a null that a later index trips over.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The gateway stand-in's rules for a purchase invoice's lines in stock (PurchaseInvoiceStock.cs), their serial numbers and
/// lines put on a sales order, with the data file it ships with: Kaffe (1), Te (2), Espressomaskine (8), unit Main (1), regulation draft Optælling (1).</summary>
public sealed class PurchaseInvoiceStockTests : IAsyncLifetime
{
    /// <summary>
    /// Assigned in InitializeAsync, which xUnit runs before any test method, so the null-forgiving
    /// default is never read.
    /// </summary>
    private WebApplication _gateway = null!;
    /// <summary>
    /// Its BaseAddress is set only after the gateway starts, because the port is not known until
    /// then.
    /// </summary>
    private readonly HttpClient _http = new();

    public async Task InitializeAsync()
    {
        // Port 0 asks the server to bind any free loopback port, so parallel test classes do not
        // clash; the other settings are passed as they stand.
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", "../../../../.."]);
        await _gateway.StartAsync();
        // After StartAsync, Urls holds the bound address; Single throws if the server listens on
        // more or fewer than one.
        _http.BaseAddress = new Uri(_gateway.Urls.Single());
    }

    public async Task DisposeAsync() => await _gateway.DisposeAsync();

    /// <summary>
    /// Prefixes the route with api/, serializes the anonymous body as JSON and returns
    /// errorOrValue.value. The null-conditional chain gives null instead of throwing when the
    /// response carries no value, for example an error result.
    /// </summary>
    private async Task<JsonNode?> Post(string route, object body) =>
        (await (await _http.PostAsJsonAsync("api/" + route, body)).Content.ReadFromJsonAsync<JsonObject>())?["errorOrValue"]?["value"];

    /// <summary>A draft purchase invoice at Main of Kaffe 5 and Te 3.</summary>
    private async Task<int> Invoice()
    {
        // Supplier actor 2001 at unit 1; the create call returns an object holding
        // purchaseInvoiceId.
        var id = (int)(await Post("financial/purchaseInvoice/createPurchaseInvoice", new { supplier = new { actorId = 2001 }, organizationalUnitId = 1 }))!["purchaseInvoiceId"]!;
        // Both lines go in one update, and later tests rely on the line order: index 0 is product
        // 1 (quantity 5) and index 1 is product 2 (quantity 3).
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new { entityId = id, modelUpdates = new[] {
            new { modelType = "CreatePurchaseInvoiceItemModelUpdate", quantity = 5, price = 8, inventoryItemData = new { productId = 1 } },
            new { modelType = "CreatePurchaseInvoiceItemModelUpdate", quantity = 3, price = 4, inventoryItemData = new { productId = 2 } } } });
        return id;
    }

    /// <summary>
    /// getPurchaseInvoice nests the invoice under a second value, so Post's result is indexed again
    /// before reaching the lines.
    /// </summary>
    private async Task<JsonArray> Lines(int invoice) =>
        (await Post("financial/purchaseInvoice/getPurchaseInvoice", new { id = invoice }))!["value"]!["purchaseInvoiceItems"]!.AsArray();

    /// <summary>
    /// Picks the overview row for unit 1. Any missing link in the chain yields 0, so a product
    /// never put in stock reads 0 rather than failing.
    /// </summary>
    private async Task<decimal> Available(int product) =>
        (decimal?)(await Post("inventory/stockSummary/getProductAvailabilityOverview", new { productId = product }))?["value"]?["availabilityOverviewItems"]?.AsArray()
            .FirstOrDefault(it => (int?)it?["organizationalUnitId"] == 1)?["available"] ?? 0;

    [Fact]
    public async Task A_line_put_in_stock_with_a_quantity_enters_it_at_the_invoices_unit_and_is_delivered_by_it()
    {
        var invoice = await Invoice();

        // Enters 2 of the first line's 5, with an explicit delivery date.
        await Post("financial/purchaseInvoice/addPurchaseInvoiceItemToStock", new { itemUuid = (string)(await Lines(invoice))[0]!["uuid"]!, quantity = new { value = 2 }, deliveryDate = new { value = "2026-12-10T00:00:00+01:00" } });

        var line = (await Lines(invoice))[0]!;
        // A single tuple comparison checks availability, the line's delivered total and its first
        // delivery together.
        Assert.Equal((2m, 2m, 2m), (await Available(1), (decimal)line["deliveredQuantity"]!, (decimal)line["deliveries"]![0]!["quantity"]!));
    }

    [Fact]
    public async Task The_whole_invoice_put_in_stock_enters_what_each_line_has_not_yet()
    {
        var invoice = await Invoice();
        // Enters 2 of product 1 first, so the whole-invoice call must add only the remaining 3; a
        // result of 7 would mean it re-entered the full line.
        await Post("financial/purchaseInvoice/addPurchaseInvoiceItemToStock", new { itemUuid = (string)(await Lines(invoice))[0]!["uuid"]!, quantity = new { value = 2 } });

        await Post("financial/purchaseInvoice/addPurchaseInvoiceToStock", new { purchaseInvoiceId = invoice });

        Assert.Equal((5m, 3m), (await Available(1), await Available(2)));
    }

    [Fact]
    public async Task Lines_taken_out_of_stock_leave_it_but_not_once_their_goods_are_sold_or_moved()
    {
        var invoice = await Invoice();
        await Post("financial/purchaseInvoice/addPurchaseInvoiceToStock", new { purchaseInvoiceId = invoice });
        // Line ids are read after stocking, in the same order the lines were created.
        var (kaffe, te) = ((int)(await Lines(invoice))[0]!["id"]!, (int)(await Lines(invoice))[1]!["id"]!);
        // Books a count of -1 for product 1 through the data file's draft 1, consuming part of
        // that line's stock so it can no longer be reverted.
        await Post("inventory/stockDraftEntry/createStockAppendixWithDraftEntries", new { stockAppendixSource = new { stockDraftId = 1 }, stockDraftEntrySources = new[] { new { productId = 1, count = -1, organizationalUnitId = 1 } } });
        await Post("inventory/stockDraft/bookStockDraftEntries", new { stockDraftId = 1 });

        // Product 2 is untouched, so taking its line out succeeds; product 1's line is refused
        // because one unit has already left stock.
        var taken = await Post("financial/purchaseInvoice/removePurchaseInvoiceItemsFromStock", new { purchaseInvoiceId = invoice, itemIds = new[] { te } });
        var refused = await Post("financial/purchaseInvoice/removePurchaseInvoiceItemsFromStock", new { purchaseInvoiceId = invoice, itemIds = new[] { kaffe } });

        Assert.Equal((1, 2), ((int)taken!["kind"]!, (int)refused!["kind"]!)); // Success, StockCannotBeReverted
        // Product 1 stays at 5 − 1 = 4, product 2 drops from 3 to 0, and the product 2 line's
        // delivered quantity returns to 0.
        Assert.Equal((4m, 0m, 0m), (await Available(1), await Available(2), (decimal)(await Lines(invoice))[1]!["deliveredQuantity"]!));
    }

    [Fact]
    public async Task A_line_of_an_order_put_in_stock_delivers_the_orders_line_and_taken_out_takes_it_back()
    {
        // An order line of 5 × product 1; Order re-reads the order so each snapshot reflects the
        // calls made before it.
        var order = (int)(await Post("financial/purchaseOrder/createPurchaseOrder", new { organizationalUnitId = 1, purchaseOrderItems = new[] { new { quantity = 5, inventoryItemData = new { productId = 1 } } } }))!["id"]!;
        async Task<JsonNode> Order() => (await Post("financial/purchaseOrder/getPurchaseOrder", new { id = order }))!["value"]!;
        var invoice = (int)(await Post("financial/purchaseInvoice/createPurchaseInvoice", new { supplier = new { actorId = 2001 }, organizationalUnitId = 1 }))!["purchaseInvoiceId"]!;
        // The invoice line references the order's first line, which is what lets stock entered on
        // the invoice count as delivery on the order.
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new { entityId = invoice, modelUpdates = new[] { new { modelType = "CreatePurchaseInvoiceItemModelUpdate", quantity = 5, inventoryItemData = new { productId = 1 },
            purchaseOrderItemReference = new { purchaseOrderId = order, purchaseOrderItemId = (int)(await Order())["purchaseOrderItems"]![0]!["id"]! } } } });
        var line = (await Lines(invoice))[0]!;

        // 2 of 5 entered makes the order line partly delivered.
        await Post("financial/purchaseInvoice/addPurchaseInvoiceItemToStock", new { itemUuid = (string)line["uuid"]!, quantity = new { value = 2 } });
        var partly = await Order();
        // Taking the line out reverses that delivery, so the order line returns to 0.
        await Post("financial/purchaseInvoice/removePurchaseInvoiceItemsFromStock", new { purchaseInvoiceId = invoice, itemIds = new[] { (int)line["id"]! } });
        var back = await Order();

        Assert.Equal((2m, 2), ((decimal)partly["purchaseOrderItems"]![0]!["deliveredQuantity"]!, (int)partly["deliveryState"]!)); // PartlyDelivered
        Assert.Equal((0m, 1), ((decimal)back["purchaseOrderItems"]![0]!["deliveredQuantity"]!, (int)back["deliveryState"]!)); // None
    }

    [Fact]
    public async Task A_lines_serial_numbers_are_added_and_removed_on_the_line()
    {
        var invoice = await Invoice();
        var line = (int)(await Lines(invoice))[0]!["id"]!;
        // Wraps serial-number updates in a change of the first line, so both add and remove calls
        // share one envelope.
        object Change(params object[] updates) => new { entityId = invoice, modelUpdates = new[] { new { modelType = "ChangePurchaseInvoiceItemModelUpdate", itemId = line, instanceDraftUpdates = new { value = updates } } } };
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", Change(new { modelType = "AddPurchaseProductInstanceDraftModelUpdate", serialNumber = new { value = "A1" } },
            new { modelType = "AddPurchaseProductInstanceDraftModelUpdate", serialNumber = new { value = "A2" } }));
        // Taken as the draft for A1, relying on drafts being listed in the order they were added.
        var first = (int)(await Lines(invoice))[0]!["instanceDrafts"]![0]!["id"]!;

        await Post("financial/purchaseInvoice/updatePurchaseInvoice", Change(new { modelType = "RemovePurchaseProductInstanceDraftModelUpdate", instanceDraftId = first }));

        // Only A2 is left after removing the first draft.
        Assert.Equal(["A2"], (await Lines(invoice))[0]!["instanceDrafts"]!.AsArray().Select(it => (string?)it!["serialNumber"]));
    }

    [Fact]
    public async Task Serial_numbers_put_in_stock_are_made_items_of_the_lines_product_at_its_price_listing_the_invoice_and_go_again_taken_out_unless_dispatched()
    {
        var invoice = (int)(await Post("financial/purchaseInvoice/createPurchaseInvoice", new { supplier = new { actorId = 2001 }, organizationalUnitId = 1 }))!["purchaseInvoiceId"]!;
        // 3 units of product 8 at price 2000 each; the serials added below match that count.
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new { entityId = invoice, modelUpdates = new[] { new { modelType = "CreatePurchaseInvoiceItemModelUpdate", quantity = 3, price = 2000, inventoryItemData = new { productId = 8 } } } });
        var line = (await Lines(invoice))[0]!;
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new { entityId = invoice, modelUpdates = new[] { new { modelType = "ChangePurchaseInvoiceItemModelUpdate", itemId = (int)line["id"]!,
            instanceDraftUpdates = new { value = new[] { "SN-A1", "SN-A2", "SN-A3" }.Select(serial => new { modelType = "AddPurchaseProductInstanceDraftModelUpdate", serialNumber = new { value = serial } }) } } } });
        // Lists up to 100 instances of product 8 as id and serial pairs.
        async Task<List<(int Id, string? Serial)>> Items() => (await Post("inventory/productInstance/getProductInstancePage", new { productIds = new { value = new[] { 8 } }, count = 100 }))!["entries"]!.AsArray().Select(it => ((int)it!["id"]!, (string?)it["serialNumber"])).ToList();
        // Returns only the result kind of taking the line out, so it can be called both before and
        // after a dispatch.
        async Task<int> TakeOut() => (int)(await Post("financial/purchaseInvoice/removePurchaseInvoiceItemsFromStock", new { purchaseInvoiceId = invoice, itemIds = new[] { (int)line["id"]! } }))!["kind"]!;

        // Entering 2 of 3 makes instances for the first two serials only, SN-A1 and SN-A2.
        await Post("financial/purchaseInvoice/addPurchaseInvoiceItemToStock", new { itemUuid = (string)line["uuid"]!, quantity = new { value = 2 } });
        var made = await Items();
        // Filters invoices by the first made instance, which should list just this invoice.
        var listing = (await Post("financial/purchaseInvoice/getPurchaseInvoicesPage", new { offset = 0, count = 100, productInstanceIds = new { value = new[] { made[0].Id } } }))!["entries"]!.AsArray();
        // Taking the line out removes both instances again, so the next listing is empty.
        await TakeOut();
        var takenOut = await Items();
        // Entering 1 again makes SN-A1, which the dispatch then uses at price 3500.
        await Post("financial/purchaseInvoice/addPurchaseInvoiceItemToStock", new { itemUuid = (string)line["uuid"]!, quantity = new { value = 1 } });
        await Post("financial/dispatch/createDispatch", new { modelUpdates = new[] { new { modelType = "CreateDispatchItemModelUpdate", price = 3500, quantity = 1, inventoryItemData = new { productId = 8, instanceId = (await Items())[0].Id } } } });

        Assert.Equal(["SN-A1", "SN-A2"], made.Select(it => it.Serial));
        // Each entry may wrap the invoice under purchaseInvoice or be the invoice itself; the
        // fallback reads id from either form.
        Assert.Equal([invoice], listing.Select(it => (int?)(it!["purchaseInvoice"] ?? it)!["id"]));
        Assert.Empty(takenOut);
        Assert.Equal(2, await TakeOut()); // StockCannotBeReverted: its item is dispatched
        Assert.Equal(["SN-A1"], (await Items()).Select(it => it.Serial));
        // The remaining instance's stock amount is the line's price, 2000, not the dispatch price
        // of 3500.
        Assert.Equal(2000m, (decimal?)(await Post("accounting/productInstanceEconomy/getProductInstanceEconomyOverview", new { productInstanceId = (await Items())[0].Id }))!["stock"]!["summary"]!["amount"]); // its purchase: the line's price
    }

    [Fact]
    public async Task A_copy_of_an_invoice_in_stock_has_nothing_in_stock_nor_its_serial_numbers()
    {
        var invoice = await Invoice();
        // Gives the first line one serial before stocking, so the copy has a draft it could
        // wrongly carry over.
        await Post("financial/purchaseInvoice/updatePurchaseInvoice", new { entityId = invoice, modelUpdates = new[] { new { modelType = "ChangePurchaseInvoiceItemModelUpdate", itemId = (int)(await Lines(invoice))[0]!["id"]!,
            instanceDraftUpdates = new { value = new[] { new { modelType = "AddPurchaseProductInstanceDraftModelUpdate", serialNumber = new { value = "A1" } } } } } } });
        await Post("financial/purchaseInvoice/addPurchaseInvoiceToStock", new { purchaseInvoiceId = invoice });

        // The copy is made after the whole invoice is in stock.
        var copy = (int)(await Post("financial/purchaseInvoice/copyPurchaseInvoice", new { purchaseInvoiceId = invoice }))!["purchaseInvoiceId"]!;

        // An absent deliveries or instanceDrafts array counts as 0, so the check passes whether
        // the copy omits them or sends them empty.
        Assert.All(await Lines(copy), line => Assert.Equal((0m, 0, 0), (Amounts.Number(line!["deliveredQuantity"]), (line["deliveries"] as JsonArray)?.Count ?? 0, (line["instanceDrafts"] as JsonArray)?.Count ?? 0)));
        // The original keeps its 5 delivered and its one serial.
        Assert.Equal((5m, 1), ((decimal)(await Lines(invoice))[0]!["deliveredQuantity"]!, (await Lines(invoice))[0]!["instanceDrafts"]!.AsArray().Count));
    }

    [Fact]
    public async Task A_credit_note_of_an_invoice_in_stock_taken_out_of_stock_leaves_the_invoices_stock()
    {
        var invoice = await Invoice();
        await Post("financial/purchaseInvoice/addPurchaseInvoiceToStock", new { purchaseInvoiceId = invoice });
        var note = (int)(await Post("financial/purchaseInvoice/createPurchaseInvoiceCreditNote", new { purchaseInvoiceId = invoice }))!["purchaseInvoiceCreditNoteId"]!;

        // Removing the credit note's first line from stock must not touch the 5 units the original
        // invoice entered.
        await Post("financial/purchaseInvoice/removePurchaseInvoiceItemsFromStock", new { purchaseInvoiceId = note, itemIds = new[] { (int)(await Lines(note))[0]!["id"]! } });

        Assert.Equal(5m, await Available(1));
    }

    [Fact]
    public async Task Products_added_to_a_sales_order_are_each_a_line_of_it()
    {
        // Type 1 comes from the data file; the id sits under salesOrder in the create response.
        var order = (int)(await Post("financial/salesOrder/createSalesOrder", new { salesOrderTypeId = 1 }))!["salesOrder"]!["id"]!;

        // Kind 1 selects a product by id: 5 of product 1 and 3 of product 2, each expected as its
        // own line.
        await Post("financial/salesOrder/addProductsToSalesOrder", new { salesOrderId = order, products = new[] {
            new { product = new { kind = 1, id = new { value = 1 } }, quantity = new { value = 5 } }, new { product = new { kind = 1, id = new { value = 2 } }, quantity = new { value = 3 } } } });

        var lines = (await Post("financial/salesOrder/getSalesOrder", new { id = order }))!["value"]!["salesOrderItems"]!.AsArray();
        // Each line is rendered as display name and quantity; product 1's display name in the data
        // is "Kaffe, stor".
        Assert.Equal(["Kaffe, stor 5", "Te 3"], lines.Select(it => $"{it!["inventoryItemData"]!["displayName"]} {it["quantity"]}"));
    }
}
