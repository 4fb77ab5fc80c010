/*
 * Drives the gateway's JSON API end to end for back-office cards. It covers actors and relations,
 * product bar codes, images and variants, the purchase assistant, and worklogs on sales order
 * tasks. It also follows serial-numbered items across orders, dispatches, invoices, purchase
 * orders, economy and mail. Each test starts its own gateway on a free port, posts to api/<route>
 * and reads errorOrValue.value, relying on the records in the gateway's data file. The SMTP port
 * is set to 1 so that no mail server answers.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The gateway stand-in's rules behind the back office's cards, with the data file it ships with: Jens Hansen (1001) and his contact
/// Mette (relation 1), Te (2; purchase minimum 10 and maximum 30 at Main, supplier Grossisten A/S 2001), Sodavand (5; Cola, Appelsin),
/// serial-numbered items SN-1 (1; Main's, purchase price 20, a cost of 5) and SN-2 (2; Jens Hansen's), task type 1.</summary>
public sealed class BackOfficeTests : IAsyncLifetime
{
    private WebApplication _gateway = null!;
    private readonly HttpClient _http = new();

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", "", "--Gateway:SmtpPort", "1"]);
        await _gateway.StartAsync();
        _http.BaseAddress = new Uri(_gateway.Urls.Single());
    }

    public async Task DisposeAsync() => await _gateway.DisposeAsync();

    private async Task<JsonNode?> Post(string route, object body) =>
        (await (await _http.PostAsJsonAsync("api/" + route, body)).Content.ReadFromJsonAsync<JsonObject>())?["errorOrValue"]?["value"];

    [Fact]
    public async Task A_removed_contact_leaves_the_customer_and_a_customer_made_with_a_role_reads_it()
    {
        await Post("actors/actorRelation/removeActorRelation", new { actorRelationId = 1 });
        // createActor returns the new actor's id directly as the value, and the role is given by
        // its system name.
        var made = (int)(await Post("actors/actor/createActor", new { roleNames = new[] { "Customer" } }))!;

        Assert.Empty((await Post("actors/actor/getActor", new { id = 1001 }))!["value"]!["relations"]!.AsArray());
        Assert.Equal("Customer", (string?)(await Post("actors/actor/getActor", new { id = made }))!["value"]!["roles"]![0]!["role"]!["systemName"]);
    }

    [Fact]
    public async Task A_product_keeps_an_added_bar_code_as_its_own_one_primary_picture_and_its_variants_as_changed()
    {
        // One update adds a bar code and two images, with media 5 marked primary. The images are
        // then read back so that the second one's id is available for the change below.
        await Post("inventory/product/updateProduct", new { entityId = 2, modelUpdates = new object[] { new { modelType = "AddProductBarCodeModelUpdate", code = "TE-EGEN" },
            new { modelType = "AddProductImageModelUpdate", mediaItemId = 5, isPrimary = true }, new { modelType = "AddProductImageModelUpdate", mediaItemId = 6 } } });
        var images = (await Post("inventory/product/getProduct", new { id = 2 }))!["value"]!["productImages"]!.AsArray();
        // Making the second image (media 6) primary has to clear media 5's flag, so exactly one
        // primary image remains.
        await Post("inventory/product/updateProduct", new { entityId = 2, modelUpdates = new[] { new { modelType = "ChangeProductImageModelUpdate", productImageId = (int)images[1]!["id"]!, isPrimary = true } } });

        var product = (await Post("inventory/product/getProduct", new { id = 2 }))!["value"]!;
        Assert.Equal(2, (int?)product["barCodes"]!.AsArray().Single(it => (string?)it!["code"] == "TE-EGEN")!["kind"]); // UserDefined
        Assert.Equal([6], product["productImages"]!.AsArray().Where(it => (bool?)it!["isPrimary"] == true).Select(it => (int?)it!["mediaItemId"]));
        // Variant 51 is expected to be product 5's first variant. Its new cost price is read back
        // as costPriceRootValue.
        await Post("inventory/productVariant/updateProductVariant", new { entityId = 51, modelUpdates = new[] { new { modelType = "ChangeProductVariantModelUpdate", costPrice = 6.5, globalTradeItemNumber = "5701234000097" } } });
        var variants = (await Post("inventory/productVariant/getProductVariants", new { productId = 5 }))!.AsArray();
        Assert.Equal(("Cola", 6.5m, "5701234000097"), ((string?)variants[0]!["displayName"], (decimal?)variants[0]!["costPriceRootValue"], (string?)variants[0]!["globalTradeItemNumber"]));
        // Changing one variant leaves both variants enabled.
        Assert.Equal([true, true], variants.Select(it => (bool?)it!["isEnabledRootValue"]));
    }

    [Fact]
    public async Task The_purchase_assistant_restocks_te_from_its_supplier_and_counts_what_is_ordered()
    {
        // The first restock entry at unit 1 is product 2 with 30 recommended, matching its
        // purchase maximum there, and supplier actor 2001 listed first.
        var restock = (await Post("financial/purchaseOrder/getRestockProductInfosForPurchasePage", new { offset = 0, count = 50, stockOrganizationalUnitId = 1 }))!["entries"]![0]!;
        Assert.Equal((2, 30m, 2001), ((int)restock["productId"]!, (decimal)restock["recommendedQuantity"]!, (int)restock["suppliers"]![0]!["actorId"]!));

        // A purchase order for 30 is created and then marked ordered. The summary then counts 30
        // as ordered, and the recommendation drops to 0.
        var order = (int)(await Post("financial/purchaseOrder/createPurchaseOrder", new { organizationalUnitId = 1, purchaseOrderItems = new[] { new { quantity = 30, inventoryItemData = new { productId = 2 } } } }))!["id"]!;
        await Post("financial/purchaseOrder/orderPurchaseOrder", new { id = order });
        var summary = await Post("financial/purchaseOrder/getProductsOrderedPurchaseSummary", new { matchKeys = new[] { new { organizationalUnitId = 1, productId = 2 } }, purchaseOrderIdsToExclude = Array.Empty<int>() });
        Assert.Equal(30m, (decimal?)summary!["summary"]![0]!["details"]![0]!["orderedQuantity"]);
        Assert.Equal(0m, (decimal?)(await Post("financial/purchaseOrder/getRestockProductInfosForPurchasePage", new { offset = 0, count = 50, stockOrganizationalUnitId = 1 }))!["entries"]![0]!["recommendedQuantity"]);
    }

    [Fact]
    public async Task Time_logged_on_an_orders_task_is_the_orders_and_sums_up_the_users_day()
    {
        // Creates a work-logging task on sales order 2, and the reply carries its taskId.
        var task = (int)(await Post("financial/salesOrderTasks/createSalesOrderTaskForLoggingWork", new { salesOrderId = 2, taskTypeId = 1 }))!["taskId"]!;
        await Post("scheduling/taskWorklog/createTaskWorklog", new { taskId = task, userId = 1, worklogDate = "2026-12-15T00:00:00.000+01:00", timeSpentMinutes = 150 });

        Assert.Equal([150], (await Post("financial/salesOrderTasks/getSalesOrderWorklogs", new { salesOrderId = 2 }))!["entities"]!.AsArray().Select(it => (int?)it!["timeSpentMinutes"]));
        // The week is given with explicit +01:00 offsets and ends one millisecond before the next
        // week, so the worklog's day falls inside it. The week's only day summary totals that
        // worklog's 150 minutes.
        var days = await Post("scheduling/taskWorklog/getUsersWorklogsDailySummary", new { userIds = new[] { 1 }, period = new { from = "2026-12-14T00:00:00.000+01:00", to = "2026-12-20T23:59:59.999+01:00" } });
        Assert.Equal([150], days!.AsArray().Select(it => (int?)it!["totalLoggedMinutes"]));
    }

    [Fact]
    public async Task A_serial_numbered_item_is_used_on_its_order_and_dispatch_has_its_purchase_and_cost_and_its_owner_is_mailed()
    {
        // The same line, product 1 as instance 1 (SN-1), is used for the sales order and, field by
        // field, for the dispatch item.
        var line = new { price = 120, quantity = 1, manualDiscountAmount = 0, inventoryItemData = new { productId = 1, instanceId = 1 } };
        await Post("financial/salesOrder/createSalesOrder", new { salesOrderTypeId = 1, salesOrderItems = new[] { line } });
        var dispatch = (int)(await Post("financial/dispatch/createDispatch", new { modelUpdates = new[] { new { modelType = "CreateDispatchItemModelUpdate", line.price, line.quantity, line.manualDiscountAmount, line.inventoryItemData } } }))!["id"]!;

        // The total is price 120 × quantity 1 with no manual discount.
        Assert.Equal(120m, (decimal?)(await Post("financial/dispatch/getDispatch", new { id = dispatch }))!["value"]!["totalAmount"]);
        Assert.Equal([2, 1], (await Post("inventory/productInstance/getProductInstanceUsage", new { productInstanceId = 1 }))!["value"]!["usageKinds"]!.AsArray().Select(it => (int?)it)); // NonStockEntry, StockEntry
        // Over the year, SN-1's flow shows a purchase of 20 and a cost of 5, and its stock summary
        // adds them to 25.
        var economy = await Post("accounting/productInstanceEconomy/getProductInstanceEconomyOverview", new { productInstanceId = 1, financialDate = new { from = "2026-01-01T00:00:00.000+01:00", to = "2026-12-31T00:00:00.000+01:00" } });
        Assert.Equal([20m, 5m], economy!["flow"]!["lines"]!.AsArray().Select(it => (decimal?)it!["entriesSummary"]!["amount"])); // Purchase, AccruedCosts
        Assert.Equal(25m, (decimal?)economy["stock"]!["summary"]!["amount"]);

        // (no mail server here: the mail to Jens Hansen, the owner of SN-2, is kept as failed)
        await Post("inventory/productInstanceCommunication/sendProductInstancesMessage", new { messageKind = 1, message = "Service", emailSubject = "Service", filter = new { productInstanceIds = new[] { 2 } } });
        // The failed mail is still listed for recipient actor 1001, with that actor's address as
        // the first recipient.
        var mails = await Post("communication/email/getEmailsPage", new { offset = 0, count = 10, recipientActorId = 1001 });
        Assert.Equal(["jens@example.dk"], mails!["entries"]!.AsArray().Select(it => (string?)it!["recipients"]![0]!["emailAndName"]!["email"]));
    }

    [Fact]
    public async Task A_serial_numbered_items_dispatches_are_those_that_name_it_not_those_of_the_product_of_its_id()
    {
        // This dispatch names product 1 with no instance. Because SN-1's id is also 1, the page
        // filtered by instance 1 must not match it through the product id.
        await Post("financial/dispatch/createDispatch", new { modelUpdates = new[] { new { modelType = "CreateDispatchItemModelUpdate", price = 35, quantity = 1, inventoryItemData = new { productId = 1 } } } });
        var named = (int)(await Post("financial/dispatch/createDispatch", new { modelUpdates = new[] { new { modelType = "CreateDispatchItemModelUpdate", price = 35, quantity = 1, inventoryItemData = new { productId = 1, instanceId = 2 } } } }))!["id"]!;

        Assert.Empty((await Post("financial/dispatch/getDispatchesPage", new { offset = 0, count = 100, productInstanceIds = new[] { 1 } }))!["entries"]!.AsArray()); // SN-1: on no dispatch
        Assert.Equal([named], (await Post("financial/dispatch/getDispatchesPage", new { offset = 0, count = 100, productInstanceIds = new[] { 2 } }))!["entries"]!.AsArray().Select(it => (int?)it!["id"]));
    }

    [Fact]
    public async Task A_serial_numbered_items_invoices_and_purchase_orders_are_those_that_name_it_not_those_of_the_product_of_its_id()
    {
        // createInvoice returns the new invoice's id directly as the value.
        var named = (int)(await Post("financial/invoice/createInvoice", new { modelUpdates = new[] { new { modelType = "CreateInvoiceItemModelUpdate", price = 35, quantity = 1, inventoryItemData = new { productId = 1, instanceId = 2 } } } }))!;
        // This filter wraps the ids in an object with a value array, unlike the dispatch page's
        // plain array. Each entry's id is read from its invoice or purchaseOrder child when
        // present, and otherwise from the entry itself.
        async Task<IEnumerable<int?>> Page(string route, int item) => (await Post(route, new { offset = 0, count = 100, productInstanceIds = new { value = new[] { item } } }))!["entries"]!.AsArray().Select(it => (int?)(it!["invoice"] ?? it["purchaseOrder"] ?? it)!["id"]);

        Assert.Empty(await Page("financial/invoice/getInvoicesPage", 1)); // SN-1: invoice 1's Kaffe (product 1) names no item
        Assert.Empty(await Page("financial/purchaseOrder/getPurchaseOrdersPage", 1)); // nor PO-1's
        Assert.Equal([named], await Page("financial/invoice/getInvoicesPage", 2));
    }

    [Fact]
    public async Task A_serial_numbered_item_is_used_on_the_order_that_names_it_as_its_own()
    {
        // Sales order 2 is made to name SN-2 as its product instance, so SN-2's usage must list
        // only kind 2.
        await Post("financial/salesOrder/updateSalesOrder", new { id = 2, modelUpdates = new[] { new { modelType = "SetSalesOrderProductInstanceModelUpdate", productInstance = new { productInstanceId = 2 } } } });

        Assert.Equal([2], (await Post("inventory/productInstance/getProductInstanceUsage", new { productInstanceId = 2 }))!["value"]!["usageKinds"]!.AsArray().Select(it => (int?)it)); // NonStockEntry
    }
}
