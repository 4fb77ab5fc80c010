/*
 * Builds and starts a GatewayApp on a loopback port for each test, posts JSON to its api routes
 * the way the service clients do, and unwraps the "value" inside each answer's "errorOrValue".
 * Each test first writes through create routes, booking routes or "kept/pos/sale", then checks
 * what the read routes answer. The reads cover range filters on order and invoice pages, exchange
 * rates by date, draft lines and their count, the revenue summary and stock, product accounts, bar
 * code lookups and product pages. The app is built in InitializeAsync and disposed in
 * DisposeAsync, which xUnit runs around every test.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>What the gateway stand-in answers from what it keeps, in the shapes of the service clients' return types, posted to
/// as they post (its data file, user "demo"): sales order 1 of 70,00, purchase invoice KF-1 of −9,00, EUR at 746 from
/// 1 January 2026, booked invoice 1 of 65,00 on 1 December 2026, Kaffe (1, KAF-1, cost 8, 25 % VAT).</summary>
public sealed class ReadTests : IAsyncLifetime
{
    /// <summary>
    /// Both fields are set in InitializeAsync, which xUnit runs before each test, so the null! only
    /// quiets the nullable check.
    /// </summary>
    private WebApplication _gateway = null!;
    private HttpClient _http = null!;

    public async Task InitializeAsync()
    {
        // Port 0 lets the system pick a free port, so several apps can run at once; the port
        // actually bound is read back from Urls after start.
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", "../../../../.."]);
        await _gateway.StartAsync();
        // Single expects exactly one bound address, the one given by --urls.
        _http = new HttpClient { BaseAddress = new Uri(_gateway.Urls.Single()) };
    }

    public async Task DisposeAsync()
    {
        _http.Dispose();
        await _gateway.DisposeAsync();
    }

    /// <summary>
    /// Reads the whole answer as a JSON object whatever its status code and returns
    /// errorOrValue.value. The result is null when "value" is absent or JSON null, and a missing
    /// "errorOrValue" throws.
    /// </summary>
    private async Task<JsonNode?> Post(string route, object body) =>
        (await (await _http.PostAsJsonAsync("api/" + route, body)).Content.ReadFromJsonAsync<JsonObject>())!["errorOrValue"]!["value"];

    /// <summary>
    /// Takes the "entries" of a page answer and reads each entry's "id" as int. The id comes from
    /// the entry itself or, when entity is given, from its property of that name, as the purchase
    /// invoice page below nests each invoice under "purchaseInvoice".
    /// </summary>
    private async Task<int[]> Ids(string route, object body, string? entity = null) =>
        (await Post(route, body))!["entries"]!.AsArray().Select(it => (int)(entity is null ? it : it![entity])!["id"]!).ToArray();

    [Fact]
    public async Task A_bare_range_keeps_what_holds_a_value_in_it_under_its_name_or_as_its_amount()
    {
        // Two more sales orders of one unit each, at 95 and 145, beside the data file's order of
        // 70,00.
        foreach (var price in new[] { 95, 145 })
            await Post("financial/salesOrder/createSalesOrder", new { salesOrderItems = new[] { new { quantity = 1, price } } });
        await Post("financial/purchaseInvoice/createPurchaseInvoice", new { purchaseInvoiceItems = new[] { new { quantity = 5, price = 8 } } });

        // Only the order at 145 lies in 100 to 200, and the test expects it as id 5.
        Assert.Equal(new[] { 5 }, await Ids("financial/salesOrder/getSalesOrdersPage", new { total = new { value = new { from = 100, to = 200 } } }));
        // A null 'from' leaves the range open below, so only the 'to' instant bounds the creation
        // time; ids 1 to 3 are expected.
        Assert.Equal(new[] { 1, 2, 3 }, await Ids("financial/salesOrder/getSalesOrdersPage", new { createdAt = new { value = new { from = (string?)null, to = "2026-12-14T12:00:00+01:00" } } }));
        // An open 'to' keeps every invoice with at least 0.01 remaining. KF-1 at −9,00 drops out,
        // and only id 2 is expected.
        Assert.Equal(new[] { 2 }, await Ids("financial/purchaseInvoice/getPurchaseInvoicesPage", new { remainingFilter = new { value = new { from = 0.01, to = (decimal?)null } } }, "purchaseInvoice"));
    }

    [Fact]
    public async Task The_exchange_rate_on_a_date_is_the_newest_kept_from_on_or_before_it()
    {
        // Adds a second rate for currency 2: 750, from a later day than the kept 746.
        await Post("accounting/exchangeRate/createExchangeRate", new { currency = new { id = 2 }, fromDate = "2026-12-20T00:00:00+01:00", rate = 750 });
        // Answers the whole result, so both the rate under "value" and the "resultCode" can be
        // read.
        async Task<JsonNode?> Rate(string date, int currency) => await Post("accounting/currencyConvert/getExchangeRateForDate", new { date, foreignCurrencyId = currency });

        // A date between the two from-dates still reads the older 746.
        Assert.Equal(746m, (decimal)(await Rate("2026-12-15T00:00:00+01:00", 2))!["value"]!["rate"]!);
        // The day after the new from-date reads 750, the newer of the two.
        Assert.Equal(750m, (decimal)(await Rate("2026-12-21T00:00:00+01:00", 2))!["value"]!["rate"]!);
        // A date before every kept rate for currency 2 finds none.
        Assert.Equal(1, (int)(await Rate("2025-12-31T00:00:00+01:00", 2))!["resultCode"]!); // NotFound
        // Currency 1 also answers resultCode 1 on a date where currency 2 has a rate.
        Assert.Equal(1, (int)(await Rate("2026-12-15T00:00:00+01:00", 1))!["resultCode"]!);
    }

    [Fact]
    public async Task A_stock_drafts_line_reads_its_products_number_and_vat_rate_and_once_booked_is_no_longer_counted()
    {
        // Puts two of product 1 on draft 1 through a new appendix, with prices but with no product
        // number or VAT rate.
        await Post("inventory/stockDraftEntry/createStockAppendixWithDraftEntries", new { stockAppendixSource = new { stockDraftId = 1 },
            stockDraftEntrySources = new[] { new { productId = 1, count = 2, salesPrice = 35, costPrice = 8 } } });
        // Reads stockDraftEntriesCount of draft 1 from the list of all drafts; Single throws when
        // draft 1 is missing or listed twice.
        async Task<int> Lines() => (int)(await Post("inventory/stockDraft/getAllStockDraftsInfo", new { }))!.AsArray().Single(it => (int)it!["stockDraft"]!["id"]! == 1)!["stockDraftEntriesCount"]!;

        var line = (await Post("inventory/stockDraftEntry/getStockDraftEntries", new { stockDraftId = 1 }))!.AsArray().Single()!;
        // KAF-1 and 25 come from product 1 in the data, not from the posted line. No variant was
        // posted, so productVariant is absent or null.
        Assert.Equal(("KAF-1", 25m, null), ((string?)line["product"]!["identifier"], (decimal?)line["salesPriceVatRate"], line["productVariant"]));
        Assert.Equal(1, await Lines());
        // Booking draft 1 takes its one line out of the count, from 1 to 0.
        await Post("inventory/stockDraft/bookStockDraftEntries", new { stockDraftId = 1 });
        Assert.Equal(0, await Lines());
    }

    [Fact]
    public async Task The_revenue_counts_a_sales_own_total_the_invoices_where_asked_and_its_margin_and_stock_reads_its_location()
    {
        // The same instant serves as the sale's transaction date and as the summary date, so the
        // sale falls in the month up to that day.
        var day = new DateTimeOffset(2026, 12, 15, 12, 0, 0, TimeSpan.FromHours(1));
        // Posts one sale straight to "kept/pos/sale": total 165, 100 after discount, and a line of
        // two of product 1 at 100 gross with 25 % VAT plus one of product 7 as a supplement.
        await _http.PostAsJsonAsync("kept/pos/sale", new JsonArray(new JsonObject { ["state"] = 3, ["organizationalUnitId"] = 1, ["transactionDate"] = day, ["total"] = 165, ["totalWithDiscount"] = 100,
            ["lines"] = new JsonArray(new JsonObject { ["productId"] = 1, ["quantity"] = 2, ["amount"] = 100, ["vatRate"] = 25,
                ["supplements"] = new JsonArray(new JsonObject { ["ProductId"] = 7, ["Quantity"] = 1 }) }), // Flødeskum, cost 1
            ["items"] = new JsonArray(new JsonObject { ["inventoryData"] = new JsonObject { ["productId"] = 1 }, ["quantity"] = 2, ["amount"] = 100 }) }));
        // Reads the month-to-current-day item of the revenue summary for unit 1, with
        // revenueSources choosing what is counted.
        async Task<JsonNode> Month(int sources) => (await Post("pointOfSale/revenueBudget/getRevenueBudgetSummary", new { date = day, stockOuIds = new[] { 1 }, revenueSources = sources }))!["value"]!["monthToCurrentDaySummaryItem"]!["value"]!;

        var sales = await Month(1);
        // 100 gross at 25 % VAT is 100 / 1.25 = 80 net. The cost is 2 × (8 + 1) = 18, so the
        // margin is 62 / 80 = 77.5 %.
        Assert.Equal((100m, 77.5m), ((decimal)sales["actualAmount"]!, (decimal)sales["dgInPercent"]!)); // (80 − 2 × (8 + 1)) of 80
        // Sources 3 counts more: the expected 165 is the 100 of sources 1 plus 65, the booked
        // invoice in the data.
        Assert.Equal(165m, (decimal)(await Month(3))["actualAmount"]!);
        var stock = (await Post("inventory/stockSummary/getProductAvailabilityOverview", new { productId = 1 }))!["value"]!["availabilityOverviewItems"]!.AsArray().Single()!;
        // Location 1 reads −2, because the two sold units leave stock where none was booked.
        Assert.Equal((1, -2m), ((int)stock["locationId"]!, (decimal)stock["available"]!));
    }

    [Fact]
    public async Task The_datas_products_read_the_accounts_they_are_booked_on()
    {
        var products = (await Post("inventory/product/getProductInfos", new { ids = new[] { 2, 5, 6, 7 }, organizationUnitId = 1 }))!.AsArray();

        // Each product must read 5700 for both stock accounts and 2000 for cost of sales. Joining
        // the three into one string shows all of them in a single failure message.
        Assert.All(products, it => Assert.Equal("5700 5700 2000", $"{it!["additionStockAccountNumber"]} {it["subtractionStockAccountNumber"]} {it["costOfSalesAccountNumber"]}"));
    }

    [Fact]
    public async Task A_kept_bar_code_reads_its_product_with_its_stock_and_an_unknown_one_none()
    {
        // The unit is wrapped in an object with "value".
        var found = (await Post("inventory/inventoryBarCode/getInventoryBarCodeData", new { barCode = "5701234000011", organizationalUnitId = new { value = 1 } }))!["value"]!;
        // Product 1 reads its number, a sales price of 35 and an available count of 0, as nothing
        // is booked in this test.
        Assert.Equal((1, "KAF-1", 35m, 0m), ((int)found["product"]!["id"]!, (string?)found["product"]!["productIdentifier"], (decimal)found["product"]!["salesPrice"]!,
            (decimal)found["product"]!["stockAvailableCount"]!["value"]!));
        // An unknown code, posted with no unit, answers resultCode 1.
        Assert.Equal(1, (int)(await Post("inventory/inventoryBarCode/getInventoryBarCodeData", new { barCode = "1234" }))!["resultCode"]!); // NotFound
    }

    [Fact]
    public async Task A_product_page_entry_always_reads_its_product_with_its_stock_also_one_whose_data_holds_no_field_of_it()
    {
        await Post("inventory/stockDraftEntry/createStockAppendixWithDraftEntries", new { stockAppendixSource = new { stockDraftId = 1 },
            stockDraftEntrySources = new[] { new { productId = 8, count = 3, organizationalUnitId = 1 } } });
        await Post("inventory/stockDraft/bookStockDraftEntries", new { stockDraftId = 1 }); // Espressomaskine (ESP-1): 3 put in stock at Main

        // Asks for the product page with properties for unit 1 only.
        var page = (await Post("inventory/product/getProductPage", new { organizationalUnitPropertiesRequest = new { organizationalUnitIds = new[] { 1 } } }))!["entries"]!.AsArray();
        // The ?. lets entries without a product be passed over instead of throwing.
        var entry = page.Single(it => (string?)it!["product"]?["identifier"] == "ESP-1")!;
        // Product 8 reads id 8 and the 3 booked above as available in the first unit's properties.
        Assert.Equal((8, 3m), ((int)entry["product"]!["id"]!, (decimal)entry["organizationalUnitProperties"]!["value"]![0]!["availability"]!["value"]!["availableCount"]!));
    }
}
