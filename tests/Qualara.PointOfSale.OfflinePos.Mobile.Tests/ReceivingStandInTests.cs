/*
 * Drives goods receiving through GoodsReceiptService against the gateway app from GatewayApp, run
 * in-process on a free loopback port and seeded from gateway-data.json. The data holds one
 * purchase order that the overview lists, from which a receipt expects 5 on its single line.
 * InStockAsync carries a receipt through count, save, replay, put in stock and a second replay.
 * The tests check receipt and order delivery states after stocking, removing from stock, moving to
 * draft or discarding.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.Stubs.Gateway;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Tests;

/// <summary>Goods receiving in mobile mode against the gateway stand-in (stubs/Gateway) and its data file.</summary>
public sealed class ReceivingStandInTests : IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("mobile").FullName;
    private WebApplication _gateway = null!;

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(AppContext.BaseDirectory, "gateway-data.json"),
            "--Gateway:RequestLog", "", "--Gateway:Clients", "", "--Logging:LogLevel:Default", "Warning"]);
        await _gateway.StartAsync();
    }

    private ServiceProvider Device()
    {
        var services = new ServiceCollection()
            .AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
        services.AddMobileDevice(new MobileOptions(_folder));
        // Logged in as user 1 on the demo tenant at the port the gateway bound.
        services.AddSingleton(Gateway.Session(new SaperaLogin(_gateway.Urls.Single(), "demo", 1, "demo", "token", null, null, null, 1), out _));
        return services.BuildServiceProvider();
    }

    /// <summary>A receipt (or one made from the shipped order), counted at <paramref name="quantity"/>, saved and put in stock, as read back.</summary>
    private static async Task<ReceiptView> InStockAsync(ServiceProvider app, decimal quantity, ReceiptView? given = null)
    {
        var receipts = app.GetRequiredService<GoodsReceiptService>();
        // Without a given receipt, one is created from the only order the refreshed overview
        // lists.
        var receipt = given ?? Assert.IsType<ReceiptView>((await receipts.CreateFromOrderAsync(Assert.Single((await receipts.OverviewAsync(refresh: true)).Orders))).Receipt);
        receipts.Receive(receipt, new MobileProduct(1, null, "Kaffe, stor", "KAF-1", 35m), quantity);
        receipts.SaveCount(receipt);
        await app.GetRequiredService<JournalRunner>().RunAsync();
        // PutInStock gets a fresh copy fetched after the replayed save rather than the locally
        // counted one.
        receipts.PutInStock((await receipts.FetchAsync(receipt.Id))!);
        // A second run replays the put-in-stock, and the receipt is read back so the asserts see
        // the gateway's state.
        await app.GetRequiredService<JournalRunner>().RunAsync();
        return (await receipts.FetchAsync(receipt.Id))!;
    }

    [Fact]
    public async Task A_receipt_against_a_purchase_order_is_created_counted_saved_and_put_in_stock_partly_delivering_the_order()
    {
        using var app = Device();

        var stocked = await InStockAsync(app, 3m);

        Assert.Equal((PurchaseDeliveryState.InStock, 3m), (stocked.State, stocked.Lines.Single().Quantity));
        // 3 received of the 5 the order expects leaves the order partly delivered.
        Assert.Equal(PurchaseOrderDeliveryState.PartlyDelivered, Assert.Single((await app.GetRequiredService<GoodsReceiptService>().OverviewAsync(refresh: true)).Orders).DeliveryState);
    }

    [Fact]
    public async Task A_receipt_without_a_purchase_order_counted_and_saved_is_put_in_stock()
    {
        using var app = Device();
        // A blank receipt names only a supplier id and name, with no order behind it.
        var receipt = Assert.IsType<ReceiptView>((await app.GetRequiredService<GoodsReceiptService>().CreateBlankAsync(2001, "Grossisten A/S")).Receipt);

        var stocked = await InStockAsync(app, 2m, receipt);

        Assert.Equal((PurchaseDeliveryState.InStock, 2m), (stocked.State, stocked.Lines.Single().Quantity));
    }

    [Fact]
    public async Task A_receipt_taken_out_of_stock_is_a_draft_again_and_takes_back_its_delivery_until_counted_and_put_in_stock_again()
    {
        using var app = Device();
        var receipts = app.GetRequiredService<GoodsReceiptService>();
        var stocked = await InStockAsync(app, 3m);

        // Taking the receipt out of stock returns it as a draft that keeps its 3 and sets the
        // order back to no delivery.
        var removed = (await receipts.RemoveFromStockAsync(stocked.Id))!;
        var undelivered = Assert.Single((await receipts.OverviewAsync(refresh: true)).Orders).DeliveryState;
        // Counting 4 into the draft ends the line at 4, not at 3 plus 4.
        var restocked = await InStockAsync(app, 4m, removed);

        Assert.Equal((PurchaseDeliveryState.Draft, 3m, PurchaseOrderDeliveryState.None), (removed.State, removed.Lines.Single().Quantity, undelivered));
        Assert.Equal((PurchaseDeliveryState.InStock, 4m, PurchaseOrderDeliveryState.PartlyDelivered), (restocked.State, restocked.Lines.Single().Quantity, Assert.Single((await receipts.OverviewAsync(refresh: true)).Orders).DeliveryState));
    }

    [Fact]
    public async Task A_receipt_from_a_purchase_order_expects_its_lines_from_its_supplier_and_once_saved_goes_back_to_draft()
    {
        using var app = Device();
        var receipts = app.GetRequiredService<GoodsReceiptService>();
        var receipt = Assert.IsType<ReceiptView>((await receipts.CreateFromOrderAsync((await receipts.OverviewAsync(refresh: true)).Orders.Single())).Receipt);
        receipts.Receive(receipt, new MobileProduct(1, null, "Kaffe, stor", "KAF-1", 35m), 5m);
        receipts.SaveCount(receipt);
        await app.GetRequiredService<JournalRunner>().RunAsync();

        var draft = await receipts.MoveToDraftAsync(receipt.Id);

        // The local receipt's line quantity is still null after Receive and SaveCount; the counted
        // 5 shows only in the copy MoveToDraftAsync returns.
        Assert.Equal(("Grossisten A/S", "PO-1", 5m, null), (receipt.Supplier, receipt.PurchaseOrders, receipt.Lines.Single().Expected, receipt.Lines.Single().Quantity));
        Assert.Equal((PurchaseDeliveryState.Draft, 5m), (draft!.State, draft.Lines.Single().Quantity));
    }

    [Fact]
    public async Task A_discarded_receipt_is_discarded()
    {
        using var app = Device();
        var receipts = app.GetRequiredService<GoodsReceiptService>();
        var receipt = Assert.IsType<ReceiptView>((await receipts.CreateFromOrderAsync((await receipts.OverviewAsync(refresh: true)).Orders.Single())).Receipt);

        await receipts.DiscardAsync(receipt.Id);

        // The discard is read back with a fresh fetch, not taken from the local receipt.
        Assert.Equal(PurchaseDeliveryState.Discarded, (await receipts.FetchAsync(receipt.Id))!.State);
    }

    public async Task DisposeAsync()
    {
        await _gateway.DisposeAsync();
        // Pooled SQLite connections would keep the database files open and block deleting the
        // folder.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, true);
    }
}
