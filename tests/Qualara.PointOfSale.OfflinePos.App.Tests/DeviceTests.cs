/*
 * Runs the offline point-of-sale device end to end against a sync-server stub on a loopback port,
 * which serves a copy of the sample store. A gateway stub replies per path to the API calls of the
 * device's online jobs and records each request. InitializeAsync builds the endpoint, HTTP client,
 * device and service provider in the order each needs the others. Most tests then pair the device
 * by syncing and signing in before they sell, print or show a sale. Results are read from the
 * device, from the server's outbox and from the gateway's recorded requests, and DisposeAsync
 * tears everything down.
 */
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.SelfService;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.Stubs.SyncServer;

namespace Qualara.PointOfSale.OfflinePos.App.Tests;

/// <summary>The device core as the Windows shell's Main builds it (options, SyncEndpoint + handler, PosDevice, device.Register with the
/// platform-neutral host services), against the sync-server stand-in on a loopback port with its sample store.</summary>
public sealed class DeviceTests : IAsyncLifetime
{
    /// <summary>
    /// Each test gets its own temporary folder for the store data, the databases and the PDF
    /// output, and DisposeAsync deletes it.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("pos-device-tests").FullName;
    /// <summary>
    /// Answer sets a fixed or computed reply for a path, and Requests lists what was sent, with its
    /// path, body and authorization.
    /// </summary>
    private readonly Gateway _gateway = new();
    private WebApplication _server = null!;
    private HttpClient _http = null!;
    private PosDevice _device = null!;
    private ServiceProvider _provider = null!;

    public async Task InitializeAsync()
    {
        // The sample store is copied so that a test can rewrite the server's data without touching
        // the shipped file.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "sample-store.json"), Path.Combine(_folder, "store.json"));
        // Port 0 lets the OS pick a free port, which is read back through Urls; the test of
        // receipt-number blocks expects blocks of 1000.
        _server = SyncServerApp.Build(["--urls", "http://127.0.0.1:0", "--SyncServer:Data", Path.Combine(_folder, "store.json"), "--SyncServer:Outbox", "", "--SyncServer:BlockSize", "1000"]);
        await _server.StartAsync();
        var options = new PosDeviceOptions(Path.Combine(_folder, "snapshot_1.db"), Path.Combine(_folder, "outbox.db"), 1,
            SyncServerAddress.For(_server.Urls.Single(), "demo", "Lokal")!.ToString(), "Butik")
        {
            DeviceName = "Kasse-PC",
            Installation = InstallationPlatform.Windows,
            CompactByDefault = true,
        };
        // A user logged in before (the Windows shell keeps the login in online.db beside the outbox), for the jobs that go to Qualara.
        new CacheSessionStorage(new LocalCache(Path.Combine(_folder, "online.db"), TimeProvider.System, new UiStall(TimeProvider.System)))
            .Set(SaperaSession.LoginKey, System.Text.Json.JsonSerializer.Serialize(new SaperaLogin(_gateway.Url, "demo", 1, "demo", "T1", null, null, null, 1)));
        // The endpoint has to exist before the device, but its user token comes from the device,
        // so UserToken is assigned once the device is built. Every request of the HTTP client goes
        // through SyncEndpointHandler against a placeholder base address.
        var endpoint = new SyncEndpoint(new Uri(options.SyncServer!), "store-key");
        _http = new HttpClient(new SyncEndpointHandler(endpoint) { InnerHandler = new HttpClientHandler() }) { BaseAddress = SyncEndpoint.Placeholder };
        _device = new PosDevice(options, _http, TimeProvider.System, new UiStall(TimeProvider.System));
        endpoint.UserToken = _device.UserTokenAsync;
        // Besides logging, a PDF printer that writes into the test folder is the host service
        // added here before the device registers its own services.
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddSingleton<IPdfPrinter>(new FolderPdfPrinter(Path.Combine(_folder, "pdf"), TimeProvider.System));
        _device.Register(services);
        _provider = services.BuildServiceProvider();
        // Texts.Current is thread-static, so pool threads keep an earlier test's Texts; read (and so cached) at once, its
        // languages never go back to that test's deleted online.db.
        var texts = _provider.GetRequiredService<Texts>();
        _ = (texts.Language, texts.CustomerLanguage);
    }

