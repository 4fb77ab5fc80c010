using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Qualara.PointOfSale.OfflinePos.Shared.Payments;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Stubs.Devices;
using Qualara.Stubs.SyncServer;

namespace Qualara.Stubs.SyncServer.Tests;

using GiftCardType = Qualara.PointOfSale.OfflinePos.Store.GiftCardType;

/// <summary>The sync server stand-in on a loopback port with a copy of its sample store, and the Store's own clients
/// pointed at it as the shells wire them (placeholder address, SyncEndpointHandler, the tenant's address).</summary>
public sealed class SyncServerTests : IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("sync-server-tests").FullName;
    private WebApplication _server = null!;
    private HttpClient _http = null!;
    private Outbox _outbox = null!;
    private SyncClient _sync = null!;

    private string PathOf(string name) => Path.Combine(_folder, name);

    public async Task InitializeAsync()
    {
        // The copy lets a test edit store.json without touching the sample in the build output.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "sample-store.json"), PathOf("store.json"));
        _server = SyncServerApp.Build(["--urls", "http://127.0.0.1:0", "--SyncServer:Data", PathOf("store.json"), "--SyncServer:Outbox", ""]);
        await _server.StartAsync();
        // The null-forgiving operator assumes For returns an address for this URL.
        var endpoint = new SyncEndpoint(SyncServerAddress.For(_server.Urls.Single(), "demo", "Lokal")!, "store-key");
        // The handler holds the endpoint, and the inner HttpClientHandler does the actual sending.
        _http = new HttpClient(new SyncEndpointHandler(endpoint) { InnerHandler = new HttpClientHandler() }) { BaseAddress = SyncEndpoint.Placeholder };
        _outbox = new Outbox(PathOf("outbox.db"), TimeProvider.System, new UiStall(TimeProvider.System));
        _sync = new SyncClient(_http, 1, PathOf("snapshot.db"), _outbox, new ChangeApplier(), TimeProvider.System);
    }

    public async Task DisposeAsync()
    {
        _http.Dispose();
        await _server.DisposeAsync();
        SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }

    /// <summary>
    /// A new catalog on each call reads snapshot.db as it stands after the latest download or
    /// change.
    /// </summary>
    private SnapshotCatalog Catalog() => new(PathOf("snapshot.db"), new UiStall(TimeProvider.System));

    [Fact]
    public async Task Snapshot_of_the_sample_store_opens_in_the_catalog()
    {
        Assert.True(await _sync.PingAsync(CancellationToken.None));
        await _sync.DownloadSnapshotAsync(CancellationToken.None);

        Assert.True(_sync.HasUsableSnapshot());
        var catalog = Catalog();
        var bun = catalog.FindByBarcode("5701234000035")!;
        Assert.Equal((3, "Kanelsnegl", 30m, 40m), (bun.ProductId, bun.Name, bun.Price, bun.Stock));
        Assert.Equal(25m, catalog.GetProduct(3, null).Accounting.VatRate);
        Assert.Equal([3], catalog.Search("kanel").Select(it => it.ProductId));
        Assert.Equal("Jens Hansen", catalog.FindCustomerByPhone("20304050")?.Name);
        Assert.Equal(("Main", "Kasse 1"), (catalog.StoreName(1), catalog.LoadCashRegisters().Single().Name));
        var screen = catalog.LoadScreenConfiguration();
        Assert.Equal((7, 8, 4), (screen.Buttons.Count, screen.PaymentOptions.Count, screen.Tabs.Single().Products.Count));
    }

    [Fact]
    public async Task Outbox_sale_and_customer_reach_the_server_and_the_customer_is_linked()
    {
        var saleId = Guid.NewGuid();
        // The payload is raw JSON, and the server is expected to keep it as it was sent.
        _outbox.Add("sales", saleId, DateTimeOffset.Now, null, _ => """{"Total":65}""");
        var localId = Guid.NewGuid();
        _outbox.AddCustomer(new CustomerInfo { LocalId = localId, Name = "Ny Kunde", Kind = CustomerKinds.Person, Phone = "11223344" });

        // Two items are sent: the sale and the new customer.
        Assert.Equal(2, await _sync.UploadOutboxAsync(CancellationToken.None));
        await _sync.LinkCustomersAsync(CancellationToken.None);

        Assert.Equal(0L, _outbox.CountUnsent());
        var kept = (await _http.GetFromJsonAsync<JsonObject>("api/stores/1/outbox"))!;
        Assert.Equal(saleId.ToString(), (string?)kept["sales"]![0]!["id"]);
        Assert.Equal(65, (int)kept["sales"]![0]!["payload"]!["Total"]!);
        Assert.Equal(1002, _outbox.LoadLocalCustomers().Single().SaperaId);
    }

    [Fact]
    public async Task Changes_of_the_data_file_reach_the_snapshot()
    {
        // The snapshot is downloaded first so that ApplyChangesAsync has a base to apply changes
        // to.
        await _sync.DownloadSnapshotAsync(CancellationToken.None);
        var data = JsonNode.Parse(File.ReadAllText(PathOf("store.json")), documentOptions: new() { CommentHandling = JsonCommentHandling.Skip })!;
        var products = data["products"]!.AsArray();
        products[0]!["price"] = 40;
        // The first product's price becomes 40 and the second product is removed. The barcode
        // checks below expect those two products.
        products.RemoveAt(1);
        File.WriteAllText(PathOf("store.json"), data.ToJsonString());

        var summary = await _sync.ApplyChangesAsync(CancellationToken.None);

        Assert.Equal((4L, 1L, false), (summary.Products, summary.DeletedProducts, summary.Replaced));
        var catalog = Catalog();
        Assert.Equal(40m, catalog.FindByBarcode("5701234000011")?.Price);
        Assert.Null(catalog.FindByBarcode("5701234000028"));
        Assert.Equal(summary.BuiltAt, _sync.SnapshotBuiltAt());
    }

    [Fact]
    public async Task Device_registers_at_a_register_and_gets_its_number_blocks()
    {
        var devices = new DeviceRegistrationClient(_http, 1);
        var device = Guid.NewGuid();

        // Blocks are 10000 numbers wide, and the next block continues at 10001.
        Assert.Equal(new NumberBlock(1, 10000), await devices.RegisterAsync(device, 1));
        Assert.Equal(new NumberBlock(10001, 20000), await devices.NextBlockAsync(device));
        // An unknown register and an unknown device are both refused with a non-success response.
        await Assert.ThrowsAsync<HttpRequestException>(() => devices.RegisterAsync(Guid.NewGuid(), 99));
        await Assert.ThrowsAsync<HttpRequestException>(() => devices.NextBlockAsync(Guid.NewGuid()));
    }

    [Fact]
    public async Task Lager_Nords_Kasse_1_is_a_register_of_its_own_not_Mains()
    {
        // This is a store 2 client writing over the same snapshot file.
        await new SyncClient(_http, 2, PathOf("snapshot.db"), _outbox, new ChangeApplier(), TimeProvider.System).DownloadSnapshotAsync(CancellationToken.None);

        Assert.Equal((2, "Kasse 1"), Catalog().LoadCashRegisters().Select(it => (it.Id, it.Name)).Single());
        Assert.Equal(new NumberBlock(1, 10000), await new DeviceRegistrationClient(_http, 2).RegisterAsync(Guid.NewGuid(), 2));
        // Register 1 belongs to store 1, so store 2 cannot register a device there.
        await Assert.ThrowsAsync<HttpRequestException>(() => new DeviceRegistrationClient(_http, 2).RegisterAsync(Guid.NewGuid(), 1));
    }

    [Fact]
    public async Task Gift_cards_and_refund_coupons_are_withdrawn_sold_and_discarded()
    {
        var vouchers = new VoucherClient(_http, 1);
        var saleId = Guid.NewGuid();
        var withdraw = Guid.NewGuid();

        // Withdrawing 200 leaves 300, so card 1001 held 500 before.
        Assert.Equal(300m, (await vouchers.WithdrawAsync(VoucherKind.GiftCard, 1001, withdraw, 200m, saleId)).Voucher?.Remaining);
        var refused = await vouchers.WithdrawAsync(VoucherKind.GiftCard, 1001, Guid.NewGuid(), 400m, saleId);
        // Asking for 400 when 300 remains is refused, and the balance stays at 300.
        Assert.Equal((300m, true), (refused.Voucher?.Remaining, refused.Error is not null));
        // Discarding the withdrawal gives back its 200.
        await vouchers.DiscardWithdrawAsync(withdraw);
        Assert.Equal(500m, (await vouchers.FindAsync(VoucherKind.GiftCard, 1001))?.Remaining);

        var card = (await vouchers.SellGiftCardAsync(Guid.NewGuid(), new GiftCardType(1, "Gavekort", null, true, 4), 250m, saleId, null)).Voucher!;
        Assert.Equal(250m, (await vouchers.FindAsync(VoucherKind.GiftCard, card.Number))?.Remaining);
        // Selling a card under an existing number is refused.
        Assert.NotNull((await vouchers.SellGiftCardAsync(Guid.NewGuid(), new GiftCardType(1, "Gavekort", null, true, 4), 10m, saleId, 1001)).Error);
        var couponId = Guid.NewGuid();
        var coupon = await vouchers.IssueCouponAsync(couponId, 65m, saleId, "Retur");
        await vouchers.DiscardCouponAsync(couponId);
        // A discarded coupon can still be found, marked as discarded.
        Assert.True((await vouchers.FindAsync(VoucherKind.RefundCoupon, coupon.Number))?.IsDiscarded);
        Assert.Null(await vouchers.FindAsync(VoucherKind.RefundCoupon, 999999));
    }
}
