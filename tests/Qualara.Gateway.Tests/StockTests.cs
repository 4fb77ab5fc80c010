/*
 * Runs a GatewayApp per test and checks stock rules through inventory routes. It covers booking
 * regulation draft 1 and count draft 2, and transfers between Main (unit 1) and Lager Nord (unit
 * 2) with their receiving drafts 4 and 3. It also covers a completed sale, adding products by
 * stock count, merging, cost price tools, attachments, reverting, resetting uncounted products,
 * rejecting a transfer and validation. Post sends routes containing "Tasks/" under api/financial
 * and all others under api/inventory. Available reads one product's available count at one unit,
 * or 0 when that unit is not listed.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The gateway stand-in's stock rules (Stock.cs) and Min dag's task for logging work, with the data file it ships with: Kanelsnegl (3), Kaffe (1), Te (2), Gavekort (4, the gift card type's product);
/// drafts Optælling (1, a regulation at Main), Status (2, a count at Main), Intern overførsel (3, Lager Nord's; 4, Main's).</summary>
public sealed class StockTests : IAsyncLifetime
{
    private WebApplication _gateway = null!;
    private readonly HttpClient _http = new();

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", ""]);
        await _gateway.StartAsync();
        _http.BaseAddress = new Uri(_gateway.Urls.Single());
    }

    public async Task DisposeAsync() => await _gateway.DisposeAsync();

    /// <summary>
    /// string.Contains is ordinal and case-sensitive, so of the routes below only the
    /// salesOrderTasks ones go under api/financial.
    /// </summary>
    private async Task<JsonNode?> Post(string route, object body) =>
        (await (await _http.PostAsJsonAsync(route.Contains("Tasks/") ? "api/financial/" + route : "api/inventory/" + route, body)).Content.ReadFromJsonAsync<JsonObject>())?["errorOrValue"]?["value"];

    /// <summary>
    /// Posts the given line sources together for the given draft.
    /// </summary>
    private Task<JsonNode?> Lines(int draft, params object[] lines) => Post("stockDraftEntry/createStockAppendixWithDraftEntries",
        new { stockAppendixSource = new { stockDraftId = draft }, stockDraftEntrySources = lines });

    /// <summary>
    /// A null anywhere on the way, or no item for the unit, reads as 0; FirstOrDefault takes the
    /// first item listed for the unit.
    /// </summary>
    private async Task<decimal> Available(int product, int unit) =>
        (decimal?)(await Post("stockSummary/getProductAvailabilityOverview", new { productId = product }))?["value"]?["availabilityOverviewItems"]?.AsArray()
            .FirstOrDefault(it => (int?)it?["organizationalUnitId"] == unit)?["available"] ?? 0;

    [Fact]
    public async Task A_count_draft_books_the_counted_less_the_stock_kept()
    {
        await Lines(1, new { productId = 3, count = 5, organizationalUnitId = 1 });
        // Draft 1 regulates Kanelsnegl by 5 at Main, and the booking answer's code is 1.
        Assert.Equal(1, (int?)(await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 1 }))?["code"]); // Started
        // The count draft states 37 Kanelsnegl, so it books 37 − 5 = 32 on top of the 5.
        await Lines(2, new { productId = 3, count = 37, organizationalUnitId = 1 });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2 });

        // Stock equals the counted 37.
        Assert.Equal(37, await Available(3, 1));
        var history = (await Post("inventoryEntry/getInventoryEntryInfoPage", new { productId = 3 }))!["entries"]!.AsArray();
        // The history lists the count's 32 before the regulation's 5.
        Assert.Equal([32m, 5m], history.Select(it => (decimal)it!["count"]!));
    }

    [Fact]
    public async Task A_transfer_to_Main_leaves_the_sender_and_arrives_where_its_line_is_booked()
    {
        // A line on transfer draft 9 for 2 Te from Lager Nord to Main.
        var line = (int)(await Post("stockTransfer/createStockTransferEntry", new { stockTransferDraftId = 9, count = 2, sourceOrganizationalUnitId = 2,
            destinationOrganizationalUnitId = 1, stockItem = new { productId = 2 } }))!["id"]!;
        // Sending takes the 2 out of the sender at once, leaving −2 at unit 2.
        await Post("stockTransfer/createStockTransfer", new { criteria = new { stockTransferDraftId = 9, entryIds = new[] { line } } });
        Assert.Equal(-2, await Available(2, 2));

        // The receiver gains the 2 only when Main's receiving draft 4 is booked.
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 4 });
        Assert.Equal(2, await Available(2, 1));
    }

    [Fact]
    public async Task An_item_sent_to_Lager_Nord_is_its_own_once_its_line_is_booked_there()
    {
        // Instance 1 of Kaffe is sent from Main to Lager Nord.
        var line = (int)(await Post("stockTransfer/createStockTransferEntry", new { stockTransferDraftId = 9, count = 1, sourceOrganizationalUnitId = 1,
            destinationOrganizationalUnitId = 2, stockItem = new { productId = 1, instanceId = 1 } }))!["id"]!;
        await Post("stockTransfer/createStockTransfer", new { criteria = new { stockTransferDraftId = 9, entryIds = new[] { line } } });
        // Booking Lager Nord's draft 3 makes owner actor 2 hold the instance, so the page filtered
        // on that owner lists only SN-1.
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 3 });

        var owned = (await Post("productInstance/getProductInstancePage", new { currentOwnerActorIds = new[] { 2 } }))!["entries"]!.AsArray();
        Assert.Equal("SN-1", (string?)owned.Single()!["serialNumber"]);
    }

    [Fact]
    public async Task A_completed_sale_takes_its_sold_lines_out_of_stock_but_not_its_gift_cards()
    {
        // A sale in state 3 of one Gavekort and two Te, posted straight to "kept/pos/sale".
        await _http.PostAsJsonAsync("kept/pos/sale", new[] { new { id = 70, identifier = "70", state = 3, organizationalUnitId = 1,
            items = new[] { new { inventoryData = new { productId = 4 }, quantity = 1 }, new { inventoryData = new { productId = 2 }, quantity = 2 } } } });

        // Gavekort, the gift card type's product, stays at 0, while Te goes to −2.
        Assert.Equal((0m, -2m), (await Available(4, 1), await Available(2, 1)));
    }

    [Fact]
    public async Task Products_added_with_their_stock_count_are_lines_of_the_draft()
    {
        // Te is regulated to 4 at Main and booked.
        await Lines(1, new { productId = 2, count = 4, organizationalUnitId = 1 });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 1 });
        // useStockCount sets each added line's count to the product's stock: Te 4, and Kaffe 0
        // with nothing booked.
        await Post("stockDraft/addProductsToStockDraft", new { stockDraftId = 2, filter = new { ids = new[] { 2, 1 } }, useStockCount = true });

        var lines = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 2 }))!.AsArray();
        // Order sorts by product id, so Kaffe's (1, 0) comes first although Te was asked for
        // first.
        Assert.Equal([(1, 0m), (2, 4m)], lines.Select(it => ((int)it!["product"]!["id"]!, (decimal)it["count"]!)).Order());
    }

    [Fact]
    public async Task A_product_added_with_its_stock_count_reads_its_location_prices_and_appendix_as_one_added_by_hand()
    {
        // Adds only Te to draft 2 by its stock count, with nothing booked in this test.
        await Post("stockDraft/addProductsToStockDraft", new { stockDraftId = 2, filter = new { ids = new[] { 2 } }, useStockCount = true });

        var line = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 2 }))!.AsArray().Single()!;
        // The line reads location 1, cost 4, sales price 25 and appendix 1, as a line posted by
        // hand would.
        Assert.Equal((1, 4m, 25m, 1), ((int)line["productLocationId"]!, (decimal)line["costPrice"]!, (decimal)line["salesPrice"]!, (int)line["appendix"]!["appendixNo"]!)); // Lager; Te
    }

    [Fact]
    public async Task Merging_a_draft_sums_the_lines_of_one_product()
    {
        // Kanelsnegl on two lines, 2 and 4, and Kaffe 1, all at location 1.
        await Lines(1, new { productId = 3, count = 2, productLocationId = 1 }, new { productId = 3, count = 4, productLocationId = 1 }, new { productId = 1, count = 1, productLocationId = 1 });
        await Post("stockDraft/mergeStockDraft", new { stockDraftId = 1 });

        var lines = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 1 }))!.AsArray();
        // Merged, Kanelsnegl reads 2 + 4 = 6 and Kaffe reads 1, in the order the products first
        // appear.
        Assert.Equal([6m, 1m], lines.Select(it => (decimal)it!["count"]!));
    }

    [Fact]
    public async Task Editing_the_cost_prices_counts_the_drafts_lines()
    {
        // Three lines, two of them Kanelsnegl, with neither a location nor a unit.
        await Lines(1, new { productId = 3, count = 2 }, new { productId = 3, count = 4 }, new { productId = 1, count = 1 });

        // The count is of lines, 3, not of products, 2.
        Assert.Equal(3, (int?)await Post("stockDraft/getResetStockCostPricesEntriesCount", new { stockDraftId = 1 }));
    }

    [Fact]
    public async Task A_products_attachment_is_asked_for_by_the_product()
    {
        // An attachment posted with ownerId 1 and ownerKind 1.
        await Post("inventoryAttachment/createInventoryAttachment", new { ownerId = 1, ownerKind = 1, fileName = "manual.txt", documentTypeId = 1 });

        // It is listed when product 1 is asked for.
        var listed = (await Post("inventoryAttachment/getInventoryAttachmentsByProduct", new { productId = 1 }))!.AsArray();
        Assert.Equal(["manual.txt"], listed.Select(it => (string?)it!["fileName"]));
    }

    [Fact]
    public async Task A_task_for_logging_work_answers_its_id_and_is_the_orders()
    {
        // The task for sales order 7, or null when the answer holds no taskId.
        var task = (int?)(await Post("salesOrderTasks/createSalesOrderTaskForLoggingWork", new { salesOrderId = 7, taskTypeId = 1 }))?["taskId"];

        var listed = (await Post("salesOrderTasks/getSalesOrderTasksPage", new { salesOrderId = 7 }))!["entries"]!.AsArray();
        // Entries may give their id as taskId or as id, and ?? takes whichever is present. The
        // page must hold only the new task.
        Assert.Equal([task], listed.Select(it => (int?)it!["taskId"] ?? (int?)it!["id"]));
    }

    [Fact]
    public async Task A_reverted_count_leaves_the_stock_and_is_a_draft_line_again()
    {
        await Lines(2, new { productId = 3, count = 4, organizationalUnitId = 1, stockDate = DateTimeOffset.Now });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2 });
        // Reverts draft 2's booked entries at Main from the start of today.
        await Post("revertSettlement/revertStockDraftEntries", new { stockDraftId = 2, organizationalUnitId = 1, fromDate = DateTimeOffset.Now.Date });

        // Stock falls back to 0 once the count is reverted.
        Assert.Equal(0, await Available(3, 1));
        // The line remains, now with no isBooked value.
        Assert.Null((await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 2 }))!.AsArray().Single()!["isBooked"]);
    }

    [Fact]
    public async Task Products_not_counted_are_reset_to_0_and_a_rejected_transfer_returns_to_the_sender()
    {
        // Regulation draft 1 books Kanelsnegl 5 and Kaffe 2 at Main.
        await Lines(1, new { productId = 3, count = 5, organizationalUnitId = 1 }, new { productId = 1, count = 2, organizationalUnitId = 1 });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 1 });
        // Count draft 2 counts Kaffe at 2 but leaves out Kanelsnegl.
        await Lines(2, new { productId = 1, count = 2, organizationalUnitId = 1, stockDate = DateTimeOffset.Now });
        // Adds a line at 0 for each product in stock but not counted, here Kanelsnegl.
        await Post("stockDraftEntry/resetNotCountedProducts", new { stockDraftId = 2, firstSettlementDate = DateTimeOffset.Now.Date, resetOnDate = DateTimeOffset.Now });
        var lines = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 2 }))!.AsArray();
        Assert.Equal([(1, 2m), (3, 0m)], lines.Select(it => ((int)it!["product"]!["id"]!, (decimal)it["count"]!)).Order());

        // Sends both Kaffe from Main to Lager Nord, so Main's stock goes 2 − 2 = 0.
        var entry = (int)(await Post("stockTransfer/createStockTransferEntry", new { stockTransferDraftId = 9, count = 2, sourceOrganizationalUnitId = 1,
            destinationOrganizationalUnitId = 2, stockItem = new { productId = 1 } }))!["id"]!;
        await Post("stockTransfer/createStockTransfer", new { criteria = new { stockTransferDraftId = 9, entryIds = new[] { entry } } });
        // Sending puts the line in Lager Nord's draft 3, and its id is used to reject it.
        var moved = (int)(await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 3 }))!.AsArray().Single()!["id"]!;
        // Rejecting answers code 1 and returns the 2 to Main: 0 + 2 = 2.
        Assert.Equal(1, (int?)(await Post("stockTransfer/rejectStockTransferEntryForStockDraftEntry", new { stockDraftEntryId = moved }))?["code"]); // Rejected
        Assert.Equal(2, await Available(1, 1));
        // Rejecting the line leaves draft 3 empty.
        Assert.Empty((await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 3 }))!.AsArray());
    }

    [Fact]
    public async Task A_deprecated_draft_lowers_its_cost_prices_and_its_validation_warns_of_a_zero_price()
    {
        // Kanelsnegl 2 at cost 10, and one Gavekort posted without prices.
        await Lines(1, new { productId = 3, count = 2, costPrice = 10 }, new { productId = 4, count = 1 });
        // Lowers cost prices by 20 percent, so 10 × 0.8 = 8.
        await Post("stockDraft/applyDeprecateProductsPrice", new { stockDraftId = 1, percent = 20 });

        var lines = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 1 }))!.AsArray();
        Assert.Equal(8m, (decimal)lines.First(it => (int)it!["product"]!["id"]! == 3)!["costPrice"]!);
        // Validation answers one result for the draft's one appendix.
        var validated = (await Post("stockDraft/validateStockDraftEntries", new { stockDraftId = 1 }))!["appendixValidationResults"]!.AsArray().Single()!;
        // Both flags are expected true, with the Gavekort line posted without prices.
        Assert.Equal((true, true), ((bool)validated["hasEntriesWithZeroCostPrice"]!, (bool)validated["hasEntriesWithZeroSalesPrice"]!));
    }

    [Fact]
    public async Task A_transfer_of_two_lines_arrives_in_the_receivers_draft_as_one_new_appendix()
    {
        var lines = new List<int>();
        // Two lines, Kanelsnegl and Te, each of one unit from Main to Lager Nord.
        foreach (var product in new[] { 3, 2 })
            lines.Add((int)(await Post("stockTransfer/createStockTransferEntry", new { stockTransferDraftId = 9, count = 1, sourceOrganizationalUnitId = 1,
                destinationOrganizationalUnitId = 2, stockItem = new { productId = product } }))!["id"]!);
        // Both lines are sent in one transfer.
        await Post("stockTransfer/createStockTransfer", new { criteria = new { stockTransferDraftId = 9, entryIds = lines } });

        // Both lines arrive in draft 3 in the same appendix, number 1.
        Assert.Equal([1, 1], (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 3 }))!.AsArray().Select(it => (int?)it!["appendix"]?["appendixNo"]));
    }

    [Fact]
    public async Task A_line_counted_on_the_phone_gets_its_products_cost_and_sales_price()
    {
        // A line posted with only a count and a unit.
        await Lines(2, new { productId = 3, count = 12, organizationalUnitId = 1 });

        var line = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 2 }))!.AsArray().Single()!;
        // It takes Kanelsnegl's sales price of 30 and cost of 9 from the product.
        Assert.Equal((30m, 9m), ((decimal?)line["salesPrice"], (decimal?)line["costPrice"]));
    }
}