    public async Task DisposeAsync()
    {
        await _provider.DisposeAsync();
        _device.Dispose();
        _http.Dispose();
        await _server.DisposeAsync();
        _gateway.Dispose();
        // The SQLite pools are cleared before the delete so that no pooled connection still holds
        // a database file in the folder.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }

    private Task SyncAsync() => _device.Sync.SyncNowAsync();

    /// <summary>Syncs, then pairs the device with the store's register as the pairing dialog does.</summary>
    private async Task PairAsync()
    {
        await SyncAsync();
        // Syncing first fills the snapshot, and the sample store must hold exactly one register
        // and one operator or Single throws. The operator signs in before the register is paired
        // with what the server returns for this device id.
        var register = _provider.GetRequiredService<SnapshotCatalog>().LoadCashRegisters().Single();
        _device.Identity.SignIn(_provider.GetRequiredService<SnapshotCatalog>().LoadOperators().Single());
        _device.Identity.Pair(register, await _provider.GetRequiredService<DeviceRegistrationClient>().RegisterAsync(_device.Identity.DeviceId, register.Id));
    }

    private CatalogProduct Product(string barcode)
    {
        var catalog = _provider.GetRequiredService<SnapshotCatalog>();
        // The barcode has to exist in the snapshot; its hit supplies the product and variant ids
        // that load the full catalog product.
        var hit = catalog.FindByBarcode(barcode)!;
        return catalog.GetProduct(hit.ProductId, hit.VariantId);
    }

    /// <summary>Rings up a bun and a coffee and pays it in cash, as the sale screen does.</summary>
    private SaleSession.CompletedSale Sell(decimal cash = 65m)
    {
        // Each sale resolves its SaleSession from a new scope. The bun and the coffee together
        // come to 65, so the default cash pays exactly.
        var sale = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();
        sale.Add(Product("5701234000035"));
        sale.Add(Product("5701234000011"));
        Assert.Equal(65m, sale.AmountDue);
        sale.AddPayment(PaymentKind.Cash, cash, "Kontant", "cash");
        return sale.Complete();
    }

    [Fact]
    public async Task Sync_fetches_the_snapshot_and_sends_the_outbox()
    {
        // No usable snapshot exists until PrepareAsync has synced.
        Assert.False(_device.HasUsableSnapshot);
        await _device.PrepareAsync();
        Assert.True(_device.HasUsableSnapshot);
        Assert.Null(_device.Sync.LastError);

        // The customer created on the device waits in the outbox until the next sync sends it.
        _device.Outbox.AddCustomer(new CustomerInfo { LocalId = Guid.NewGuid(), Name = "Ny Kunde", Kind = CustomerKinds.Person, Phone = "11223344" });
        await _device.Sync.SyncNowAsync();

        Assert.Equal(0L, _device.Sync.Unsent);
        Assert.True(_device.Sync.IsOnline);
    }

    [Fact]
    public async Task A_paid_sale_is_numbered_signed_into_the_outbox_and_reaches_the_server()
    {
        await PairAsync();

        // Paying 100 for a sale of 65 takes the first number of the block, opens the drawer and
        // leaves one signed entry waiting in the outbox.
        var done = Sell(cash: 100m);

        Assert.Equal("1", done.Number);
        Assert.True(done.OpensDrawer);
        Assert.Equal(1L, _device.Sync.Unsent);
        var chain = _device.Outbox.VerifySignedChain(_device.SigningKey.Signer);
        Assert.Equal(new ChainVerification(1, null), chain);
        await _device.Sync.SyncNowAsync();
        Assert.Equal(0L, _device.Sync.Unsent);
        // The request goes through the sync endpoint handler and reads the server's outbox for
        // store 1; the 35 of change is stored as CashBack -35.
        var kept = (await _http.GetFromJsonAsync<JsonObject>("api/stores/1/outbox"))!;
        var payload = kept["sales"]![0]!["payload"]!;
        Assert.Equal(done.Id.ToString(), (string?)kept["sales"]![0]!["id"]);
        Assert.Equal(65m, (decimal)payload["TotalWithDiscount"]!);
        Assert.Equal(-35m, (decimal)payload["CashBack"]!);
    }

    [Fact]
    public async Task An_item_bought_back_here_can_be_sold_here_again_and_one_sold_beside_it_cannot()
    {
        await PairAsync();
        var espresso = _provider.GetRequiredService<SnapshotCatalog>().GetProduct(8, null); // ESP-1
        // Two instances of the espresso, 901 and 902, are sold together; then only 901 is bought
        // back for 2000, which is paid out as a negative cash payment.
        ProductInstanceOption a = new(901, 8, null, "BB-A", null, null, "BB-A", false, null), b = a with { Id = 902, SerialNumber = "BB-B" };
        var sold = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();
        Assert.True(sold.AddInstance(espresso, a) && sold.AddInstance(espresso, b));
        sold.AddPayment(PaymentKind.Cash, sold.AmountDue, "Kontant", "cash");
        sold.Complete();
        var back = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();
        Assert.True(back.AddInstancePurchase(espresso, new LineInstance(a.Id, a.SerialNumber, a.Identifier, a.DisplayName), 2000m));
        back.AddPayment(PaymentKind.Cash, -2000m, "Kontant", "cash");
        back.Complete();

        var again = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();

        // The bought-back 901 can be sold again, while 902, still sold, cannot.
        Assert.Equal((true, false), (again.AddInstance(espresso, a), again.AddInstance(espresso, b)));
    }

    [Fact]
    public async Task A_sales_orders_line_of_minus_two_buns_for_50_is_paid_back_50()
    {
        await PairAsync();
        var sale = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();

        // What is paid back is the line amount of -50, not the quantity times the unit price,
        // which would be −2 × 30 = −60.
        sale.AddSalesOrder([(Product("5701234000035"), -2m, 30m, -50m, new SalesOrderSource(1, 1001, 1))], null);

        Assert.Equal(-50m, sale.AmountDue);
    }

    [Fact]
    public async Task A_device_low_on_receipt_numbers_gets_the_next_block_at_the_next_sync()
    {
        await PairAsync();
        await SyncAsync();
        // The first block runs from 1 to 1000, the block size given to the server.
        Assert.Equal(new NumberBlock(1, 1000), _device.Identity.Block);

        Sell();
        await SyncAsync();

        // After one sale and a sync the device holds the block from 1001 to 2000, and its next
        // sale is numbered 1001.
        Assert.Equal(new NumberBlock(1001, 2000), _device.Identity.Block);
        Assert.Equal("1001", Sell().Number);
    }

    [Fact]
    public async Task A_store_gone_from_the_server_is_told_and_the_sales_wait_on_the_device()
    {
        await PairAsync();
        var data = Path.Combine(_folder, "store.json");
        // The store's id in the server's data becomes 2, so the device's store 1 no longer exists
        // there.
        File.WriteAllText(data, File.ReadAllText(data).Replace("\"id\": 1, \"name\": \"Main\"", "\"id\": 2, \"name\": \"Main\""));
        Sell();

        await _device.Sync.SyncNowAsync();

        // The sync reports the missing store and goes offline, but it keeps the snapshot and
        // leaves the sale unsent.
        Assert.Contains("Butik 1 findes ikke", _device.Sync.StoreNotOnServer);
        Assert.False(_device.Sync.IsOnline);
        Assert.True(_device.HasUsableSnapshot);
        Assert.Equal(1L, _device.Sync.Unsent);
    }

    [Fact]
    public async Task A_printer_that_does_not_answer_gives_a_message_and_no_error()
    {
        await PairAsync();
        var receipts = _provider.GetRequiredService<ReceiptPrinter>();
        // Before a printer is chosen, the call returns a message rather than null; a print that
        // succeeds returns null.
        Assert.NotNull(await receipts.PrintAsync(Sell().Receipt));

        // The port comes from FreePort and nothing listens on it, so printing returns a message
        // naming the printer instead of throwing.
        receipts.Choose(new PrinterChoice("network", $"127.0.0.1:{FreePort()}", "Bon"));

        Assert.Contains("Bon svarer ikke", await receipts.PrintAsync(["Test"]));
    }

    [Fact]
    public async Task The_receipt_is_printed_as_escpos_to_a_network_printer()
    {
        await PairAsync();
        var done = Sell();
        // A listener on a free loopback port stands in for the network printer.
        using var printer = new TcpListener(IPAddress.Loopback, 0);
        printer.Start();
        var receipts = _provider.GetRequiredService<ReceiptPrinter>();
        receipts.Choose(new PrinterChoice("network", $"127.0.0.1:{((IPEndPoint)printer.LocalEndpoint).Port}", "Bon"));

        // Printing starts before the connection is accepted. The stream is read to its end, and
        // then the print task has to return null.
        var printing = receipts.PrintAsync(done.Receipt);
        using var client = await printer.AcceptTcpClientAsync();
        using var bytes = new MemoryStream();
        await client.GetStream().CopyToAsync(bytes);

        Assert.Null(await printing);
        var data = bytes.ToArray();
        // 0x1B 0x40 is the ESC/POS initialise command that opens the data. The rest is read as
        // Latin-1 text, with the total padded on a single line.
        Assert.Equal([0x1B, 0x40], data[..2]);
        Assert.Contains("Kanelsnegl", Encoding.Latin1.GetString(data));
        Assert.Contains("Ialt kr.:                     65,00", Encoding.Latin1.GetString(data));
    }

    [Fact]
    public async Task The_customer_display_serves_its_page_and_streams_the_sale()
    {
        await PairAsync();
        var display = _provider.GetRequiredService<CustomerDisplay.CustomerDisplay>();
        // The display serves on a free port. Configure starts it, and if it fails to run, the
        // assertion reports the display's error text.
        display.UsePort(FreePort());
        display.Configure(enabled: true, idleUrl: null);
        Assert.True(display.IsRunning, display.Error);
        using var browser = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{display.Port}/") };

        Assert.Contains("<html", await browser.GetStringAsync(""), StringComparison.OrdinalIgnoreCase);
        // The event stream first sends an idle message. The line after it is read and skipped, so
        // the next line read is the one Show sends for the sale.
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
        // In display mode, self-service offers its view while a sale is open without a customer. A
        // phone lookup posted to the display then finds the sample customer and raises
        // CustomerIdentified.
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

    [Fact]
    public async Task The_day_is_closed_in_qualara_booked_and_printed_as_a_z_report()
    {
        await PairAsync();
        const string settlement = "/api/pos/settlement/";
        // The settlement stubs give unsettled cash of 65, an opening amount of 100 and a card
        // option expecting 40, and they answer creation with the id 17 that the later calls use.
        _gateway.Answer(settlement + "getIsUnsettledItemsExists", "true");
        _gateway.Answer(settlement + "getSettlementPrecondition", """
            {"resultCode":0,"value":{"unsettledCashAmount":65,"totalOutgoingExpensesAmount":0,"unhandledSettlementDraftsCount":0,
             "toDate":"2026-01-02T18:00:00+01:00","settlementConditionInRegisterAtOpening":{"amountInRegisterAtOpening":100},
             "simplePaymentOptionInfos":[{"paymentOptionSystemName":"Card","paymentOptionDisplayName":"Kort","expectedAmount":40,"isEnabled":true}]}}
            """);
        _gateway.Answer("/api/appBuilder/settings/getSettingValuesOnly", """[{"systemName":"TotalCashCalculationKind","intValue":2}]""");
        _gateway.Answer("/api/accounting/currency/getCurrencies", "[]");
        _gateway.Answer(settlement + "createSettlement", "17");
        _gateway.Answer(settlement + "performSettlement", """{"resultCode":1}""");
        _gateway.Answer(settlement + "getSettlement", """{"resultCode":0,"value":{"id":17,"state":5}}""");
        var closings = _provider.GetRequiredService<RegisterClosings>();

        var start = await closings.StartAsync();
        // Counting 160 against 100 at opening plus 65 of cash gives 165 expected and a difference
        // of -5, and the Z report shows both.
        start.Model.ManualTotal = 160m;
        var id = await closings.SaveAsync(null, start.Model, "Dagens afslutning");
        Assert.Null(await closings.PerformAsync(id));
        var booked = await closings.WaitBookedAsync(id);
        var z = string.Join("\n", _provider.GetRequiredService<RegisterReports>().ZReport("17", null, DateTimeOffset.Now, start.Model, "Dagens afslutning"));

        Assert.Equal(Qualara.PointOfSale.Web.ServiceClients.SettlementState.AppendixesAccepted, booked.State);
        Assert.Contains("165,00", z);
        Assert.Contains("-5,00", z);
        Assert.Contains("Kort", z);
        // The settlement is created for the paired register, id 1.
        Assert.Contains("\"cashRegisterId\":1", _gateway.Requests.Single(it => it.Path.EndsWith("createSettlement")).Body);
    }

    [Fact]
    public async Task The_days_draft_entries_are_booked_once_qualara_has_finished()
    {
        // The requisition reply changes with each poll: the first gets state 1 with no result, and
        // the second gets state 2 with booking operation 88.
        var polls = 0;
        _gateway.Answer("/api/accounting/draft/startDraftBooking", """{"code":1,"startedRequisitionId":5}""");
        _gateway.Answer("/api/accounting/draft/getDraftEntriesBookingRequisition", () => ++polls == 1
            ? """{"resultCode":0,"value":{"state":1}}"""
            : """{"resultCode":0,"value":{"state":2,"bookingResult":{"resultCode":1,"bookingOperationId":88}}}""");

        var outcome = await _provider.GetRequiredService<PostingDrafts>().BookAsync(3);

        // BookAsync polls until the result arrives, so it makes exactly two polls, and the draft
        // id 3 goes in the first request.
        Assert.Equal((Qualara.Accounting.Web.ServiceClients.BookDraftEntriesResultCode.Success, 88, false, 2),
            (outcome.Result, outcome.BookingOperationId, outcome.WasAlreadyRunning, polls));
        Assert.Contains("\"draftId\":3", _gateway.Requests.First().Body);
    }

    [Fact]
    public async Task A_payment_settled_against_a_liability_one_page_away_is_counted_once()
    {
        // 101 liabilities of 100 kr., a hundred to a page; 60 kr. of the first is settled against the last.
        const string Page = "/api/accounting/financialEntry/getUnsettledFinancialEntriesPage";
        _gateway.Answer(Page, () =>
        {
            // Each page reply reads the offset from the latest page request and returns up to 100
            // entries from offset + 1, stopping at 101: offset 0 gives 1 to 100, offset 100 gives
            // 101, and any later offset gives none.
            var offset = JsonNode.Parse(_gateway.Requests.Last(it => it.Path == Page).Body)!["offset"]!.GetValue<int>();
            return "{\"entries\":[" + string.Join(",", Enumerable.Range(offset + 1, Math.Max(0, Math.Min(100, 101 - offset)))
                .Select(id => $$"""{"id":{{id}},"actorId":5,"amount":-100,"appendixNo":{{id}},"organizationalUnitId":1,"financialDate":"2026-01-05T00:00:00+00:00"}""")) + "]}";
        });
        // The relation settles 60 between entry 1 on the first page and entry 101 on the second.
        _gateway.Answer("/api/accounting/entrySettlement/getEntrySettlementRelationsForEntries",
            """{"entities":[{"id":7,"actorId":5,"entry1Id":1,"entry2Id":101,"entryKind":3,"settledAmount":-60}]}""");
        _gateway.Answer("/api/actors/actor/getActors", "[]");

        var entries = await _provider.GetRequiredService<OutgoingPayments>().EntriesAsync();

        // Each of the two entries has 100 − 60 = 40 left to pay, so the settled amount is taken
        // off once per entry.
        Assert.Equal((101, 40m, 40m), (entries.Count, entries.Single(it => it.Id == 1).ToPay, entries.Single(it => it.Id == 101).ToPay));
    }

    [Fact]
    public async Task The_installation_is_registered_once_a_day()
    {
        _gateway.Answer("/api/appBuilder/appRegistration/registerApp", """{"registration":1}""");
        var registration = _provider.GetRequiredService<InstallationRegistration>();

        // The second call sends nothing. The gateway therefore sees one request, carrying the
        // stored login's token and the device id in N format, 32 hex digits without hyphens.
        await registration.RegisterIfDueAsync();
        await registration.RegisterIfDueAsync();

        var sent = Assert.Single(_gateway.Requests);
        Assert.Equal("T1", sent.Authorization);
        Assert.Contains(_device.Identity.DeviceId.ToString("N"), sent.Body);
        Assert.Contains("saperago.register", sent.Body);
    }

    [Fact]
    public async Task A_discount_switched_on_an_invoice_line_switches_that_discount_and_keeps_the_others()
    {
        // Line 11 offers the automatic discounts 7 and 8 and the manual one 9: the calculation applies the automatic ones
        // not excluded and the manual ones included.
        const string Calculation = "/api/financial/discountCalculation/getDiscountCalculation";
        _gateway.Answer("/api/financial/invoice/getInvoice", """
            {"resultCode":0,"value":{"id":5,"organizationalUnitId":1,"customer":{"actorId":1001},
             "invoiceItems":[{"id":11,"quantity":1,"price":30,"inventoryItemData":{"productId":1}}]}}
            """);
        _gateway.Answer("/api/accounting/debtorCategory/getActorDebtorCategory", """{"resultCode":1}""");
        _gateway.Answer("/api/actors/actorMembership/getActorGroupsMemberships", "[]");
        // The calculation stub applies 7 and 8 unless they are excluded and 9 only when it is
        // included, and echoes back the excluded automatic ids.
        _gateway.Answer(Calculation, () =>
        {
            var line = JsonNode.Parse(_gateway.Requests.Last(it => it.Path == Calculation).Body)!["calculationLines"]![0]!;
            int[] Ids(string name) => line[name]?.AsArray().Select(it => it!.GetValue<int>()).ToArray() ?? [];
            string Discounts(IEnumerable<int> ids) => string.Join(",", ids.Select(id => $$"""{"discountId":{{id}},"isManual":{{(id == 9 ? "true" : "false")}}}"""));
            var (excluded, included) = (Ids("excludedAutomaticDiscountIds"), Ids("includedManualDiscountIds"));
            return $$"""
                {"lines":[{"appliedDiscounts":[{{Discounts(new[] { 7, 8 }.Except(excluded).Concat(included.Intersect([9])))}}],
                 "availableDiscounts":[{{Discounts([7, 8, 9])}}],"excludedAutomaticDiscountIds":[{{string.Join(",", excluded.Intersect([7, 8]))}}]}]}
                """;
        });
        _gateway.Answer("/api/financial/invoice/updateInvoice", """{"code":1}""");
        var invoices = _provider.GetRequiredService<Invoices>();
        (string Applied, string Excluded) Saved()
        {
            // Reads the discount ids from the latest invoice update: the applied ones and those
            // excluded as automatic.
            var discount = JsonNode.Parse(_gateway.Requests.Last(it => it.Path.EndsWith("updateInvoice")).Body)!["modelUpdates"]![0]!["calculatedDiscount"]!["value"]!;
            string Ids(string name) => string.Join(",", discount[name]!.AsArray().Select(it => it!["discountId"]!.GetValue<int>()));
            return (Ids("discounts"), Ids("excludedAutomaticDiscounts"));
        }

        // Toggling 7 excludes it and keeps 8. The stub's invoice never changes, so toggling 9
        // starts from it again and applies 7, 8 and 9 with nothing excluded.
        await invoices.ToggleDiscountAsync(5, 7);
        Assert.Equal(("8", "7"), Saved());
        await invoices.ToggleDiscountAsync(5, 9);
        Assert.Equal(("7,8,9", ""), Saved());
    }

    [Fact]
    public async Task A_view_saved_with_a_column_filtered_by_an_entity_sends_its_id()
    {
        _gateway.Answer("/api/appBuilder/uiListState/createUiListState", "1");
        _gateway.Answer("/api/appBuilder/uiListState/getUiListStatesModel", """{"resultCode":1}""");

        // The filter item carries only the entity id 5, and both model updates that hold filter
        // items must send it.
        await _provider.GetRequiredService<SaperaListStates>().SaveAsync("tasks", "Mine", false, false,
            [new SaperaColumnState("assignee", 0, true, null, null, [new SaperaFilterItem(null!, null!, null, null, null, null, 5)])]);

        var sent = JsonNode.Parse(_gateway.Requests.Single(it => it.Path.EndsWith("createUiListState")).Body)!["modelUpdates"]!.AsArray()
            .Where(it => it!["filterItems"] is not null)
            .Select(it => it!["filterItems"]!["value"]![0]!["entityIdValue"]?["value"]?.GetValue<int>());
        Assert.Equal([5, 5], sent);
    }

    [Fact]
    public async Task The_suggested_parcel_weighs_every_unit_on_the_orders_lines()
    {
        // Two lines of the same 500 g product, of 2 and 1, and one line of a product of 1 kg.
        _gateway.Answer("/api/financial/salesOrder/getSalesOrder", """
            {"resultCode":0,"value":{"id":3,"salesOrderItems":[{"id":1,"quantity":2,"inventoryItemData":{"productId":1}},
             {"id":2,"quantity":1,"inventoryItemData":{"productId":1}},{"id":3,"quantity":1,"inventoryItemData":{"productId":2}}]}}
            """);
        // The product stub answers by the id in the latest getProduct request.
        _gateway.Answer("/api/inventory/product/getProduct", () =>
            JsonNode.Parse(_gateway.Requests.Last(it => it.Path.EndsWith("getProduct")).Body)!["id"]!.GetValue<int>() == 1
                ? """{"resultCode":0,"value":{"id":1,"weight":{"value":500,"unit":1}}}"""
                : """{"resultCode":0,"value":{"id":2,"weight":{"value":1,"unit":0}}}""");

        // Three units of 500 g and one unit of 1 kg give 1.5 + 1 = 2.5.
        Assert.Equal(2.5m, await _provider.GetRequiredService<Shipping>().SuggestedWeightAsync(3));
    }

    private static int FreePort()
    {
        // Binding port 0 gets a port from the OS, which is freed again at once, so nothing holds
        // it after this returns.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
