/*
 * Runs the point-of-sale device core end to end against two in-process web apps on loopback, a
 * gateway and a sync server fed a copy of a sample store file, plus a bare TCP listener that plays
 * an SMTP server. InitializeAsync starts the listener and both apps on ports the OS chooses,
 * points the store copy at the gateway's real address, and saves a login. It then builds PosDevice
 * and its service provider, runs a first sync, signs in the one operator and pairs the one
 * register. Each test drives resolved services (sales, day closes, customers, orders, tasks,
 * stock, printing, mail) and checks what reads back after a sync or an online call. Every file
 * lives in a temporary folder owned by the test instance, which DisposeAsync deletes after
 * shutting the rest down.
 */
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.SelfService;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.Core.Contract.Api.Commands;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Stubs.Gateway;
using Qualara.Stubs.SyncServer;
using SalesOrderTasksStateKind = Qualara.Financial.Web.ServiceClients.SalesOrderTasksStateKind;
using SettlementState = Qualara.PointOfSale.Web.ServiceClients.SettlementState;
using Assistant = Qualara.PointOfSale.OfflinePos.App.Online.Assistant;

namespace Qualara.PointOfSale.OfflinePos.App.Tests;

/// <summary>The device core as the Windows shell's Main builds it, against both stand-ins on loopback: the sync server with its sample
/// store, naming the gateway stand-in (with its data file) as its platform, where the device is logged in.</summary>
public sealed class StandInTests : IAsyncLifetime
{
    /// <summary>
    /// A new temporary folder per test class instance; xUnit creates a new instance for each test,
    /// so every test gets its own snapshot, outbox, cache and PDF files and its own servers.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("pos-stand-in-tests").FullName;
    /// <summary>
    /// Both apps are assigned in InitializeAsync, hence the null-forgiving initialisers, and are
    /// disposed only after the provider and device that call them.
    /// </summary>
    private WebApplication _gateway = null!, _server = null!;
    private HttpClient _http = null!;
    private PosDevice _device = null!;
    private ServiceProvider _provider = null!;
    /// <summary>
    /// Bound to port 0 so the OS picks a free loopback port; the gateway is told that port in
    /// InitializeAsync, and ReceiveMailAsync accepts the gateway's connections on it.
    /// </summary>
    private readonly TcpListener _smtp = new(IPAddress.Loopback, 0);

