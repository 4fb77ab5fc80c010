using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Stubs.Gateway;

namespace Qualara.Stubs.SyncServer.Tests;

/// <summary>The sync server stand-in with the Qualara server stand-in (stubs/Gateway) as its data file's platform, and the
/// register's DocumentClient pointed at it.</summary>
public sealed class SalesOrderTests : IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("sync-orders").FullName;
    private WebApplication _gateway = null!, _server = null!;
    /// <summary>
    /// One client serves both servers. Relative paths go to the sync server through BaseAddress,
    /// while the absolute gateway URLs override it.
    /// </summary>
    private readonly HttpClient _http = new();

    public async Task InitializeAsync()
    {
        // The gateway's data comes from gateway-data.json in the build output. Warning as the
        // default log level drops lower-level log lines from test output.
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(AppContext.BaseDirectory, "gateway-data.json"),
            "--Gateway:RequestLog", "", "--Gateway:Clients", "", "--Logging:LogLevel:Default", "Warning"]);
        await _gateway.StartAsync();
        // Comments in the sample file are skipped, because JsonNode.Parse rejects them by default.
        var store = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-store.json")), documentOptions: new() { CommentHandling = JsonCommentHandling.Skip })!;
        store["platform"]!["gatewayUrl"] = _gateway.Urls.Single() + "/";
        File.WriteAllText(Path.Combine(_folder, "store.json"), store.ToJsonString());
        _server = SyncServerApp.Build(["--urls", "http://127.0.0.1:0", "--SyncServer:Data", Path.Combine(_folder, "store.json"), "--SyncServer:Outbox", ""]);
        await _server.StartAsync();
        // The trailing slash makes relative paths such as "api/stores/1/outbox" append to the host
        // rather than replace its last segment.
        _http.BaseAddress = new Uri(_server.Urls.Single() + "/");
    }

    public async Task DisposeAsync()
    {
        _http.Dispose();
        await _server.DisposeAsync();
        await _gateway.DisposeAsync();
        // Pooled SQLite handles are released before the folder with the snapshot and outbox files
        // is deleted.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }

    /// <summary>
    /// Posts to the gateway's salesOrder operation and returns errorOrValue.value as an object. A
    /// missing node makes the indexing throw, and a non-object value makes the cast throw.
    /// </summary>
    private async Task<JsonObject> Gateway(string operation, JsonObject sent) =>
        (JsonObject)(await (await _http.PostAsJsonAsync(_gateway.Urls.Single() + "/api/financial/salesOrder/" + operation, sent)).Content.ReadFromJsonAsync<JsonObject>())!["errorOrValue"]!["value"]!;

    /// <summary>Passes <paramref name="sale"/> on as a register's outbox does.</summary>
    private async Task Upload(JsonObject sale) =>
        (await _http.PostAsJsonAsync("api/stores/1/outbox", new { Sales = new[] { new { Id = Guid.NewGuid().ToString(), Payload = sale.ToJsonString() } } })).EnsureSuccessStatusCode();

    /// <summary>The items that are not sold (getProductInstancePage's NotSold).</summary>
    private async Task<JsonArray> Unsold() =>
        (await (await _http.PostAsJsonAsync(_gateway.Urls.Single() + "/api/inventory/productInstance/getProductInstancePage", new { isSoldStates = new[] { 2 } })).Content.ReadFromJsonAsync<JsonObject>())!["errorOrValue"]!["value"]!["entries"]!.AsArray();

    [Fact]
    public async Task A_ready_order_is_taken_into_one_sale_and_its_sale_pays_and_delivers_it()
    {
        // A single line of quantity 2 at price 35, so the order total expected below is 2 × 35 =
        // 70.
        var made = await Gateway("createSalesOrder", new JsonObject { ["customer"] = new JsonObject { ["actorId"] = 1001, ["fullName"] = "Jens Hansen" },
            ["salesOrderItems"] = new JsonArray(new JsonObject { ["quantity"] = 2, ["price"] = 35, ["inventoryItemData"] = new JsonObject { ["productId"] = 1, ["displayName"] = "Kaffe, stor" } }) });
        var id = (int)made["salesOrder"]!["id"]!;
        var documents = new DocumentClient(_http, 1);
        // Before setSalesOrderReady the order is not offered to the register, even though it
        // already exists on the gateway.
        Assert.DoesNotContain(await documents.ListSalesOrdersAsync(null, null, includeDrafts: false), it => it.Id == id);
        await Gateway("setSalesOrderReady", new JsonObject { ["salesOrderId"] = id });

        // Filtering by customer 1001 must yield exactly this order.
        var listed = Assert.Single(await documents.ListSalesOrdersAsync(1001, null, includeDrafts: false));
        var details = (await documents.GetSalesOrderAsync(id))!;
        Assert.Equal((id, "Jens Hansen", 70m), (listed.Id, listed.CustomerName, listed.TotalAmount));
        Assert.Equal([(1, "Kaffe, stor", 2m, 70m)], details.Lines.Select(it => (it.ProductId, it.DisplayName, it.Quantity, it.Amount)));
        var saleId = Guid.NewGuid();
        // The first lock binds the order to saleId. A second lock for another sale id is refused
        // while that lock holds.
        Assert.True(await documents.LockSalesOrderAsync(id, saleId));
        Assert.False(await documents.LockSalesOrderAsync(id, Guid.NewGuid()));

        // The upload uses the same saleId as the lock and names the order in invoiceOrderIds, and
        // the outbox item's Id is that saleId as a string.
        var sale = new JsonObject { ["saleId"] = saleId, ["number"] = "1", ["total"] = 70, ["invoiceOrderIds"] = new JsonArray(id) };
        (await _http.PostAsJsonAsync("api/stores/1/outbox", new { Sales = new[] { new { Id = saleId.ToString(), Payload = sale.ToJsonString() } } })).EnsureSuccessStatusCode();
        // The states are read back from the gateway, so they show what the sync server passed on
        // after the upload.
        var paid = (await Gateway("getSalesOrder", new JsonObject { ["id"] = id }))["value"]!;
        Assert.Equal((3, 3, 3), ((int)paid["state"]!, (int)paid["invoiceState"]!, (int)paid["dispatchState"]!));
        // Even with drafts included, the paid order is no longer offered.
        Assert.DoesNotContain(await documents.ListSalesOrdersAsync(null, null, includeDrafts: true), it => it.Id == id);
    }

    [Fact]
    public async Task A_return_naming_its_sale_by_number_alone_returns_the_line_of_its_product_there()
    {
        async Task<JsonNode> Sale(string operation, JsonObject sent) =>
            (await (await _http.PostAsJsonAsync(_gateway.Urls.Single() + "/api/pos/sale/" + operation, sent)).Content.ReadFromJsonAsync<JsonObject>())!["errorOrValue"]!["value"]!;
        // Sale "41" sells two of product 3 for 60 in total.
        await Upload(new JsonObject { ["number"] = "41", ["total"] = 60, ["lines"] = new JsonArray(new JsonObject { ["productId"] = 3, ["quantity"] = 2, ["amount"] = 60 }) });
        // The return names its sale only by number "41", with a null sale item id, so the server
        // has to find the line of product 3 in that sale itself.
        await Upload(new JsonObject { ["number"] = "42", ["total"] = -30, ["lines"] = new JsonArray(new JsonObject
            { ["productId"] = 3, ["quantity"] = -1, ["amount"] = -30, ["isReturn"] = true, ["returnOf"] = new JsonObject { ["SaleNumber"] = "41", ["SaperaSaleItemId"] = null } }) });

        var sold = (await Sale("getSaleByIdentifier", new JsonObject { ["identifier"] = "41" }))["value"]!;
        var returned = await Sale("getSaleReturnItemsPage", new JsonObject { ["originalSaleIds"] = new JsonArray((int)sold["id"]!) });
        // The return's items must point at exactly the first item of sale "41".
        Assert.Equal([(int)sold["items"]![0]!["id"]!], returned["entries"]!.AsArray().Select(it => (int)it!["originalSaleItem"]!["id"]!));
    }

    [Fact]
    public async Task A_sale_passed_on_is_in_the_sales_of_its_lines_item_and_not_of_another_and_sells_it()
    {
        // One unit of product 1, tied to instance 1.
        var sale = new JsonObject { ["number"] = "43", ["total"] = 35, ["transactionDate"] = "2026-12-15T10:00:00+01:00", ["lines"] = new JsonArray(new JsonObject { ["productId"] = 1, ["quantity"] = 1, ["amount"] = 35, ["saperaInstanceId"] = 1 }) };
        await Upload(sale);
        async Task<IEnumerable<string?>> Sales(int item) => (await (await _http.PostAsJsonAsync(_gateway.Urls.Single() + "/api/pos/sale/getSalesPage", new { productInstanceIds = new[] { item } }))
            .Content.ReadFromJsonAsync<JsonObject>())!["errorOrValue"]!["value"]!["entries"]!.AsArray().Select(it => (string?)it!["identifier"]);

        // Listing sales by instance returns only sale "43" for instance 1 and nothing for instance
        // 2, so a sale is filed under its line's instance only.
        Assert.Equal(["43"], await Sales(1)); // SN-1
        Assert.Empty(await Sales(2));
        // The sold instance has left the gateway's unsold list.
        Assert.DoesNotContain(await Unsold(), it => (int)it!["id"]! == 1);
    }

    [Fact]
    public async Task An_item_bought_back_at_the_register_is_its_stores_again_and_not_sold()
    {
        // A buy-back line carries a negative quantity and amount, isReturn and isInstancePurchase,
        // and names instance 2 directly.
        var buyBack = new JsonObject { ["number"] = "44", ["total"] = -20, ["transactionDate"] = "2026-12-15T11:00:00+01:00", ["lines"] = new JsonArray(new JsonObject
            { ["productId"] = 1, ["quantity"] = -1, ["amount"] = -20, ["isReturn"] = true, ["isInstancePurchase"] = true, ["saperaInstanceId"] = 2 }) };
        await Upload(buyBack);

        // The bought-back instance must be unsold again, listed exactly once.
        var item = Assert.Single(await Unsold(), it => (int)it!["id"]! == 2); // SN-2, sold to Jens Hansen
        Assert.Equal(1, (int)item!["currentOwner"]!["ownerActorId"]!); // Main
    }

    [Fact]
    public async Task An_item_returned_with_the_sale_line_that_sold_it_is_its_stores_again_and_not_sold()
    {
        // Sale "45" sells instance 1. Return "46" names that sale by number only, not the
        // instance, so the instance has to be found through the original line.
        await Upload(new JsonObject { ["number"] = "45", ["total"] = 35, ["transactionDate"] = "2026-12-15T10:00:00+01:00", ["lines"] = new JsonArray(new JsonObject { ["productId"] = 1, ["quantity"] = 1, ["amount"] = 35, ["saperaInstanceId"] = 1 }) });
        await Upload(new JsonObject { ["number"] = "46", ["total"] = -35, ["transactionDate"] = "2026-12-15T11:00:00+01:00", ["lines"] = new JsonArray(new JsonObject
            { ["productId"] = 1, ["quantity"] = -1, ["amount"] = -35, ["isReturn"] = true, ["returnOf"] = new JsonObject { ["SaleNumber"] = "45", ["SaperaSaleItemId"] = null } }) });

        var item = Assert.Single(await Unsold(), it => (int)it!["id"]! == 1); // SN-1
        Assert.Equal(1, (int)item!["currentOwner"]!["ownerActorId"]!); // Main
    }

    [Fact]
    public async Task An_invoiced_order_is_not_offered_to_a_sale()
    {
        // Both orders are created empty, and only the first is then invoiced.
        var invoiced = (int)(await Gateway("createSalesOrder", new JsonObject()))["salesOrder"]!["id"]!;
        var open = (int)(await Gateway("createSalesOrder", new JsonObject()))["salesOrder"]!["id"]!;
        await Gateway("createInvoiceBasedOnSalesOrder", new JsonObject { ["salesOrderId"] = invoiced });

        // Assert.Equal compares the sequence in order: the data's orders 2 and 3 come before the
        // new open order, and the invoiced id must be absent.
        Assert.Equal([2, 3, open], (await new DocumentClient(_http, 1).ListSalesOrdersAsync(null, null, includeDrafts: true)).Select(it => it.Id)); // the data's orders in progress too
    }

    [Fact]
    public async Task A_product_moved_to_another_category_on_the_server_is_there_in_the_snapshot()
    {
        // This moves product 1 to category 2 on the gateway. The response is not checked; only the
        // snapshot is.
        await _http.PostAsJsonAsync(_gateway.Urls.Single() + "/api/inventory/product/updateProduct", new { entityId = 1, modelUpdates = new[] { new { modelType = "ChangeProductModelUpdate", productCategoryId = new { value = 2 } } } });
        var path = Path.Combine(_folder, "snapshot.db");
        // The snapshot is downloaded after the change, so it is built from the sync server's view
        // of the gateway at that point.
        await new SyncClient(_http, 1, path, new Outbox(Path.Combine(_folder, "outbox.db"), TimeProvider.System, new UiStall(TimeProvider.System)), new ChangeApplier(), TimeProvider.System)
            .DownloadSnapshotAsync(CancellationToken.None);

        Assert.Equal(2, new SnapshotCatalog(path, new UiStall(TimeProvider.System)).GetProduct(1, null).DiscountFacts.ProductCategoryId); // Bagværk
    }

    [Fact]
    public async Task A_product_that_takes_an_item_and_the_stores_unsold_item_are_in_the_snapshot()
    {
        var path = Path.Combine(_folder, "snapshot.db");
        await new SyncClient(_http, 1, path, new Outbox(Path.Combine(_folder, "outbox.db"), TimeProvider.System, new UiStall(TimeProvider.System)), new ChangeApplier(), TimeProvider.System)
            .DownloadSnapshotAsync(CancellationToken.None);

        var catalog = new SnapshotCatalog(path, new UiStall(TimeProvider.System));
        Assert.True(catalog.GetProduct(8, null).RequiresInstance); // ESP-1
        // A default tuple when the instance is not found makes the assertion fail with a message
        // instead of throwing.
        Assert.Equal((1, "M-1"), catalog.FindInstance("SN-1") is { } item ? (item.ProductId, item.Identifier) : default);
    }

    [Fact]
    public async Task An_invoice_is_offered_to_the_register_by_its_number_and_paid_there_it_has_nothing_left()
    {
        async Task<JsonNode> Invoice(string operation, JsonObject sent) =>
            (await (await _http.PostAsJsonAsync(_gateway.Urls.Single() + "/api/financial/invoice/" + operation, sent)).Content.ReadFromJsonAsync<JsonObject>())!["errorOrValue"]!["value"]!;
        // A booked invoice of one item at 155 for customer 1001.
        var id = (int)await Invoice("createInvoice", new JsonObject { ["customer"] = new JsonObject { ["actorId"] = 1001 }, ["invoiceItems"] = new JsonArray(new JsonObject { ["quantity"] = 1, ["price"] = 155 }) });
        await Invoice("bookInvoice", new JsonObject { ["invoiceId"] = id });

        // The list is fetched before the sale is uploaded, so this is what the register is offered
        // while the invoice is still open.
        var offered = (await _http.GetFromJsonAsync<JsonArray>("api/stores/1/invoices?customerId=1001"))!.Single(it => (int)it!["id"]! == id)!;
        var sale = new JsonObject { ["number"] = "7", ["total"] = 155, ["invoices"] = new JsonArray(new JsonObject { ["invoiceId"] = id, ["amountToPay"] = 155 }) };
        await Upload(sale);

        Assert.Equal(id, (long)offered["number"]!);
        // The sale pays the full 155 against the invoice, so 155 − 155 leaves 0 remaining.
        Assert.Equal(0m, (decimal)(await Invoice("getInvoice", new JsonObject { ["id"] = id }))["value"]!["remainingAmount"]!);
    }

    [Fact]
    public async Task A_screen_setting_kept_for_the_store_reaches_its_snapshot_and_another_stores_not()
    {
        // The settings are set at unit 1 for one name and at unit 2 for another, so the snapshot
        // of store 1 must carry only the first.
        foreach (var (unit, name) in new[] { (1, "ShowStartSaleDialog"), (2, "ShowCashRegisterContextButtons") })
            await _http.PostAsJsonAsync(_gateway.Urls.Single() + "/api/appBuilder/settings/setSettingValue", new { categorySystemName = "PosCashRegister", settingSystemName = name,
                levelId = new { id = unit, typeSystemName = "OrganizationalUnit" }, modelUpdates = new[] { new { modelType = "SetBoolSettingValueModelUpdate", value = true } } });
        var path = Path.Combine(_folder, "snapshot.db");
        await new SyncClient(_http, 1, path, new Outbox(Path.Combine(_folder, "outbox.db"), TimeProvider.System, new UiStall(TimeProvider.System)), new ChangeApplier(), TimeProvider.System)
            .DownloadSnapshotAsync(CancellationToken.None);

        var settings = new SnapshotCatalog(path, new UiStall(TimeProvider.System)).LoadSettings("PosCashRegister");
        // Keys must hold exactly the unit-1 setting, with no trace of unit 2's.
        Assert.Equal(["ShowStartSaleDialog"], settings.Keys);
        Assert.True(settings["ShowStartSaleDialog"].BoolValue);
    }

    [Fact]
    public async Task A_firm_made_at_the_register_has_the_roles_and_cvr_of_a_firm_on_the_server()
    {
        var outbox = new Outbox(Path.Combine(_folder, "outbox.db"), TimeProvider.System, new UiStall(TimeProvider.System));
        outbox.AddCustomer(new CustomerInfo { LocalId = Guid.NewGuid(), Name = "Berg Cykler ApS", Kind = CustomerKinds.Organization, Cvr = "12345678" });
        var sync = new SyncClient(_http, 1, Path.Combine(_folder, "snapshot.db"), outbox, new ChangeApplier(), TimeProvider.System);
        // Upload sends the new customer first. Linking then writes the server's id back into the
        // local customer, which the lookup below reads.
        await sync.UploadOutboxAsync(CancellationToken.None);
        await sync.LinkCustomersAsync(CancellationToken.None);

        var actor = (await (await _http.PostAsJsonAsync(_gateway.Urls.Single() + "/api/actors/actor/getActor", new { id = outbox.LoadLocalCustomers().Single().SaperaId }))
            .Content.ReadFromJsonAsync<JsonObject>())!["errorOrValue"]!["value"]!["value"]!;
        // The firm must carry both roles, in this order.
        Assert.Equal(["Customer", "CustomerOrganization"], actor["roles"]!.AsArray().Select(it => (string?)it!["role"]!["systemName"]));
        Assert.Equal("12345678", (string?)actor["organizationFieldset"]!["organizationalIdentifier"]);
    }
}
