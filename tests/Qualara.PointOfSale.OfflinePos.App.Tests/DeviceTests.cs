using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.SelfService;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Stubs.SyncServer;

namespace Qualara.PointOfSale.OfflinePos.App.Tests;

/// <summary>The device core as 018's Main builds it (options, SyncEndpoint + handler, PosDevice, device.Register with the
/// platform-neutral host services), against the sync-server stand-in on a loopback port with its sample store.</summary>
public sealed class DeviceTests : IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("pos-device-tests").FullName;
    private WebApplication _server = null!;
    private HttpClient _http = null!;
    private PosDevice _device = null!;
    private ServiceProvider _provider = null!;

    public async Task InitializeAsync()
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "sample-store.json"), Path.Combine(_folder, "store.json"));
        _server = SyncServerApp.Build(["--urls", "http://127.0.0.1:0", "--SyncServer:Data", Path.Combine(_folder, "store.json"), "--SyncServer:Outbox", ""]);
        await _server.StartAsync();
        var options = new PosDeviceOptions(Path.Combine(_folder, "snapshot_1.db"), Path.Combine(_folder, "outbox.db"), 1,
            SyncServerAddress.For(_server.Urls.Single(), "demo", "Lokal")!.ToString(), "Butik")
        {
            DeviceName = "Kasse-PC",
            Installation = InstallationPlatform.Windows,
            CompactByDefault = true,
        };
        var endpoint = new SyncEndpoint(new Uri(options.SyncServer!), "store-key");
        _http = new HttpClient(new SyncEndpointHandler(endpoint) { InnerHandler = new HttpClientHandler() }) { BaseAddress = SyncEndpoint.Placeholder };
        _device = new PosDevice(options, _http, TimeProvider.System, new UiStall(TimeProvider.System));
        endpoint.UserToken = _device.UserTokenAsync;
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddSingleton<IPdfPrinter>(new FolderPdfPrinter(Path.Combine(_folder, "pdf"), TimeProvider.System));
        _device.Register(services);
        _provider = services.BuildServiceProvider();
    }

    public async Task DisposeAsync()
    {
        await _provider.DisposeAsync();
        _device.Dispose();
        _http.Dispose();
        await _server.DisposeAsync();
        SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }

    /// <summary>Syncs, then pairs the device with the store's register as the pairing dialog does.</summary>
    private async Task PairAsync()
    {
        await _device.Sync.SyncNowAsync();
        // The stand-in writes price_values without price type ids, which the kernel takes as "no price" (0 kr.).
        using (var snapshot = new SqliteConnection($"Data Source={_device.Options.SnapshotPath}"))
        {
            snapshot.Open();
            using var command = snapshot.CreateCommand();
            command.CommandText = "UPDATE price_values SET sales_type_id = 1, ordinal_type_id = 1";
            command.ExecuteNonQuery();
        }
        var register = _provider.GetRequiredService<SnapshotCatalog>().LoadCashRegisters().Single();
        _device.Identity.SignIn(_provider.GetRequiredService<SnapshotCatalog>().LoadOperators().Single());
        _device.Identity.Pair(register, await _provider.GetRequiredService<DeviceRegistrationClient>().RegisterAsync(_device.Identity.DeviceId, register.Id));
    }

    private CatalogProduct Product(string barcode)
    {
        var catalog = _provider.GetRequiredService<SnapshotCatalog>();
        var hit = catalog.FindByBarcode(barcode)!;
        return catalog.GetProduct(hit.ProductId, hit.VariantId);
    }

    /// <summary>Rings up a bun and a coffee and pays it in cash, as the sale screen does.</summary>
    private SaleSession.CompletedSale Sell(decimal cash = 65m)
    {
        var sale = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();
        sale.Add(Product("5701234000035"));
        sale.Add(Product("5701234000011"));
        Assert.Equal(65m, sale.AmountDue);
        sale.AddPayment(PaymentKind.Cash, cash, "Kontant", "Cash");
        return sale.Complete();
    }

    [Fact]
    public async Task Sync_fetches_the_snapshot_and_sends_the_outbox()
    {
        Assert.False(_device.HasUsableSnapshot);
        await _device.PrepareAsync();
        Assert.True(_device.HasUsableSnapshot);
        Assert.Null(_device.Sync.LastError);

        _device.Outbox.AddCustomer(new CustomerInfo { LocalId = Guid.NewGuid(), Name = "Ny Kunde", Kind = CustomerKinds.Person, Phone = "11223344" });
        await _device.Sync.SyncNowAsync();

        Assert.Equal(0L, _device.Sync.Unsent);
        Assert.True(_device.Sync.IsOnline);
    }

    [Fact]
    public async Task A_paid_sale_is_numbered_signed_into_the_outbox_and_reaches_the_server()
    {
        await PairAsync();

        var done = Sell(cash: 100m);

        Assert.Equal("1", done.Number);
        Assert.True(done.OpensDrawer);
        Assert.Equal(1L, _device.Sync.Unsent);
        await _device.Sync.SyncNowAsync();
        Assert.Equal(0L, _device.Sync.Unsent);
        var kept = (await _http.GetFromJsonAsync<JsonObject>("api/stores/1/outbox"))!;
        var payload = kept["sales"]![0]!["payload"]!;
        Assert.Equal(done.Id.ToString(), (string?)kept["sales"]![0]!["id"]);
        Assert.Equal(65m, (decimal)payload["TotalWithDiscount"]!);
        Assert.Equal(35m, (decimal)payload["CashBack"]!);
    }

    [Fact]
    public async Task The_receipt_is_printed_as_escpos_to_a_network_printer()
    {
        await PairAsync();
        var done = Sell();
        using var printer = new TcpListener(IPAddress.Loopback, 0);
        printer.Start();
        var receipts = _provider.GetRequiredService<ReceiptPrinter>();
        receipts.Choose(new PrinterChoice("network", $"127.0.0.1:{((IPEndPoint)printer.LocalEndpoint).Port}", "Bon"));

        var printing = receipts.PrintAsync(done.Receipt);
        using var client = await printer.AcceptTcpClientAsync();
        using var bytes = new MemoryStream();
        await client.GetStream().CopyToAsync(bytes);

        Assert.Null(await printing);
        var data = bytes.ToArray();
        Assert.Equal([0x1B, 0x40], data[..2]);
        Assert.Contains("Kanelsnegl", Encoding.Latin1.GetString(data));
        Assert.Contains("Main", Encoding.Latin1.GetString(data));
    }

    [Fact]
    public async Task The_x_report_sums_the_days_sales_and_payments()
    {
        await PairAsync();
        Sell();
        Sell();

        var x = string.Join("\n", _provider.GetRequiredService<RegisterReports>().XReport());

        Assert.Contains("130,00", x);
        Assert.Contains("Kontant", x);
    }

    [Fact]
    public async Task The_customer_display_serves_its_page_and_streams_the_sale()
    {
        await PairAsync();
        var display = _provider.GetRequiredService<CustomerDisplay.CustomerDisplay>();
        display.UsePort(FreePort());
        display.Configure(enabled: true, idleUrl: null);
        Assert.True(display.IsRunning, display.Error);
        Console.WriteLine("PROBE " + _provider.GetRequiredService<CustomerDisplayPage>().Page().Length);
        using var browser = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{display.Port}/") };

        Assert.Contains("<html", await browser.GetStringAsync(""), StringComparison.OrdinalIgnoreCase);
        using var events = new StreamReader(await browser.GetStreamAsync("events"));
        Assert.Contains("\"idle\"", await events.ReadLineAsync());
        await events.ReadLineAsync();
        var sale = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();
        sale.Add(Product("5701234000035"));
        display.Show(sale, "Main");

        var shown = await events.ReadLineAsync();
        Assert.Contains("Kanelsnegl", shown);
        Assert.Contains("\"sale\"", shown);
    }

    [Fact]
    public async Task A_guest_finds_herself_by_phone_on_the_customer_display()
    {
        await PairAsync();
        var self = _provider.GetRequiredService<CustomerSelfService>();
        var display = _provider.GetRequiredService<CustomerDisplay.CustomerDisplay>();
        display.UsePort(FreePort());
        display.Configure(enabled: true, idleUrl: null);
        self.Configure(SelfServiceMode.Display, null);
        CustomerInfo? found = null;
        self.CustomerIdentified += it => found = it;
        self.Update(saleOpen: true, hasCustomer: false, "Main");
        Assert.NotNull(self.View);
        using var browser = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{display.Port}/") };

        var answer = await (await browser.PostAsync("self/lookup", new StringContent("""{"phone":"20304050"}"""))).Content.ReadAsStringAsync();

        Assert.Contains("Jens", answer);
        Assert.Equal("Jens Hansen", found?.Name);
    }

    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
