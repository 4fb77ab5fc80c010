/*
 * Runs a GatewayApp per test and drives the tools of count draft 2 through routes under
 * api/inventory. Those tools cover creating lines, booking, reservations, later counts, variants,
 * reverting and clearing. Lines always writes to draft 2, and Reserved seeds one counted product
 * and two sales, so the reservation tests share their setup. Post unwraps errorOrValue.value and
 * gives null where a part of the answer is missing. Each test then checks stock from the
 * availability overview, lines from getStockDraftEntries, or booked entries from the revertible
 * page.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The gateway stand-in's rules for a count draft's tools (Stock.cs), with the data file it ships with: Kaffe, stor (1), Te (2),
/// Kanelsnegl (3), Sodavand (5: Cola 51, Appelsin 52); Optælling (1, a regulation at Main, unit 1), Status (2, a count at Main).</summary>
public sealed class StockCountTests : IAsyncLifetime
{
    private WebApplication _gateway = null!;
    /// <summary>
    /// Created with the instance but given its BaseAddress only in InitializeAsync, once the bound
    /// port is known, so the relative routes in Post resolve against it.
    /// </summary>
    private readonly HttpClient _http = new();

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", "../../../../.."]);
        await _gateway.StartAsync();
        _http.BaseAddress = new Uri(_gateway.Urls.Single());
    }

    public async Task DisposeAsync() => await _gateway.DisposeAsync();

    /// <summary>
    /// The ?. steps give null, not an exception, when the body is JSON null or lacks "errorOrValue"
    /// or "value".
    /// </summary>
    private async Task<JsonNode?> Post(string route, object body) =>
        (await (await _http.PostAsJsonAsync("api/inventory/" + route, body)).Content.ReadFromJsonAsync<JsonObject>())?["errorOrValue"]?["value"];

    /// <summary>
    /// Each argument is one line source, and all of them are posted together in one call for draft
    /// 2.
    /// </summary>
    private Task<JsonNode?> Lines(params object[] lines) => Post("stockDraftEntry/createStockAppendixWithDraftEntries",
        new { stockAppendixSource = new { stockDraftId = 2 }, stockDraftEntrySources = lines });

    /// <summary>Kaffe counted in Status; Kaffe reserved at Main, Te reserved there too, and a Kaffe reservation since paid (discarded).</summary>
    private async Task Reserved()
    {
        // Counting Kaffe at Main puts product 1 on draft 2, which the reservation filter later
        // checks.
        await Lines(new { productId = 1, count = 3, organizationalUnitId = 1, stockDate = DateTimeOffset.Now });
        // Both sales go in one post. Sale 60 also reserves Te, which draft 2 does not hold.
        await _http.PostAsJsonAsync("kept/pos/sale", new[]
        {
            new { id = 60, identifier = "60", state = 10, organizationalUnitId = 1, items = new[] { new { inventoryData = new { productId = 1 }, quantity = 2 }, new { inventoryData = new { productId = 2 }, quantity = 1 } } },
            new { id = 61, identifier = "61", state = 4, organizationalUnitId = 1, items = new[] { new { inventoryData = new { productId = 1 }, quantity = 5 } } },
        });
    }

    [Fact]
    public async Task The_reservations_of_a_count_are_the_open_ones_of_its_products_at_its_store()
    {
        await Reserved();

        // The filter keeps products on draft 2's lines, so Te drops out although it is reserved at
        // Main. Sale 61 drops out as paid, which leaves Kaffe at 2.
        var reserved = (await Post("stockDraftEntry/getReservationsPage", new { offset = 0, count = 100, filter = new { onlyProductsFromStockDraftId = new { value = 2 } } }))!["entries"]!.AsArray();
        Assert.Equal([("Kaffe, stor", 2m)], reserved.Select(it => ((string)it!["product"]!["displayName"]!, (decimal)it["count"]!)));
    }

    [Fact]
    public async Task Reservations_added_to_a_count_are_its_lines_at_their_reserved_count()
    {
        await Reserved();

        // Adds the filtered reservations, Kaffe at 2, as lines of draft 2.
        await Post("stockDraftEntry/addReservationsToStockDraft", new { stockDraftId = 2, filter = new { onlyProductsFromStockDraftId = new { value = 2 } } });

        var lines = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 2 }))!.AsArray();
        // Order sorts the tuples, so the reserved (1, 2) comes before the counted (1, 3). The two
        // stay separate lines rather than being summed.
        Assert.Equal([(1, 2m), (1, 3m)], lines.Select(it => ((int)it!["product"]!["id"]!, (decimal)it["count"]!)).Order());
    }

    [Fact]
    public async Task A_product_counted_on_two_lines_is_in_stock_at_their_sum()
    {
        // Two lines of Kanelsnegl, 4 and 1, both at Main.
        await Lines(new { productId = 3, count = 4, organizationalUnitId = 1 }, new { productId = 3, count = 1, organizationalUnitId = 1 });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2 });

        var available = (await Post("stockSummary/getProductAvailabilityOverview", new { productId = 3 }))!["value"]!["availabilityOverviewItems"]!.AsArray();
        // Stock is 4 + 1 = 5, not the last line's 1.
        Assert.Equal(5m, (decimal)available.Single(it => (int?)it!["organizationalUnitId"] == 1)!["available"]!);
    }

    [Fact]
    public async Task A_line_of_a_product_counted_later_is_one_with_a_later_count()
    {
        // A count dated tomorrow is booked first.
        await Lines(new { productId = 3, count = 4, organizationalUnitId = 1, stockDate = DateTimeOffset.Now.AddDays(1) });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2 });
        // Today's lines for Kanelsnegl and Kaffe; only Kanelsnegl has a booked count dated after
        // them.
        await Lines(new { productId = 3, count = 5, organizationalUnitId = 1, stockDate = DateTimeOffset.Now }, new { productId = 1, count = 1, organizationalUnitId = 1, stockDate = DateTimeOffset.Now });

        // The count answers as a bare number: 1, the Kanelsnegl line.
        Assert.Equal(1, (int?)await Post("notBookedStockDraftEntries/getStockDraftEntriesWithFutureSettlementsCount", new { stockDraftId = 2 }));
    }

    [Fact]
    public async Task A_line_of_a_variant_reads_as_its_variant_in_the_draft_and_booked()
    {
        // Lines for variants 51 and 52 of product 5.
        await Lines(new { productId = 5, variantId = 51, count = 3, organizationalUnitId = 1, stockDate = DateTimeOffset.Now }, new { productId = 5, variantId = 52, count = 2, organizationalUnitId = 1, stockDate = DateTimeOffset.Now });

        var lines = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 2 }))!.AsArray();
        // Each line reads its variant's name and identifier, in the order the lines were posted.
        Assert.Equal([("Cola", "SOD-COLA"), ("Appelsin", "SOD-APP")], lines.Select(it => ((string?)it!["productVariant"]?["displayName"], (string?)it!["productVariant"]?["identifier"])));
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2 });
        // Booked entries at Main from the start of today, read by variant name.
        var booked = (await Post("revertSettlement/getRevertibleStockEntriesPage", new { offset = 0, count = 100, organizationalUnitId = 1, fromDate = DateTimeOffset.Now.Date }))!["entries"]!.AsArray();
        Assert.Equal(["Cola", "Appelsin"], booked.Select(it => (string?)it!["variantDisplayName"]));
    }

    [Fact]
    public async Task A_count_booked_deleting_later_counts_takes_those_out()
    {
        // Counts dated tomorrow, Kaffe 4 and Te 2, are booked first.
        await Lines(new { productId = 1, count = 4, organizationalUnitId = 1, stockDate = DateTimeOffset.Now.AddDays(1) }, new { productId = 2, count = 2, organizationalUnitId = 1, stockDate = DateTimeOffset.Now.AddDays(1) });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2 });
        await Lines(new { productId = 1, count = 7, organizationalUnitId = 1, stockDate = DateTimeOffset.Now });
        // Today's Kaffe 7 is booked with deleteFutureSettlementEntries, which takes tomorrow's
        // Kaffe count out.
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2, deleteFutureSettlementEntries = new { value = true } });
        // A second booking without the flag follows, and the assertions below must still hold
        // after it.
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2 });

        var available = (await Post("stockSummary/getProductAvailabilityOverview", new { productId = 1 }))!["value"]!["availabilityOverviewItems"]!.AsArray();
        // The stock is 7 rather than the 4 of tomorrow's count, which is gone.
        Assert.Equal(7m, (decimal)available.Single(it => (int?)it!["organizationalUnitId"] == 1)!["available"]!);
        var lines = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 2 }))!.AsArray();
        // Kaffe keeps only its line of 7. Te's later line of 2 stays, as no earlier Te count was
        // booked.
        Assert.Equal([(1, 7m), (2, 2m)], lines.Select(it => ((int)it!["product"]!["id"]!, (decimal)it["count"]!)).Order());
    }

    [Fact]
    public async Task Only_a_booked_count_is_revertible()
    {
        // Te is booked through regulation draft 1.
        await Post("stockDraftEntry/createStockAppendixWithDraftEntries", new { stockAppendixSource = new { stockDraftId = 1 }, stockDraftEntrySources = new[] { new { productId = 2, count = 5, organizationalUnitId = 1, stockDate = DateTimeOffset.Now } } });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 1 });
        // Kanelsnegl is booked through count draft 2.
        await Lines(new { productId = 3, count = 4, organizationalUnitId = 1, stockDate = DateTimeOffset.Now });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2 });

        var revertible = (await Post("revertSettlement/getRevertibleStockEntriesPage", new { offset = 0, count = 100, organizationalUnitId = 1, fromDate = DateTimeOffset.Now.Date }))!["entries"]!.AsArray();
        // Only the count's line, Kanelsnegl, is listed; the regulation's Te is not.
        Assert.Equal(["Kanelsnegl"], revertible.Select(it => (string?)it!["displayName"]));
    }

    [Fact]
    public async Task A_count_cleared_keeps_its_booked_lines()
    {
        await Lines(new { productId = 1, count = 4, organizationalUnitId = 1, stockDate = DateTimeOffset.Now });
        await Post("stockDraft/bookStockDraftEntries", new { stockDraftId = 2 });
        await Lines(new { productId = 2, count = 5, organizationalUnitId = 1, stockDate = DateTimeOffset.Now }, new { productId = 3, count = 6, organizationalUnitId = 1, stockDate = DateTimeOffset.Now });
        // Clears draft 2, which holds one booked line and two open ones.
        await Post("stockDraft/clearStockDraft", new { stockDraftId = 2 });

        var lines = (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = 2 }))!.AsArray();
        // Only Kaffe's booked line remains, and an absent isBooked reads as false.
        Assert.Equal([(1, true)], lines.Select(it => ((int)it!["product"]!["id"]!, (bool?)it["isBooked"] == true)));
    }
}