    public async Task InitializeAsync()
    {
        // Started first, because its port is known only once it listens, and the gateway's
        // arguments need that port.
        _smtp.Start();
        // Port 0 lets the host choose a free port, which Urls reports after StartAsync; the SMTP
        // port is read from the listener's bound endpoint.
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", "", "--Gateway:SmtpPort", ((IPEndPoint)_smtp.LocalEndpoint).Port.ToString()]);
        await _gateway.StartAsync();
        // The trailing slash makes the URL take the place of the slash-terminated address in the
        // store file exactly.
        var gatewayUrl = _gateway.Urls.Single() + "/";
        var store = Path.Combine(_folder, "store.json");
        // Copies the sample store into the test folder, replacing its fixed gateway address with
        // the one this gateway actually bound, so the sync server names a platform that is
        // listening; the shared sample file itself stays untouched.
        File.WriteAllText(store, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-store.json")).Replace("http://127.0.0.1:5080/", gatewayUrl));
        // The sync server reads the rewritten copy, on a port of its own choosing as well.
        _server = SyncServerApp.Build(["--urls", "http://127.0.0.1:0", "--SyncServer:Data", store, "--SyncServer:Outbox", ""]);
        await _server.StartAsync();
        // The sync address is built from the server's bound URL and the two names given; For can
        // return null, and the null-forgiving operator takes it as set here.
        var options = new PosDeviceOptions(Path.Combine(_folder, "snapshot_1.db"), Path.Combine(_folder, "outbox.db"), 1,
            SyncServerAddress.For(_server.Urls.Single(), "demo", "Lokal")!.ToString(), "Butik") { Installation = InstallationPlatform.Windows };
        // Writes a saved login for the gateway under SaperaSession.LoginKey into online.db before
        // the device is constructed, which gives the logged-in state the class summary describes;
        // the login carries the gateway URL read above.
        new CacheSessionStorage(new LocalCache(Path.Combine(_folder, "online.db"), TimeProvider.System, new UiStall(TimeProvider.System)))
            .Set(SaperaSession.LoginKey, System.Text.Json.JsonSerializer.Serialize(new SaperaLogin(gatewayUrl, "demo", 1, "demo", "T1", null, null, null, 1)));
        // The endpoint takes its address from the options just built, so the device and the HTTP
        // client agree on the server.
        var endpoint = new SyncEndpoint(new Uri(options.SyncServer!), "store-key");
        // Requests are made against SyncEndpoint.Placeholder and pass through SyncEndpointHandler,
        // which holds the endpoint; the inner HttpClientHandler does the actual sending.
        _http = new HttpClient(new SyncEndpointHandler(endpoint) { InnerHandler = new HttpClientHandler() }) { BaseAddress = SyncEndpoint.Placeholder };
        _device = new PosDevice(options, _http, TimeProvider.System, new UiStall(TimeProvider.System));
        // Set only after construction: the token source is the device's own method, while the
        // device itself needs the HttpClient built on this endpoint.
        endpoint.UserToken = _device.UserTokenAsync;
        var services = new ServiceCollection();
        services.AddLogging();
        // PDF output goes to a pdf subfolder of the test folder, which the print-menu test reads
        // back.
        services.AddSingleton<IPdfPrinter>(new FolderPdfPrinter(Path.Combine(_folder, "pdf"), TimeProvider.System));
        _device.Register(services);
        _provider = services.BuildServiceProvider();
        // Both language properties are read and the values discarded, so only the reading itself
        // matters, and it happens before the first sync.
        var texts = _provider.GetRequiredService<Texts>();
        _ = (texts.Language, texts.CustomerLanguage);
        // The first sync pulls the snapshot; without it the catalog below has no registers or
        // operators.
        await _device.Sync.SyncNowAsync();
        var catalog = _provider.GetRequiredService<SnapshotCatalog>();
        // Single() makes one register and one operator in the sample store a precondition of every
        // test.
        var register = catalog.LoadCashRegisters().Single();
        _device.Identity.SignIn(catalog.LoadOperators().Single());
        // Pairing uses the device's id, the register's id and the registration the server returns;
        // the operator is signed in first.
        _device.Identity.Pair(register, await _provider.GetRequiredService<DeviceRegistrationClient>().RegisterAsync(_device.Identity.DeviceId, register.Id));
    }

    public async Task DisposeAsync()
    {
        // Tears down roughly in reverse of setup: provider and device before the HTTP client they
        // use, then both apps, then the listener.
        await _provider.DisposeAsync();
        _device.Dispose();
        _http.Dispose();
        await _server.DisposeAsync();
        await _gateway.DisposeAsync();
        _smtp.Stop();
        // Pooled SQLite connections keep the database files open; clearing the pools lets the
        // recursive delete remove them.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }

    private SaleSession NewSale()
    {
        // A new scope per call gives a new SaleSession, so two NewSale calls are two separate
        // sales.
        var sale = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();
        var catalog = _provider.GetRequiredService<SnapshotCatalog>();
        // Adds the one product found by this bar code; other tests read it back as the bun priced
        // 30,00, so a sale from here totals 30 before anything more is added.
        var hit = catalog.FindByBarcode("5701234000035")!;
        sale.Add(catalog.GetProduct(hit.ProductId, hit.VariantId));
        return sale;
    }

    /// <summary>
    /// Creates a task of type 1 with the given title through the online session and returns the
    /// created task's Id.
    /// </summary>
    private Task<int> CreateTaskAsync(string title) => _device.Online.Session.CallAsync(async clients =>
        (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().CreateTaskAsync(new CreateTaskCommand { TaskTypeId = 1, Title = title })).UnwrapValue().Id, "test");

    [Fact]
    public async Task The_sales_reach_qualara_through_the_sync_server_and_the_day_closes_with_their_totals()
    {
        // Worked numbers: each sale is one bun at 30. The cash sale tenders 50 and keeps 30 after
        // change, the card sale takes 30 by card, and the payout takes 5 out of the drawer, so
        // expected cash is 30 - 5 = 25.
        var cash = NewSale();
        cash.AddPayment(PaymentKind.Cash, 50m, "Kontant", "cash");
        cash.Complete();
        var card = NewSale();
        card.AddPayment(PaymentKind.Card, 30m, "Kort", "Card");
        card.Complete();
        _provider.GetRequiredService<RegisterReports>().RegisterPayout(5m, "Mælk", "cash", "Kontant");
        // The close is started only after this sync, so the sales and payout are on the server
        // when the closing model is computed.
        await _device.Sync.SyncNowAsync();
        var closings = _provider.GetRequiredService<RegisterClosings>();

        var start = await closings.StartAsync();
        // Counting 24 against the expected 25 gives the difference of -1 checked below; 20 of the
        // 24 go to the bank, so the next close opens with 24 - 20 = 4.
        start.Model.ManualTotal = 24m;
        start.Model.TransferToBank = 20m;
        var id = await closings.SaveAsync(null, start.Model, "Dagens afslutning");
        // PerformAsync is expected to return null; WaitBookedAsync then yields the booked
        // settlement whose identifier and date feed the Z report.
        Assert.Null(await closings.PerformAsync(id));
        var booked = await closings.WaitBookedAsync(id);
        // The Z report lines are joined with newlines so Contains can look for the expected-cash
        // label and the 25,00 amount anywhere in it.
        var z = string.Join("\n", _provider.GetRequiredService<RegisterReports>().ZReport(booked.Identifier, start.From, booked.SettlementDate, start.Model, "Dagens afslutning"));
        // A second start after booking is expected to show nothing unsettled, to begin at the
        // booked settlement date, and to open with the 4 left over.
        var next = await closings.StartAsync();

        Assert.True(start.HasUnsettled);
        Assert.Equal((25m, 5m), (start.Model.ExpectedCash, start.Model.Payouts));
        // The single payment line is the card with 30 expected; cash is checked through
        // ExpectedCash instead.
        Assert.Equal(("Card", 30m), (start.Model.PaymentLines.Single().SystemName, start.Model.PaymentLines.Single().Expected));
        Assert.Equal((SettlementState.AppendixesAccepted, 24m, -1m), (booked.State, booked.TotalCashAmount, booked.DifferenceCashAmount));
        Assert.Contains("Forventet:", z);
        Assert.Contains("25,00", z);
        Assert.Equal((false, booked.SettlementDate, 4m), (next.HasUnsettled, next.From, next.Model.OpeningCash));
    }

    [Fact]
    public async Task A_sale_paid_with_jens_points_and_on_his_account_leaves_him_no_points_and_owing_the_rest()
    {
        var catalog = _provider.GetRequiredService<SnapshotCatalog>();
        var sale = NewSale();
        sale.SetCustomer(catalog.FindCustomer(1001));
        Assert.Equal(100, sale.Customer!.LoyaltyPoints);
        // The sale totals 30: 10 in loyalty points and 20 on the debtor account, which leaves
        // customer 1001 with 0 of their 100 points and a balance of 20.
        sale.AddPayment(PaymentKind.LoyaltyPoints, 10m, "Point", "LoyaltyPoints", "100");
        sale.AddPayment(PaymentKind.DebtorAccount, 20m, "Kundekonto", "Account");
        sale.Complete();

        await _device.Sync.SyncNowAsync();

        // Read from the catalog after the sync, so it is the refreshed snapshot that carries the
        // new points and balance.
        Assert.Equal((0, 20m), (catalog.FindCustomer(1001)!.LoyaltyPoints, catalog.FindCustomer(1001)!.Balance));
        // The booked balance fetched online agrees with the snapshot's 20.
        Assert.Equal(20m, await _provider.GetRequiredService<Customers>().BookedBalanceAsync(1001));
    }

    [Fact]
    public async Task The_euro_option_converts_by_the_rate_qualara_keeps_for_its_currency()
    {
        // The payment option with system name EUR; its ForeignCurrencyId is expected to be set, as
        // the null-forgiving Value shows.
        var euro = _provider.GetRequiredService<SnapshotCatalog>().LoadScreenConfiguration().PaymentOptions.Single(it => it.SystemName == "EUR");

        var converted = await _device.Online.Session.CallAsync(async clients => (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.ICurrencyConvertApiServiceAsyncClient>()
            .GetMoneyAmountConvertedToDefaultCurrencyAsync(new() { ForeignCurrencyId = euro.ForeignCurrencyId!.Value, Amount = 10m })).UnwrapValue(), "test");

        Assert.Equal((74.6m, 746m), (converted.ConvertedAmount, converted.ExchangeRate));
    }

    [Fact]
    public async Task Jens_booked_invoice_is_offered_until_a_sale_pays_it()
    {
        var documents = _provider.GetRequiredService<DocumentClient>();
        // Customer 1001 has exactly one invoice listed at the start.
        var invoice = Assert.Single(await documents.ListInvoicesAsync(1001, null));
        var sale = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();
        // The invoice is charged for its whole remaining amount, 65, which the cash payment of 65
        // settles exactly.
        sale.AddInvoice(new InvoiceCharge(invoice.Id, invoice.Number, invoice.TotalAmount, invoice.RemainingAmount, invoice.RemainingAmount), null);
        sale.AddPayment(PaymentKind.Cash, 65m, "Kontant", "cash");
        sale.Complete();

        await _device.Sync.SyncNowAsync();

        // These values come from the list fetched before the sale, so they still show the
        // remaining amount from before payment.
        Assert.Equal((1, 65m, "Jens Hansen"), (invoice.Id, invoice.RemainingAmount, invoice.CustomerName));
        // After the sync no invoice is listed for any customer, so paying it took it off the list.
        Assert.Empty(await documents.ListInvoicesAsync(null, null));
    }

    [Fact]
    public void The_discount_qualara_keeps_for_baked_goods_is_offered_on_a_bun()
    {
        // The bun's sale offers exactly one discount, by that name.
        Assert.Equal(["Bagværk 10 %"], NewSale().DiscountChoices().Select(it => it.Name));
    }

    [Fact]
    public void Cocoa_offers_the_supplement_set_qualara_keeps_for_it()
    {
        // Assert.Single both checks that product 6 has one supplement set and returns it; the set
        // in turn has one option.
        var set = Assert.Single(_provider.GetRequiredService<SnapshotCatalog>().SupplementSets(6, null));

        Assert.Equal(("Tilbehør", "Flødeskum"), (set.Name, Assert.Single(set.Options).Name));
    }

    [Fact]
    public void Sodavand_of_two_variants_is_sold_as_the_cola_whose_bar_code_is_scanned()
    {
        var catalog = _provider.GetRequiredService<SnapshotCatalog>();
        // This bar code identifies one variant, so the sale line carries that variant's id and not
        // only the product.
        var cola = catalog.FindByBarcode("5701234000042")!;
        var sale = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();

        sale.Add(catalog.GetProduct(cola.ProductId, cola.VariantId));

        // Product 5 has two variants; the line added by bar code is variant 51, priced 20.
        Assert.Equal(["Appelsin", "Cola"], catalog.GetVariants(5).Select(it => it.Name));
        var line = Assert.Single(sale.Lines);
        Assert.Equal((5, 51, "Cola", 20m), (line.Product.ProductId, line.Product.VariantId, line.Product.VariantName, line.Amount));
    }

    [Fact]
    public async Task Genoptag_offers_the_reserved_sale_and_not_the_completed_one_nor_once_paid_and_the_cash_counts_only_the_paid()
    {
        var completed = NewSale();
        completed.AddPayment(PaymentKind.Cash, 50m, "Kontant", "Cash");
        completed.Complete();
        // A second bun sale completed as a reservation with no payment; only the first sale puts
        // cash in the drawer.
        NewSale().CompleteAsReservation();
        await _device.Sync.SyncNowAsync();
        var history = _provider.GetRequiredService<SalesHistory>();

        var reserved = await history.ReservedAsync();
        // The reserved list is read once here and checked again after the second sync, which is
        // why it still has its one entry then.
        var reservation = (await history.ReservationAsync(Assert.Single(reserved).SaperaId!.Value))!;
        var paid = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();
        // ResumeReservation is expected to return true when it takes over the reservation's sale,
        // customer and lines; paying then completes that same sale.
        Assert.True(paid.ResumeReservation(reservation.SaleId, reservation.Customer, reservation.Lines));
        paid.AddPayment(PaymentKind.Cash, 50m, "Kontant", "Cash");
        paid.Complete();
        await _device.Sync.SyncNowAsync();

        Assert.Equal(2, Assert.Single(reserved).SaperaId);
        // Once paid, the reservation is no longer offered.
        Assert.Empty(await history.ReservedAsync());
        // Expected cash is 2 x 30: the completed sale and the resumed reservation, one bun each;
        // the 50 tendered each time counts only as far as the sale total.
        Assert.Equal(2 * 30m, (await _provider.GetRequiredService<RegisterClosings>().StartAsync()).Model.ExpectedCash);
    }

    [Fact]
    public async Task A_synced_sale_reads_back_in_the_history_with_its_number_lines_and_payments_and_a_line_returned_from_it()
    {
        var catalog = _provider.GetRequiredService<SnapshotCatalog>();
        var sale = NewSale();
        // Product 1 is the coffee at 35 (the product-card test reads that price), so the sale is
        // 30 + 35 = 65, paid 40 by card and 25 in cash.
        sale.Add(catalog.GetProduct(1, null));
        sale.SetCustomer(catalog.FindCustomer(1001));
        sale.AddPayment(PaymentKind.Card, 40m, "Kort", "Card");
        sale.AddPayment(PaymentKind.Cash, 25m, "Kontant", "cash");
        var number = sale.Complete().Number;
        await _device.Sync.SyncNowAsync();
        var history = _provider.GetRequiredService<SalesHistory>();
        var listed = Assert.Single(await history.ForCustomerAsync(1001));
        // The coffee line of the synced detail supplies the unit price paid and the line id that
        // tie the return to this sale.
        var coffee = (await history.DetailAsync(listed)).Lines.Single(it => it.Name == "Kaffe, stor");
        var back = _provider.CreateScope().ServiceProvider.GetRequiredService<SaleSession>();
        back.AddReturn(catalog.GetProduct(1, null), 1m, coffee.UnitPricePaid, new ReturnSource(listed.Number, coffee.SaperaSaleItemId));
        // A negative cash payment refunds the coffee's 35.
        back.AddPayment(PaymentKind.Cash, -35m, "Kontant", "cash");
        back.Complete();
        await _device.Sync.SyncNowAsync();

        var detail = await history.DetailAsync(listed);

        Assert.Equal((number, 65m, "demo", "Jens Hansen", "Kasse 1"), (listed.Number, listed.Total, listed.OperatorName, listed.CustomerName, listed.CashRegisterName));
        // The detail read after the return's sync shows the coffee line with 1 returned and the
        // bun with none.
        Assert.Equal([("Kanelsnegl", 1m, 0m), ("Kaffe, stor", 1m, 1m)], detail.Lines.Select(it => (it.Name, it.Quantity, it.Returned)));
        Assert.Equal([("Kort", 40m), ("Kontant", 25m)], detail.Payments);
        Assert.Contains(await history.ReceiptAsync(listed), line => line.Contains("Kanelsnegl"));
        // A receipt bar code is the sale number prefixed with ?S; both that lookup and the lookup
        // by number reach the same id.
        Assert.Equal((listed.SaperaId, listed.SaperaId), ((await history.FindByReceiptBarcodeAsync("?S" + number))?.SaperaId, await history.SaperaIdAsync(number)));
    }

    [Fact]
    public async Task The_sapera_history_lists_the_newest_of_55_sales_first_and_none_from_tomorrow()
    {
        string number = "";
        // 55 cash sales of 30 each; number keeps the last sale's number, which is expected first
        // in the list.
        for (var i = 0; i < 55; i++)
        {
            var sale = NewSale();
            sale.AddPayment(PaymentKind.Cash, 30m, "Kontant", "cash");
            number = sale.Complete().Number;
        }
        await _device.Sync.SyncNowAsync();
        var history = _provider.GetRequiredService<SalesHistory>();

        var listed = await history.OnlineAsync(SalesScope.Store, 1, null);

        // The call with 1 returns 50 of the 55 sales, newest first; the call with 0 below returns
        // none, which the test name ties to sales from tomorrow.
        Assert.Equal((50, number), (listed.Count, listed[0].Number));
        Assert.Equal(listed[0].SaperaId, await history.SaperaIdAsync(number));
        Assert.Empty(await history.OnlineAsync(SalesScope.Store, 0, null));
    }

    [Fact]
    public async Task A_customer_created_on_the_register_opens_from_qualara_once_synced()
    {
        var customers = _provider.GetRequiredService<CustomerDirectory>();
        // Made on the register, so the customer exists locally first; after the sync it is found
        // by phone with a back-office Id and no LocalId.
        customers.Create("Ny Kunde", CustomerKinds.Person, "11223344", "ny@example.dk");
        await _device.Sync.SyncNowAsync();

        var synced = customers.FindByPhone("11223344")!;
        // The card is loaded online by that Id, with the created name split into first and last
        // name.
        var card = await _provider.GetRequiredService<CustomerCards>().LoadAsync(synced.Id!.Value);

        Assert.Null(synced.LocalId);
        Assert.Equal(("Ny", "Kunde", "11223344", "ny@example.dk"), (card.FirstName, card.LastName, card.Phone, card.Email));
        Assert.Contains(await _provider.GetRequiredService<Customers>().ListAsync(""), it => it.Id == synced.Id && it.Phone == "11223344");
    }

    [Fact]
    public async Task The_inboxs_received_mails_are_listed_open_with_their_actions()
    {
        var mails = await _provider.GetRequiredService<MailInbox>().ListAsync(MailFolder.Open);

        // Three mails in the open folder, in this order; only the first can be approved and has an
        // extracted total, while each of the others can be processed, extracted and discarded.
        Assert.Equal(["Faktura 4712", "Tilbud på kontorartikler", "Faktura 4711"], mails.Select(it => it.Subject));
        Assert.True(mails[0].CanApprove && mails[0].Extract.Total == 138.75m);
        Assert.All(mails.Skip(1), it => Assert.True(it.CanProcess && it.CanExtract && it.CanDiscard));
    }

    [Fact]
    public async Task A_customer_created_in_the_back_office_is_listed_edited_and_read_back_with_its_phone_and_email()
    {
        var customers = _provider.GetRequiredService<Customers>();
        var cards = _provider.GetRequiredService<CustomerCards>();
        // Created online, so the customer has an Id at once without any sync.
        var id = (await customers.CreateInSaperaAsync(new CustomerDraft(false, "Ny Kunde", "11223344", "ny@example.dk", null, null))).Id!.Value;
        var card = await cards.LoadAsync(id);

        // SaveAsync takes the loaded card as the old value and a copy with a new phone and email
        // as the new value; both the list and a fresh load must show the new values.
        await cards.SaveAsync(card, card with { Phone = "55667788", Email = "ny2@example.dk" });

        var listed = (await customers.ListAsync("")).Single(it => it.Id == id);
        var read = await cards.LoadAsync(id);
        Assert.Equal(("55667788", "ny2@example.dk"), (listed.Phone, listed.Email));
        Assert.Equal(("Ny", "Kunde", "55667788", "ny2@example.dk"), (read.FirstName, read.LastName, read.Phone, read.Email));
    }

    [Fact]
    public async Task A_person_created_and_renamed_in_the_back_office_is_found_by_name_in_the_order_editor()
    {
        var id = (await _provider.GetRequiredService<Customers>().CreateInSaperaAsync(new CustomerDraft(false, "Ny Kunde", null, null, null, null))).Id!.Value;
        // The order editor's customer search finds the new person by full name; after the first
        // name changes, a search by the new full name finds it.
        Assert.Equal("Ny Kunde", Assert.Single(await _device.OrderEditing.CustomersAsync("Ny Kunde")).Name);
        var cards = _provider.GetRequiredService<CustomerCards>();
        var card = await cards.LoadAsync(id);

        await cards.SaveAsync(card, card with { FirstName = "Nyere" });

        Assert.Equal("Nyere Kunde", Assert.Single(await _device.OrderEditing.CustomersAsync("Nyere Kunde")).Name);
    }

    [Fact]
    public async Task A_receipt_mailed_through_qualara_reaches_the_customers_address_with_its_lines_and_an_unknown_sale_has_none()
    {
        var sale = NewSale();
        sale.SetCustomer(_provider.GetRequiredService<SnapshotCatalog>().FindCustomer(1001));
        sale.AddPayment(PaymentKind.Cash, 30m, "Kontant", "cash");
        var number = sale.Complete().Number;
        await _device.Sync.SyncNowAsync();
        var history = _provider.GetRequiredService<SalesHistory>();
        // Started before sending, so the listener is already accepting and can greet the gateway's
        // SMTP client while SendReceiptAsync is awaited; the mail is awaited only afterwards.
        var received = ReceiveMailAsync();

        // SendReceiptAsync is expected to return null when the mail goes out; for an unknown sale
        // id such as 999 it returns a message text instead.
        Assert.Null(await history.SendReceiptAsync((await history.SaperaIdAsync(number))!.Value, null));
        var mail = await received;
        Assert.Contains("To: jens@example.dk", mail);
        // The body line is found whole only because ReceiveMailAsync joins quoted-printable soft
        // line breaks.
        Assert.Contains("1 x Kanelsnegl  30,00", mail);
        Assert.Equal("Sapera har ingen kvittering for salget.", await history.SendReceiptAsync(999, null));
    }

    [Fact]
    public async Task A_booked_day_close_mailed_again_goes_to_the_stores_settlement_address_with_its_report()
    {
        var closings = _provider.GetRequiredService<RegisterClosings>();
        var start = await closings.StartAsync();
        // Saved with the unchanged start model and an empty note; the result of PerformAsync is
        // not checked here.
        var id = await closings.SaveAsync(null, start.Model, "");
        await closings.PerformAsync(id);
        var received = ReceiveMailAsync();

        // Resending by closing id mails the report as a PDF attachment to the store's settlement
        // address.
        Assert.Null(await closings.ResendEmailAsync(id));
        var mail = await received;
        Assert.Contains("To: regnskab@localhost", mail);
        Assert.Contains("Content-Type: application/pdf", mail);
    }

    /// <summary>One mail taken as an SMTP server takes it: its DATA, soft line breaks undone.</summary>
    private async Task<string> ReceiveMailAsync()
    {
        // Takes the next connection on the listener; one call reads one SMTP session.
        using var client = await _smtp.AcceptTcpClientAsync();
        using var reader = new StreamReader(client.GetStream());
        // SMTP lines end in CRLF, and AutoFlush sends each reply at once, since the client waits
        // for it before its next command.
        await using var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
        var data = new StringBuilder();
        // The greeting the client waits for before sending any command.
        await writer.WriteLineAsync("220 test");
        // Reads commands until the client closes or sends QUIT; QUIT gets no reply, and every
        // command other than DATA is just answered 250.
        for (string? line; (line = await reader.ReadLineAsync()) is not null && !line.StartsWith("QUIT");)
        {
            if (line.StartsWith("DATA"))
            {
                // After 354 the message follows line by line, up to a line holding only a dot.
                await writer.WriteLineAsync("354 go on");
                // A quoted-printable line ending "=" goes on in the next.
                for (string? text; (text = await reader.ReadLineAsync()) is not (null or ".");) data.Append(text.EndsWith('=') ? text[..^1] : text + "\n");
            }
            // Answers the command just read; after DATA, this is the reply that accepts the
            // message.
            await writer.WriteLineAsync("250 ok");
        }
        // Only the message data is returned; envelope commands are dropped, so checks on To: read
        // the mail's own header.
        return data.ToString();
    }

    [Fact]
    public async Task A_message_to_two_customers_is_queued_and_reported_sent()
    {
        var customers = _provider.GetRequiredService<Customers>();
        // A second customer created online, so the message below goes to two recipients.
        var id = (await customers.CreateInSaperaAsync(new CustomerDraft(false, "Ny Kunde", "11223344", null, null, null))).Id!.Value;

        // The result is checked as counts of 2 and 0 with no error for the two customers.
        Assert.Equal((2, 0, null), await customers.SendMessageAsync([1001, id], false, "", "Hej"));
    }

    [Fact]
    public async Task A_serial_numbered_item_made_is_found_by_its_serial_and_a_second_of_that_serial_refused()
    {
        var instances = _provider.GetRequiredService<ProductInstances>();
        // Creates an item of product 1 with serial SN-100; listing by that serial finds it alone,
        // and a second create with the same serial is refused with MisaviaRefusedException.
        var id = await instances.CreateAsync(1, null, "SN-100", "N-100", null);

        Assert.Equal(id, Assert.Single(await instances.ListAsync("SN-100")).Id);
        await Assert.ThrowsAsync<MisaviaRefusedException>(() => instances.CreateAsync(1, null, "SN-100", null, null));
    }

    [Fact]
    public async Task A_serial_numbered_items_number_owner_and_attribute_read_back_as_saved()
    {
        var instances = _provider.GetRequiredService<ProductInstances>();
        var item = (await instances.ItemAsync(1))!;
        // Saves item 1 with a new identifier and owner; the owner's name is passed along with the
        // owner's id.
        await instances.SaveAsync(item, item with { Identifier = "M-10", OwnerId = 1001, Owner = "Jens Hansen" });
        var attributes = await instances.AttributesAsync(1, 1);
        // Changes only the first attribute's text; a fresh read is expected to show one attribute
        // with that text.
        await instances.SaveAttributesAsync(1, attributes, [attributes[0] with { Text = "Rød" }]);

        Assert.Equal(("M-10", "Jens Hansen"), ((await instances.ItemAsync(1))!.Identifier, (await instances.ItemAsync(1))!.Owner));
        Assert.Equal("Rød", Assert.Single(await instances.AttributesAsync(1, 1)).Text);
    }

    [Fact]
    public async Task A_message_to_two_serial_numbered_items_goes_to_their_owners_and_their_service_messages_are_recalculated()
    {
        var instances = _provider.GetRequiredService<ProductInstances>();
        // Messages for items 1 and 2 go by owner preference, and the result is checked as counts
        // of 1 and 1 with no error; recalculating both then gives 2 and 0.
        Assert.Equal((1, 1, null), await instances.SendMessageAsync([1, 2], false, null, "Service",
            Qualara.Inventory.Web.ServiceClients.SendProductInstanceMessageRecipientPreferenceKind.Owner, []));
        Assert.Equal((2, 0, null), await instances.RecalculateMessagesAsync([1, 2]));
    }

    [Fact]
    public async Task Cost_prices_adjusted_since_a_date_take_the_costs_of_the_items_with_one_then()
    {
        var instances = _provider.GetRequiredService<ProductInstances>();

        // One item is adjusted since the given date, after which item 1's cost price reads 25.
        Assert.Equal(1, await instances.AdjustCostPricesAsync(new DateTime(2026, 1, 1)));
        Assert.Equal(25m, (await instances.ItemAsync(1))!.CostPrice);
    }

    [Fact]
    public async Task Serial_numbers_generated_for_a_receipt_are_new_items_of_the_product()
    {
        // Two serials for product 1; among product 1's listed items, those with these serials must
        // come back in the same order.
        var serials = await _provider.GetRequiredService<GoodsReceiptService>().GenerateSerialNumbersAsync(1, 2);

        Assert.Equal(2, serials.Count);
        Assert.Equal(serials, (await _provider.GetRequiredService<ProductInstances>().ListAsync(null, productId: 1)).Select(it => it.SerialNumber).Where(serials.Contains));
    }

    [Fact]
    public async Task A_message_by_sms_to_a_customer_is_listed_on_their_card()
    {
        Assert.Equal((1, 0, null), await _provider.GetRequiredService<Customers>().SendMessageAsync([1001], false, "", "Husk din aftale"));

        var sms = Assert.Single(await _provider.GetRequiredService<OnlineLists>().CustomerSmsAsync(1001));
        Assert.Equal(("+45 20 30 40 50", "Husk din aftale"), (sms.Phone, sms.Text));
    }

    [Fact]
    public async Task A_customers_card_lists_their_invoices_only_and_a_contact_person_added_there()
    {
        var invoices = _provider.GetRequiredService<Invoices>();
        var customers = _provider.GetRequiredService<Customers>();
        // A second customer with a draft of their own, which the filtered list must leave out.
        var other = (await customers.CreateInSaperaAsync(new CustomerDraft(false, "Ny Kunde", "11223344", null, null, null))).Id!.Value;
        var own = await invoices.CreateDraftAsync(1001);
        await invoices.CreateDraftAsync(other);
        // The list filtered to customer 1001 holds their existing invoice 1 and the new draft,
        // sorted by id so the check does not depend on list order.
        Assert.Equal([1, own], (await invoices.ListAsync("", customerId: 1001)).Select(it => it.Id).Order()); // the data's invoice 1 is his

        var contacts = _provider.GetRequiredService<CustomerContacts>();
        // Creating a contact needs the field that LoadAsync returns, so contacts are loaded first;
        // the new contact is listed after the existing one.
        await contacts.CreateAsync(1001, (await contacts.LoadAsync(1001))!.Value.Field, "Ole Hansen", "22334455", "");
        Assert.Equal(["Mette Hansen", "Ole Hansen"], (await contacts.LoadAsync(1001))!.Value.Contacts.Select(it => it.Name));
    }

    [Fact]
    public async Task A_line_claimed_at_the_register_is_an_inventory_claim_found_by_its_reason()
    {
        var sale = NewSale();
        // Marks the bun line as a claim with a reason and pays 30 back in cash as a negative
        // payment; after the sync the claim is found by a word of its reason but not by an
        // unrelated word.
        sale.MarkClaim(sale.Lines.Single(), "Kagen var muggen");
        sale.AddPayment(PaymentKind.Cash, -30m, "Kontant", "cash");
        sale.Complete();
        await _device.Sync.SyncNowAsync();

        var claims = _provider.GetRequiredService<InventoryClaims>();
        Assert.Equal(("Kanelsnegl", "Kagen var muggen"), (await claims.ListAsync("muggen")).Select(it => (it.ProductName, it.Reason)).Single());
        Assert.Empty(await claims.ListAsync("rusten"));
    }

    [Fact]
    public async Task An_sms_sent_to_a_customers_phone_is_listed_on_their_card_and_found_by_its_text()
    {
        var lists = _provider.GetRequiredService<OnlineLists>();
        // Sending to the number on customer 1001's card returns null and lists the sms there; the
        // second sms to another number is sent without checking its result.
        Assert.Null(await lists.SendSmsAsync("20304050", "Din cykel er klar"));
        await lists.SendSmsAsync("11223344", "Velkommen");

        Assert.Equal("Din cykel er klar", Assert.Single(await lists.CustomerSmsAsync(1001)).Text);
        Assert.Equal("Din cykel er klar", Assert.Single(await lists.SmsAsync("cykel")).Text);
    }

    [Fact]
    public async Task Exchange_labels_are_generated_for_the_register_as_agent_and_one_is_found_by_its_number()
    {
        // Logs in online as the demo user first; null is expected on success.
        Assert.Null(await _device.Online.LogInAsync("demo", "demo"));
        var numbers = await _provider.GetRequiredService<SaperaAgent>().GenerateExchangeLabelsAsync(2);

        // Two labels with distinct identifiers; the second is found by its identifier alone.
        Assert.Equal(2, numbers.Select(it => it.Identifier).Distinct().Count());
        Assert.Equal(numbers[1].Id, Assert.Single(await _provider.GetRequiredService<OnlineLists>().ExchangeLabelsAsync(numbers[1].Identifier)).Id);
    }

    [Fact]
    public async Task A_customer_archived_disabled_or_deleted_leaves_the_customer_list_and_comes_back_unarchived_enabled_or_restored()
    {
        var customers = _provider.GetRequiredService<Customers>();
        // Lists the ids of enabled customers; customer 1001 must leave this list after each of
        // archiving, disabling and deleting.
        async Task<IEnumerable<int>> Listed() => (await customers.ListAsync("", [Qualara.Actors.Web.ServiceClients.ActorEnabledState.Enabled])).Select(it => it.Id);

        await customers.ArchiveAsync([1001], true);
        Assert.DoesNotContain(1001, await Listed());
        // Filtering on the archived state finds the archived customer again.
        Assert.Contains(1001, (await customers.ListAsync("", [Qualara.Actors.Web.ServiceClients.ActorEnabledState.Enabled], [CustomerState.Archived])).Select(it => it.Id));
        await customers.ArchiveAsync([1001], false);
        // Unarchived first, so the disabling below is what removes the customer from the list.
        Assert.Null(await customers.SetEnabledAsync(1001, false));
        Assert.DoesNotContain(1001, await Listed());
        Assert.Null(await customers.SetEnabledAsync(1001, true));
        Assert.Null(await customers.DeleteAsync(1001));
        Assert.DoesNotContain(1001, await Listed());
        // Moving from the deleted to the active state brings the customer back into the list.
        await customers.MoveAsync(1001, CustomerState.Deleted, CustomerState.Active);
        Assert.Contains(1001, await Listed());
    }

    [Fact]
    public async Task A_gift_card_sold_and_used_at_the_register_reads_so_on_the_page_whose_withdraw_and_block_the_register_keeps()
    {
        var register = _provider.GetRequiredService<VoucherClient>();
        var page = _provider.GetRequiredService<OnlineVouchers>();
        // Worked numbers: card 1002 is sold for 350 at the register, and 60 withdrawn there leaves
        // 290 on the page.
        var card = (await register.SellGiftCardAsync(Guid.NewGuid(), new Store.GiftCardType(1, "Gavekort", null, true, 4), 350m, Guid.NewGuid(), 1002)).Voucher!;
        await register.WithdrawAsync(VoucherKind.GiftCard, card.Number, Guid.NewGuid(), 60m, Guid.NewGuid());
        Assert.Equal(290m, (await page.GetAsync(VoucherList.GiftCards, 1002))?.Remaining);

        // 40 withdrawn on the page leaves 350 - 60 - 40 = 250 as the register sees it.
        await page.WithdrawAsync(VoucherList.GiftCards, 1002, 40m, null);
        Assert.Equal(250m, (await register.FindAsync(VoucherKind.GiftCard, 1002))?.Remaining);
        await page.DiscardAsync(1002);
        // Once the page discards the card, a register withdrawal of 10 is expected to return an
        // error.
        Assert.NotNull((await register.WithdrawAsync(VoucherKind.GiftCard, 1002, Guid.NewGuid(), 10m, Guid.NewGuid())).Error);
    }

    [Fact]
    public async Task A_customer_created_in_the_back_office_with_an_address_is_read_back_with_it()
    {
        // The draft's extra fields carry an address, postal code and city, which the loaded card
        // must return.
        var id = (await _provider.GetRequiredService<Customers>().CreateInSaperaAsync(
            new CustomerDraft(false, "Ny Kunde", null, null, null, null, "Vestergade 1", "8000", "Aarhus C"))).Id!.Value;

        var card = await _provider.GetRequiredService<CustomerCards>().LoadAsync(id);

        Assert.Equal(("Vestergade 1", "8000", "Aarhus C"), (card.Address, card.PostalCode, card.City));
    }

    [Fact]
    public async Task A_customers_address_changed_in_the_card_is_read_back_with_it()
    {
        var cards = _provider.GetRequiredService<CustomerCards>();
        var card = await cards.LoadAsync(1001);

        // Changes only the address fields of an existing customer and reloads to compare them.
        await cards.SaveAsync(card, card with { Address = "Vestergade 1", PostalCode = "8000", City = "Aarhus C" });

        var read = await cards.LoadAsync(1001);
        Assert.Equal(("Vestergade 1", "8000", "Aarhus C"), (read.Address, read.PostalCode, read.City));
    }

    [Fact]
    public async Task A_task_made_without_a_sales_order_links_to_none()
    {
        // Created straight through the task client, so no sales order is involved and SalesOrderId
        // reads null.
        var id = await _device.Online.Session.CallAsync(async clients => (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>()
            .CreateTaskAsync(new CreateTaskCommand { TaskTypeId = 1, Title = "Ring til Jens" })).UnwrapValue().Id, "test");

        var task = await _provider.GetRequiredService<TaskBoard>().GetAsync(id);

        Assert.Equal(("Ring til Jens", null), (task!.Title, task.SalesOrderId));
    }

    [Fact]
    public async Task A_customers_tasks_and_mine_are_theirs_and_mine_only_and_dated_when_created()
    {
        var board = _provider.GetRequiredService<TaskBoard>();
        // Like CreateTaskAsync, but passes model updates along with the create command.
        Task<int> Create(string title, params IModelUpdateContract<CalendarTaskEntity>[] updates) => _device.Online.Session.CallAsync(async clients =>
            (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().CreateTaskAsync(new CreateTaskCommand { TaskTypeId = 1, Title = title, ModelUpdates = [.. updates] })).UnwrapValue().Id, "test");
        // A task with no related customer and no assignee shows in neither the customer's list nor
        // the mine list.
        await Create("Bestil dele");
        Assert.Empty(await board.CustomerTasksAsync(1001));
        Assert.Empty((await board.ListAsync("mine", false, null)).Tasks);

        // Relates the task to customer 1001 and assigns it through TaskEditHandler; it then shows
        // for the customer and under mine, and not under unassigned.
        var id = await Create("Ring til Jens", new ChangeTaskRelatedActorFieldsetUpdate { ActorId = 1001, FullName = "Jens Hansen" });
        await TaskEditHandler.AssignAsync(_device.Online.Session, id, new TaskChange { AddAssignees = [new CalendarAssignee(1, 1)] }, null);

        var tasks = await board.CustomerTasksAsync(1001);
        Assert.Equal([id], tasks.Select(it => it.Id));
        Assert.Equal([id], (await board.ListAsync("mine", false, null)).Tasks.Select(it => it.Id));
        Assert.DoesNotContain(id, (await board.ListAsync("unassigned", false, null)).Tasks.Select(it => it.Id));
        // CreatedAt is compared as a local date, so the check holds for a task made today in local
        // time.
        Assert.Equal(DateTime.Today, tasks.Single().CreatedAt?.LocalDateTime.Date);
    }

    [Fact]
    public async Task Created_by_me_lists_the_tasks_the_signed_in_user_made_and_no_others()
    {
        // The first task is made before the demo login; only the one made after it is listed as
        // created, with creator 1.
        await CreateTaskAsync("Bestil dele");
        Assert.Null(await _device.Online.LogInAsync("demo", "demo"));

        var id = await CreateTaskAsync("Ring til Jens");

        var created = Assert.Single((await _provider.GetRequiredService<TaskBoard>().ListAsync("created", false, null)).Tasks);
        Assert.Equal((id, 1), (created.Id, created.CreatedBy));
    }

    [Fact]
    public async Task A_quotes_tasks_are_those_attached_to_it()
    {
        var id = await CreateTaskAsync("Opmåling");
        await CreateTaskAsync("Bestil dele");
        // Attaches only the first task to quote 7; the second is created but left unattached.
        await _device.Online.Session.CallAsync(async clients => (await clients.Resolve<Qualara.Financial.Web.ServiceClients.ISalesOrderQuoteTasksApiServiceAsyncClient>()
            .AttachTaskToSalesOrderQuoteAsync(new Qualara.Financial.Web.ServiceClients.AttachTaskToSalesOrderQuoteCommand { SalesOrderQuoteId = 7, TaskId = id })).UnwrapValue(), "test");
        var board = _provider.GetRequiredService<TaskBoard>();

        Assert.Equal([id], (await board.QuoteTasksAsync(7)).Select(it => it.Id));
        // Quote 8 has no tasks.
        Assert.Empty(await board.QuoteTasksAsync(8));
    }

    [Fact]
    public async Task An_orders_tasks_are_those_attached_to_it_and_one_completed_there_is_done()
    {
        var tasks = _provider.GetRequiredService<SalesOrderTasks>();
        // Only one task type exists; a task added to order 1 is completed by its task id and then
        // reads as done with that state's name, while order 2 lists nothing.
        await tasks.AddAsync(1, (await tasks.TypesAsync()).Single(), new NewCalendarTask(1, "Montering", "", DateTimeOffset.Now, 60, false, 0));

        var listed = Assert.Single(await tasks.ListAsync(1));
        Assert.Empty(await tasks.ListAsync(2));
        await tasks.CompleteAsync(listed.TaskId);
        var done = Assert.Single(await tasks.ListAsync(1));
        Assert.Equal(("Montering", "Udført", true), (done.Title, done.StateName, done.IsDone));
    }

    [Fact]
    public async Task A_task_edited_on_an_orders_tab_reads_back_so_and_one_deleted_there_is_gone()
    {
        var tasks = _provider.GetRequiredService<SalesOrderTasks>();
        var type = (await tasks.TypesAsync()).Single();
        await tasks.AddAsync(1, type, new NewCalendarTask(1, "Montering", "", DateTimeOffset.Now, 60, false, 0));
        await tasks.AddAsync(1, type, new NewCalendarTask(1, "Bestil dele", "", null, 60, false, 0));
        var listed = await tasks.ListAsync(1);

        var start = new DateTimeOffset(2030, 5, 6, 9, 0, 0, TimeSpan.FromHours(2));
        // Moves the first listed task to a fixed two-hour slot in the in-progress state for user
        // 1, and deletes the second, where null means success.
        await tasks.UpdateAsync(1, listed[0], "Montering af lygter", start, start.AddHours(2), type.States.Single(it => it.Kind == TaskStateKind.InProgress).Id, 1);
        Assert.Null(await tasks.DeleteAsync(1, listed[1].TaskId));

        var edited = Assert.Single(await tasks.ListAsync(1));
        // The edited task reads back with the same start and end offsets, the in-progress state's
        // name and the assignee's display name.
        Assert.Equal(("Montering af lygter", start, start.AddHours(2), "I gang", "Demo user"), (edited.Title, edited.Start, edited.End, edited.StateName, edited.Assignee));
    }

    [Fact]
    public async Task A_task_done_on_the_task_board_is_listed_done_and_left_out_without_the_done_ones()
    {
        var board = _provider.GetRequiredService<TaskBoard>();
        var task = await board.GetAsync(await CreateTaskAsync("Montering"));
        var open = await CreateTaskAsync("Bestil dele");

        // ToggleDone takes the task and its type and returns non-null; the journal runner is
        // awaited before the board is listed.
        Assert.NotNull(board.ToggleDone(task!, (await board.TypesAsync()).Single()));
        await _provider.GetRequiredService<JournalRunner>().RunAsync();

        // With done tasks included the done one is found; without them only the open task remains.
        var done = Assert.Single((await board.ListAsync("all", true, null)).Tasks, it => it.IsDone);
        Assert.Equal(("Montering", "Udført", true), (done.Title, done.StateName, done.IsDone));
        Assert.Equal([open], (await board.ListAsync("all", false, null)).Tasks.Select(it => it.Id));
    }

    [Fact]
    public async Task A_task_made_in_the_calendar_for_a_person_is_theirs()
    {
        var calendar = _provider.GetRequiredService<TaskCalendar>();
        var person = Assert.Single(await calendar.PeopleAsync(), it => it.UserId == 1);

        // The person's user id is passed as assignee, so the task shows under mine for user 1.
        var id = await calendar.CreateAsync((await calendar.TaskTypesAsync()).Single(), new NewCalendarTask(1, "Montering", "", null, 60, false, person.UserId));

        Assert.Equal([id], (await _provider.GetRequiredService<TaskBoard>().ListAsync("mine", false, null)).Tasks.Select(it => it.Id));
    }

    [Fact]
    public async Task A_customers_sales_orders_are_their_own_and_made_by_the_signed_in_user()
    {
        Assert.Null(await _device.Online.LogInAsync("demo", "demo"));
        var order = new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel" };
        // Created after the demo login; filters by customer and by operator user id find it, and a
        // filter by another customer finds nothing.
        var id = (await _device.OrderEditing.CreateAsync(order, 1, new OrderEditing.ActionCodeLookup([]))).Id;
        var orders = _provider.GetRequiredService<SalesOrders>();

        Assert.Equal(DateTime.Today, Assert.Single(await orders.ListAsync(null, [], new SalesOrderListFilter { CustomerId = 1001 }), it => it.Id == id).CreatedAt.LocalDateTime.Date);
        Assert.Empty(await orders.ListAsync(null, [], new SalesOrderListFilter { CustomerId = 2001 }));
        Assert.Equal(1, Assert.Single(await orders.ListAsync(null, [], new SalesOrderListFilter { OperatorUserId = 1 }), it => it.Id == id).OperatorUserId);
    }

    [Fact]
    public async Task An_orders_task_state_in_the_order_list_is_that_of_its_tasks()
    {
        var id = (await _device.OrderEditing.CreateAsync(new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel" },
            1, new OrderEditing.ActionCodeLookup([]))).Id;
        var (tasks, orders) = (_provider.GetRequiredService<SalesOrderTasks>(), _provider.GetRequiredService<SalesOrders>());
        var type = (await tasks.TypesAsync()).Single();
        await tasks.AddAsync(id, type, new NewCalendarTask(1, "Montering", "", null, 60, false, 0));
        await tasks.AddAsync(id, type, new NewCalendarTask(1, "Bestil dele", "", null, 60, false, 0));
        // With two tasks and none done the order reads NotStarted; completing the first of them
        // makes it PartlyCompleted.
        Assert.Equal(SalesOrderTasksStateKind.NotStarted, Assert.Single(await orders.ListAsync(null, []), it => it.Id == id).TasksStateKind);
        await tasks.CompleteAsync((await tasks.ListAsync(id))[0].TaskId);

        Assert.Equal(SalesOrderTasksStateKind.PartlyCompleted, Assert.Single(await orders.ListAsync(null, []), it => it.Id == id).TasksStateKind);
    }

    [Fact]
    public async Task An_order_whose_lines_exceed_its_maximum_total_warns_of_it()
    {
        // A maximum of 100 against one coffee and three buns; at the prices other tests read for
        // them, 35 + 3 x 30 = 125 exceeds it.
        var order = new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel", MaxTotal = 100m,
            Lines = [new OrderLineEdit { ProductId = 1, Name = "Kaffe, stor", Quantity = 1 }, new OrderLineEdit { ProductId = 3, Name = "Kanelsnegl", Quantity = 3 }] };
        var id = (await _device.OrderEditing.CreateAsync(order, 1, new OrderEditing.ActionCodeLookup([]))).Id;

        Assert.Contains(await _provider.GetRequiredService<SalesOrders>().WarningsAsync(id), it => it.StartsWith("Ordrens maksbeløb"));
    }

    [Fact]
    public async Task An_order_set_ready_is_in_progress()
    {
        var id = (await _device.OrderEditing.CreateAsync(new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel" },
            1, new OrderEditing.ActionCodeLookup([]))).Id;
        var orders = _provider.GetRequiredService<SalesOrders>();

        // SetReadyAsync is expected to return null, after which the order's summary state is
        // InProgress.
        Assert.Null(await orders.SetReadyAsync(id));
        Assert.Equal(Qualara.Financial.Web.ServiceClients.SalesOrderState.InProgress, (await orders.GetAsync(id))!.Summary.State);
    }

    [Fact]
    public async Task An_order_of_a_click_and_collect_type_is_collected_at_the_store_chosen()
    {
        // The first order type that supports collecting; the new order is not listed to collect
        // here until SetCollectAtAsync names unit 1.
        var type = (await _device.OrderEditing.TypesAsync()).First(it => it.SupportsCollect);
        var id = (await _device.OrderEditing.CreateAsync(new OrderEdit { TypeId = type.Id, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel" },
            1, new OrderEditing.ActionCodeLookup([]))).Id;
        var orders = _provider.GetRequiredService<SalesOrders>();
        Assert.DoesNotContain(await orders.ListAsync(null, [], new SalesOrderListFilter { ToCollectHere = true }), it => it.Id == id);

        await orders.SetCollectAtAsync(id, 1);
        // A second ordinary order made afterwards must not join the collect-here list.
        await _device.OrderEditing.CreateAsync(new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel" }, 1, new OrderEditing.ActionCodeLookup([]));

        var detail = (await orders.GetAsync(id))!;
        Assert.Equal((true, 1), (detail.SupportsCollect, detail.CollectAtUnitId));
        Assert.Equal([3, id], (await orders.ListAsync(null, [], new SalesOrderListFilter { ToCollectHere = true })).Select(it => it.Id)); // the Webshop's order 3 too
    }

    [Fact]
    public async Task An_orders_and_an_invoices_payment_links_are_each_their_own()
    {
        var invoices = _provider.GetRequiredService<Invoices>();
        var invoice = await invoices.CreateDraftAsync(1001);
        var order = (await _device.OrderEditing.CreateAsync(new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel" },
            1, new OrderEditing.ActionCodeLookup([]))).Id;
        var lists = _provider.GetRequiredService<OnlineLists>();

        Assert.Null(await invoices.SendPaymentLinkAsync(invoice));
        // One link for the invoice and one for the order of 100, each listed under its own
        // document only.
        Assert.Null(await _provider.GetRequiredService<SalesOrders>().SendPaymentLinkAsync(order, 100m));

        Assert.Equal(100m, Assert.Single(await lists.OrderPaymentLinksAsync(order)).Amount);
        Assert.Single(await lists.InvoicePaymentLinksAsync(invoice));
    }

    [Fact]
    public async Task The_unbooked_invoices_tile_leaves_out_a_booked_one()
    {
        var invoices = _provider.GetRequiredService<Invoices>();
        var booked = await invoices.CreateDraftAsync(1001);
        await invoices.CreateDraftAsync(1001);

        // Two drafts with one of them booked leave a count of 1 on the unbooked tile.
        Assert.Null(await invoices.BookAsync(booked));

        Assert.Equal(1, (await _provider.GetRequiredService<HomeTiles>().FetchAsync(HomeTileKind.UnbookedInvoices))!.Count);
    }

    [Fact]
    public async Task A_booked_invoice_is_dated_today_and_due_by_the_days_of_a_payment_term_the_store_lists()
    {
        var invoices = _provider.GetRequiredService<Invoices>();
        var id = await invoices.CreateDraftAsync(1001);

        Assert.Null(await invoices.BookAsync(id));

        var header = (await invoices.DetailAsync(id)).Header;
        var term = Assert.Single(await invoices.PaymentTermsAsync(), it => it.Identifier == header.PaymentTerm);
        // The due date is the invoice date plus the days of the payment term the header names,
        // both compared as local dates.
        Assert.Equal((DateTime.Today, DateTime.Today.AddDays(term.Days)), (header.InvoiceDate?.LocalDateTime.Date, header.DueDate?.LocalDateTime.Date));
    }

    [Fact]
    public async Task An_invoice_line_without_a_discount_has_none()
    {
        var invoices = _provider.GetRequiredService<Invoices>();
        var id = await invoices.CreateDraftAsync(1001);

        await invoices.AddLineAsync(id, 1, null, "Kaffe, stor");

        // A line added by product with no discount given reads a discount of 0.
        Assert.Equal(0m, Assert.Single((await invoices.DetailAsync(id)).Lines).Discount);
    }

    [Fact]
    public async Task A_product_card_opens_from_qualara_and_keeps_a_changed_price_which_the_next_sync_brings_to_the_register()
    {
        var cards = _provider.GetRequiredService<ProductCards>();

        Assert.Equal(35m, (await cards.LoadAsync(1)).Prices.Single(it => it.IsCurrent).Amount);
        // SetCurrentPriceAsync returns true when the change is kept; the register's snapshot shows
        // the new price only after the next sync, read by the coffee's bar code.
        Assert.True(await cards.SetCurrentPriceAsync(1, 37m));
        Assert.Equal(37m, (await cards.LoadAsync(1)).Prices.Single(it => it.IsCurrent).Amount);
        await _device.Sync.SyncNowAsync();
        Assert.Equal(37m, _provider.GetRequiredService<SnapshotCatalog>().FindByBarcode("5701234000011")!.Price);
    }

    [Fact]
    public async Task Goods_laid_in_the_stores_stock_draft_are_its_lines_with_their_products()
    {
        var drafts = _provider.GetRequiredService<StockDrafts>();
        var draft = (await drafts.ListAsync()).First(it => it.Name == "Optælling");
        // Adds two products to the draft named for counting; lines may come back in any order,
        // hence the sort by name.
        await drafts.AddAsync(draft.Id, [new StockDraftItem(1, null, 2m), new StockDraftItem(2, null, 5m)]);

        var lines = await drafts.LinesAsync(draft.Id);

        Assert.Equal([("Kaffe, stor", 2m), ("Te", 5m)], lines.Select(it => (it.Name, it.Count)).OrderBy(it => it.Name));
    }

    [Fact]
    public async Task A_stock_draft_is_listed_with_the_lines_sent_to_it()
    {
        var drafts = _provider.GetRequiredService<StockDrafts>();
        var id = (await drafts.ListAsync()).Single(it => it.Name == "Optælling").Id;

        await drafts.AddAsync(id, [new StockDraftItem(1, null, 2m), new StockDraftItem(2, null, 5m)]);

        // EntriesCount reflects the two lines sent.
        Assert.Equal(2, (await drafts.ListAsync()).Single(it => it.Id == id).EntriesCount);
    }

    [Fact]
    public async Task Products_added_to_a_label_draft_are_its_lines_with_their_names_quantities_and_bar_codes()
    {
        var labels = _provider.GetRequiredService<LabelDrafts>();
        var draft = (await labels.CreateAsync("Hylde")).Id;

        await labels.AddAsync(draft, 1, null, 2);
        await labels.AddAsync(draft, 2, null, 1);

        // Sorted by name, each line carries its product's bar code, and VariantId is null since no
        // variant was given.
        Assert.Equal([("Kaffe, stor", null, 2, "5701234000011"), ("Te", null, 1, "5701234000028")],
            (await labels.LinesAsync(draft)).Select(it => (it.Name, it.VariantId, it.Quantity, it.Barcode)).OrderBy(it => it.Name));
    }

    [Fact]
    public async Task A_created_stock_transfer_draft_is_listed()
    {
        var transfers = _provider.GetRequiredService<StockTransfers>();

        var id = await transfers.CreateDraftAsync("Til Lager Nord");

        var listed = Assert.Single(await transfers.DraftsAsync());
        Assert.Equal((id, "Til Lager Nord"), (listed.Id, listed.Name));
    }

    [Fact]
    public async Task A_line_added_to_a_transfer_draft_for_the_other_store_reads_its_product_and_price_and_counts_in_the_draft()
    {
        var transfers = _provider.GetRequiredService<StockTransfers>();
        // The destination is the one organizational unit other than unit 1 in the snapshot.
        var to = _provider.GetRequiredService<SnapshotCatalog>().OrganizationalUnits().Single(it => it.Id != 1).Id;
        var id = await transfers.CreateDraftAsync("Til Lager Nord");

        // AddAsync takes the draft object from DraftsAsync rather than its id; the line reads the
        // coffee's sales price of 35, and the draft's LineCount becomes 1.
        await transfers.AddAsync((await transfers.DraftsAsync()).Single(), 1, null, null, to, 1, 25);

        var line = Assert.Single(await transfers.LinesAsync(id));
        Assert.Equal((to, "Kaffe, stor", 35m, 1), (line.ToOrganizationalUnitId, line.Name, line.SalesPrice, (await transfers.DraftsAsync()).Single().LineCount));
    }

    [Fact]
    public async Task The_transferred_lines_of_a_draft_leave_it_for_a_sent_transfer()
    {
        var transfers = _provider.GetRequiredService<StockTransfers>();
        var id = await transfers.CreateDraftAsync("Til Lager Nord");
        foreach (var product in new[] { 1, 2 }) await transfers.AddAsync((await transfers.DraftsAsync()).Single(), product, null, null, 2, 1, 25);

        // Transferring every line id empties the draft and makes one sent transfer of two lines
        // under the draft's name.
        Assert.Null(await transfers.TransferAsync(id, (await transfers.LinesAsync(id)).Select(it => it.Id).ToList()));

        Assert.Empty(await transfers.LinesAsync(id));
        var sent = Assert.Single(await transfers.SentAsync());
        Assert.Equal(("Til Lager Nord", 2), (sent.Draft, sent.Lines));
    }

    [Fact]
    public async Task A_line_deleted_from_a_transfer_draft_leaves_it()
    {
        var transfers = _provider.GetRequiredService<StockTransfers>();
        var id = await transfers.CreateDraftAsync("Til Lager Nord");
        foreach (var product in new[] { 1, 2 }) await transfers.AddAsync((await transfers.DraftsAsync()).Single(), product, null, null, 2, 1, 25);

        // Deletes the coffee line by its id; only the tea line remains.
        await transfers.DeleteAsync((await transfers.LinesAsync(id)).Single(it => it.ProductId == 1).Id);

        Assert.Equal("Te", Assert.Single(await transfers.LinesAsync(id)).Name);
    }

    [Fact]
    public async Task A_quote_copied_as_a_revision_is_listed_as_its_revision_and_copied_as_a_new_quote_keeps_its_lines()
    {
        var quote = new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel", IsQuote = true,
            Lines = [new OrderLineEdit { ProductId = 1, Name = "Kaffe, stor", Quantity = 2 }] };
        // The quote's Id is read from the same edit object after creation, and both copies below
        // start from it.
        await _device.OrderEditing.CreateQuoteAsync(quote, 1, new OrderEditing.ActionCodeLookup([]));
        var documents = _provider.GetRequiredService<Documents>();

        var revision = await documents.CopyQuoteAsync(quote.Id!.Value, true);
        // Copying with true makes a revision listed as related to the source; copying with false
        // makes a new quote with nothing related but the same lines.
        var copy = await documents.GetAsync(DocumentKind.Quotes, await documents.CopyQuoteAsync(quote.Id.Value, false));

        Assert.Equal([revision], (await documents.GetAsync(DocumentKind.Quotes, quote.Id.Value)).Related!.Select(it => it.Id));
        Assert.Empty(copy.Related!);
        Assert.Equal(("Kaffe, stor", 2m), (copy.Lines.Single().Name, copy.Lines.Single().Quantity));
    }

    [Fact]
    public async Task A_quote_accepted_as_a_sales_order_is_accepted_and_its_other_revision_reads_so()
    {
        var quote = new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel", IsQuote = true };
        await _device.OrderEditing.CreateQuoteAsync(quote, 1, new OrderEditing.ActionCodeLookup([]));
        var documents = _provider.GetRequiredService<Documents>();
        var revision = await documents.CopyQuoteAsync(quote.Id!.Value, true);

        // Accepting the original marks it accepted and no longer discardable, while its revision
        // reads as another revision accepted.
        await documents.AcceptQuoteAsync(quote.Id.Value);

        var accepted = await documents.GetAsync(DocumentKind.Quotes, quote.Id.Value);
        Assert.Equal(("Accepteret", false), (accepted.StateName, accepted.CanDiscard));
        Assert.Equal("Anden revision accepteret", (await documents.GetAsync(DocumentKind.Quotes, revision)).StateName);
    }

    [Fact]
    public async Task A_purchase_order_ordered_is_offered_for_receiving()
    {
        var documents = _provider.GetRequiredService<Documents>();
        var id = await documents.CreatePurchaseOrderAsync(2001, "Grossisten A/S");
        await documents.AddPurchaseOrderLineAsync(id, 1, null, "Kaffe, stor", 5m);

        // Ordering is expected to return null, after which the refreshed receiving overview offers
        // the order.
        Assert.Null(await documents.OrderPurchaseOrderAsync(id));

        Assert.Contains((await _provider.GetRequiredService<GoodsReceiptService>().OverviewAsync(refresh: true)).Orders, it => it.Id == id);
    }

    [Fact]
    public async Task A_second_receipt_of_a_partly_delivered_order_starts_at_nothing_received_with_its_own_amount_and_creation_time()
    {
        var (documents, receipts, journal) = (_provider.GetRequiredService<Documents>(), _provider.GetRequiredService<GoodsReceiptService>(), _provider.GetRequiredService<JournalRunner>());
        var id = await documents.CreatePurchaseOrderAsync(2001, "Grossisten A/S");
        // Worked numbers: 5 coffees ordered at 11 each; 4 received and put in stock make the first
        // receipt's total 4 x 11 = 44, so the second expects the remaining 1, starts with no
        // quantity and totals 0.
        await documents.AddPurchaseOrderLineAsync(id, 1, null, "Kaffe, stor", 5m, 11m);
        await documents.OrderPurchaseOrderAsync(id);
        var order = (await receipts.OverviewAsync(refresh: true)).Orders.Single(it => it.Id == id);
        var first = (await receipts.CreateFromOrderAsync(order)).Receipt!;
        receipts.Receive(first, new Mobile.MobileProduct(1, null, "Kaffe, stor", "KAF-1", 11m), 4m);
        receipts.SaveCount(first);
        // The journal runner runs after saving the count and again after putting in stock;
        // FetchAsync in between reads the receipt as saved.
        await journal.RunAsync();
        receipts.PutInStock((await receipts.FetchAsync(first.Id))!);
        await journal.RunAsync();

        var second = (await receipts.CreateFromOrderAsync(order)).Receipt!;

        Assert.Equal((null, 1m), (second.Lines.Single().Quantity, second.Lines.Single().Expected));
        var rows = (await receipts.ArchiveAsync()).Where(it => it.Id == first.Id || it.Id == second.Id).OrderBy(it => it.Id).ToList();
        Assert.Equal([44m, 0m], rows.Select(it => it.TotalAmount));
        // Rows are ordered by id, and the later receipt must carry the later creation time.
        Assert.True(rows[1].CreatedAt > rows[0].CreatedAt);
    }

    [Fact]
    public async Task A_task_created_with_a_time_shows_in_the_calendar_of_its_day()
    {
        var calendar = _provider.GetRequiredService<TaskCalendar>();
        var day = DateOnly.FromDateTime(DateTime.Today);
        // 10:00 local time today; the task must be the one item in the period from today to
        // tomorrow and start at that instant.
        var at = new DateTimeOffset(day.ToDateTime(new TimeOnly(10, 0)));
        await calendar.CreateAsync((await calendar.TaskTypesAsync()).Single(), new NewCalendarTask(1, "Montering", "", at, 60, false, 0));

        var item = (await calendar.PeriodAsync(day, day.AddDays(1), [])).Items.Single();

        Assert.Equal(("Montering", at), (item.Title, item.From));
    }

    [Fact]
    public async Task A_new_journal_takes_the_stores_number_series_and_is_listed()
    {
        var books = _provider.GetRequiredService<PostingDrafts>();
        var (series, types) = await books.DraftChoicesAsync();

        // The store has exactly one number series, and the first draft type is taken; the new
        // journal is then the only draft listed.
        var id = await books.CreateDraftAsync(new DraftForm { Name = "Kasse", Identifier = "K", NumberSeriesId = Assert.Single(series).Id, DraftTypeId = types[0].Id });

        var made = Assert.Single(await books.DraftsAsync());
        Assert.Equal((id, "Kasse", series[0].Id), (made.Id, made.Name, made.NumberSeriesId));
    }

    [Fact]
    public async Task A_card_terminal_set_up_with_a_worldline_integration_takes_its_keys()
    {
        var terminal = _provider.GetRequiredService<CardTerminal>();
        // A second integration is created first so that the choice between them is exercised; the
        // secrets store must then hold the chosen one's key and secret.
        await terminal.CreateIntegrationAsync("Anden butik", "other-key", "other-secret");
        var integration = await terminal.CreateIntegrationAsync("Worldline", "integration-key", "secret");

        await terminal.ConfigureAsync("127.0.0.1", integration, apiVersion2: true);

        var secrets = _provider.GetRequiredService<IDeviceSecrets>();
        Assert.Equal((true, "Worldline", "integration-key", "secret"), (terminal.IsConfigured, terminal.IntegrationName,
            await secrets.GetAsync("worldline_integration_key"), await secrets.GetAsync("worldline_secret_key")));
    }

    [Fact]
    public async Task A_card_terminal_set_up_after_softpay_takes_the_payments_instead()
    {
        var terminal = _provider.GetRequiredService<CardTerminal>();
        // Configuring the network terminal after ConfigureSoftpayAsync turns IsSoftpay off; the
        // description joins the integration name and the terminal address.
        await terminal.ConfigureSoftpayAsync(new SoftpaySettings("integrator", "merchant", "secret", IsSandbox: false));
        var integration = await terminal.CreateIntegrationAsync("Worldline", "integration-key", "secret");

        await terminal.ConfigureAsync("127.0.0.1", integration, apiVersion2: true);

        Assert.Equal((false, "Worldline · 127.0.0.1"), (terminal.IsSoftpay, terminal.Description));
    }

    [Fact]
    public async Task A_report_of_the_print_menu_is_printed_to_the_pdf_folder()
    {
        var reports = _provider.GetRequiredService<ReportPrints>();
        // Takes the report by that name from the print menu and renders it with a date argument.
        var report = (await reports.PrintMenuAsync()).SelectMany(it => it.Reports).First(it => it.Name == "Dagens salg");

        var document = await reports.RenderAsync(report.Id, report.Name, [new ReportArgument("date", Qualara.Reports.Web.ServiceClients.ReportParameterKind.DateTime, new DateTime(2026, 12, 13))]);

        Assert.Null(await _provider.GetRequiredService<LogicalPrinters>().PrintAsync(document));
        // The folder printer is expected to have written exactly one file; Latin-1 maps each byte
        // to one char, so the header, the title as a PDF string and the date can be searched as
        // text.
        var pdf = Encoding.Latin1.GetString(File.ReadAllBytes(Directory.GetFiles(Path.Combine(_folder, "pdf")).Single()));
        Assert.StartsWith("%PDF", pdf);
        Assert.Contains("(Dagens salg)", pdf);
        Assert.Contains("2026-12-13", pdf);
    }

    [Fact]
    public async Task A_guest_signs_up_on_the_phone_page_and_is_put_on_the_sale()
    {
        var self = _provider.GetRequiredService<CustomerSelfService>();
        var sale = NewSale();
        // The identified customer is handed to the sale through the event; Update with an open
        // sale and no customer is what brings up the phone page.
        self.CustomerIdentified += sale.SetCustomer;
        self.Configure(SelfServiceMode.Phone, null);
        self.Update(saleOpen: true, hasCustomer: false, "Main");
        using var phone = new HttpClient();
        while (self.View?.Url is null) await Task.Delay(50);

        // After polling until the page has a URL, the page serves a form, and posting it signs the
        // guest up.
        Assert.Contains("<form", await phone.GetStringAsync(self.View.Url));
        await phone.PostAsync(self.View.Url, new FormUrlEncodedContent(new Dictionary<string, string>
            { ["phone"] = "40506070", ["name"] = "Karen Blixen", ["email"] = "karen@example.dk" }));
        // Waits up to 100 x 50 ms for the sale to get its customer.
        for (var wait = 0; sale.Customer is null && wait < 100; wait++) await Task.Delay(50);

        Assert.Equal(("Karen Blixen", "karen@example.dk"), (sale.Customer?.Name, sale.Customer?.Email));
    }

    [Fact]
    public async Task Screen_settings_saved_for_the_store_read_back_each_and_leave_the_day_closes_setting_as_it_was()
    {
        var screens = _provider.GetRequiredService<ScreenSettings>();
        // The first two register settings are a bool and an int, each saved for unit 1 and read
        // back.
        var (startDialog, timeout) = (ScreenSettingSets.Register[0], ScreenSettingSets.Register[1]);
        await screens.SaveAsync(new ScreenSettingValue(startDialog, true, null), 1);
        await screens.SaveAsync(new ScreenSettingValue(timeout, false, 30), 1);

        var read = await screens.LoadAsync([startDialog, timeout], 1);
        Assert.Equal((true, 30), (read[0].Bool, read[1].Int));
        // Reads the day-close cash calculation setting straight from the settings client for
        // organizational unit 1, to check that the saves above left it at 3.
        var closing = await _device.Online.Session.CallAsync(async clients => (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
            { CategorySystemName = "Settlement", SettingSystemNames = ["TotalCashCalculationKind"], LevelId = new LevelId { Id = 1, TypeSystemName = "OrganizationalUnit" } })).UnwrapValue(), "test");
        Assert.Equal(3, closing.Single().IntValue);
    }

    [Fact]
    public async Task The_budget_of_today_reads_the_completed_sales_passed_on_against_the_stores_daily_budget()
    {
        foreach (var amount in new[] { 50m, 30m })
        {
            var sale = NewSale();
            sale.AddPayment(PaymentKind.Cash, amount, "Kontant", "cash");
            sale.Complete();
        }
        await _device.Sync.SyncNowAsync();

        // Both sales are one bun at 30, so the actual is 60 although 80 was tendered.
        var today = (await _provider.GetRequiredService<RevenueBudget>().FetchAsync(false, DateOnly.FromDateTime(DateTime.Now)))!.Rows[0];
        Assert.Equal((60m, 2500m), (today.Actual, today.Budget)); // two sales of 30,00
    }

    [Fact]
    public async Task The_register_offers_the_users_selling_on_the_signed_in_ones_behalf_and_karin_signs_in_with_her_pin_only()
    {
        // Operators are refreshed online before reading; the second is checked with a right and a
        // wrong pin.
        await _device.Online.RefreshPermissionsAsync();

        Assert.Equal(["Demo user", "Karin"], _device.Online.Operators.Select(it => it.Name));
        var karin = _device.Online.Operators[1];
        Assert.Equal((true, false), (DeviceIdentity.IsPinCorrect(karin, "1234"), DeviceIdentity.IsPinCorrect(karin, "0000")));
    }

    [Fact]
    public async Task The_assistant_answers_a_question_in_its_chat_and_improves_a_text()
    {
        var assistant = _provider.GetRequiredService<Assistant>();

        var answer = await assistant.SendAsync(await assistant.CreateChatAsync(), " Hvad sælger bedst? ", CancellationToken.None);

        Assert.Equal(("Du skrev: Hvad sælger bedst?", null), (answer.Text, answer.Error));
        Assert.Equal("Kaffen er god. Den er varm.", await assistant.ImprovePlainTextAsync("kaffen  er god. den er varm"));
    }

    [Fact]
    public async Task A_lent_out_sale_has_its_lend_out_sheet_with_its_lines_and_a_completed_sale_none()
    {
        var completed = NewSale();
        completed.AddPayment(PaymentKind.Cash, 30m, "Kontant", "Cash");
        completed.Complete();
        var loan = NewSale();
        loan.SetCustomer(_provider.GetRequiredService<SnapshotCatalog>().FindCustomer(1001));
        // A lend-out sale for customer 1001 with no payment, after a cash sale; sale 2's sheet has
        // a title line and the bun at 30,00, while sale 1, completed, has no sheet.
        loan.CompleteAsLendOut();
        await _device.Sync.SyncNowAsync();
        var history = _provider.GetRequiredService<SalesHistory>();

        var sheet = await history.LendOutSheetAsync(2);
        Assert.Contains("Udlånsseddel", sheet[0]);
        Assert.Contains(sheet, line => line.StartsWith("1 x ") && line.EndsWith("30,00"));
        Assert.Empty(await history.LendOutSheetAsync(1));
    }

    [Fact]
    public async Task A_notification_of_the_store_is_listed_by_its_type_until_completed()
    {
        var notifications = _provider.GetRequiredService<Notifications>();

        // RefreshAsync loads one group holding one notification; completing that group empties the
        // list.
        await notifications.RefreshAsync();
        Assert.Equal(("Ny webshopordre", 1), (Assert.Single(notifications.Groups).Name, notifications.Count));
        await notifications.CompleteAsync(notifications.Groups[0]);
        Assert.Empty(notifications.Groups);
    }

    [Fact]
    public async Task A_picture_and_two_bar_codes_added_to_kaffe_are_on_its_card_apart_and_a_bar_code_removed_is_gone()
    {
        var cards = _provider.GetRequiredService<ProductCards>();
        await _provider.GetRequiredService<ProductPictures>().AddAsync(1, "kaffe.png", "image/png", [1, 2, 3]);
        await cards.AddBarcodeAsync(1, "5790000000011");
        await cards.AddBarcodeAsync(1, "5790000000028");
        // The card loaded here is kept; after the removal it still lists three bar codes, while a
        // fresh load lists two.
        var card = await cards.LoadAsync(1);
        await cards.RemoveBarcodeAsync(1, card.Barcodes.Single(it => it.Code == "5790000000011").Id);

        Assert.Single(card.ImageIds);
        Assert.Equal(["5701234000011", "5790000000011", "5790000000028"], card.Barcodes.Select(it => it.Code));
        Assert.Equal(["5701234000011", "5790000000028"], (await cards.LoadAsync(1)).Barcodes.Select(it => it.Code));
    }

    [Fact]
    public async Task A_supplier_added_to_kaffe_with_its_number_and_price_is_listed_again_on_reopening_a_price_change_kept_and_no_merge_listed()
    {
        var editor = _provider.GetRequiredService<ProductEditor>();
        var before = await editor.LoadAsync(1);
        // Adds a supplier row with id 0 to the loaded product; the second save changes only the
        // cost price of the reloaded row, so a final load shows one supplier at 7.5.
        await editor.SaveAsync(before, before with { Suppliers = [new SupplierRow(0, 2001, "Grossisten A/S", "GR-KAF-500", 8m, true)] }, null, null);
        var added = await editor.LoadAsync(1);
        await editor.SaveAsync(added, added with { Suppliers = [added.Suppliers[0] with { CostPrice = 7.5m }] }, null, null);

        var supplier = Assert.Single(added.Suppliers);
        Assert.Equal(("Grossisten A/S", "GR-KAF-500", 8m, true), (supplier.Supplier, supplier.Identifier, supplier.CostPrice, supplier.IsMain));
        Assert.Equal(7.5m, Assert.Single((await editor.LoadAsync(1)).Suppliers).CostPrice);
        Assert.Empty(await editor.MergesAsync(1));
    }

    [Fact]
    public async Task A_part_added_to_a_composed_product_is_listed_by_its_products_name()
    {
        var composed = _provider.GetRequiredService<ComposedProducts>();
        // Adds product 2 as a part of product 1, with quantity 1; the part is listed by its own
        // product's name.
        await composed.AddAsync(1, 2, null, 1);

        Assert.Equal("Te", Assert.Single(await composed.ListAsync(1)).Name);
    }

    [Fact]
    public async Task A_note_is_listed_on_the_order_it_was_written_on_only()
    {
        var notes = _provider.GetRequiredService<EntityNotes>();
        // Notes are keyed by entity name, id and key text, so another order sees none.
        await notes.AddAsync(new NoteOwner("Financial.SalesOrder", 1, "1"), "Ring til kunden", "");

        Assert.Equal("Ring til kunden", Assert.Single(await notes.ListAsync(new NoteOwner("Financial.SalesOrder", 1, "1"))).Subject);
        Assert.Empty(await notes.ListAsync(new NoteOwner("Financial.SalesOrder", 2, "2")));
    }

    [Fact]
    public async Task The_purchase_assistant_reads_a_products_minimum_stock_from_the_sync_servers_catalog()
    {
        // An empty scope is passed, and product 2's minimum and maximum are read from the result.
        var te = (await _provider.GetRequiredService<PurchaseAssistant>().ScopeAsync([])).Single(it => it.ProductId == 2);

        Assert.Equal((10m, 30m), (te.Min, te.Max));
    }

    [Fact]
    public async Task A_task_icon_whose_fetch_failed_offline_is_fetched_once_back_online()
    {
        // Signed in as demo, so that coming back online (its check of the user) keeps the register signed in.
        Assert.Null(await _device.Online.Session.LogInAsync(_gateway.Urls.Single(), "demo", "demo", "demo"));
        // Uploads an SVG as a media item and uses its id as the icon; offline the fetch reports
        // false, and back online it reports true and the icon is known as a data URI.
        var id = await _device.Online.Session.CallAsync(async clients => (await clients.Resolve<Qualara.Media.Web.ServiceClients.IMediaItemApiServiceAsyncClient>()
            .CreateMediaItemAndUploadAsync(new Qualara.Media.Web.ServiceClients.CreateMediaItemAndUploadCommand
                { FileName = "icon.svg", MediaItemName = "icon", MediaType = "image/svg+xml", FileRepresentation = new MemoryStream("<svg/>"u8.ToArray()) })).UnwrapValue(), "test");
        var icons = _provider.GetRequiredService<TaskIcons>();
        await _device.Online.Session.SetSimulateOfflineAsync(true);
        Assert.False(await icons.FetchAsync([id]));
        await _device.Online.Session.SetSimulateOfflineAsync(false);

        Assert.True(await icons.FetchAsync([id]));
        Assert.StartsWith("data:", icons.Known(id));
    }
}
