using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The appendix and prices of the stock draft lines the gateway stand-in keeps (Stock.cs), with the data file it
/// ships with: Kanelsnegl (3, cost 9, price 30), Te (2); Intern overførsel (3) is Lager Nord's (2).</summary>
public sealed class StockAppendixTests : IAsyncLifetime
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

    private async Task<JsonNode?> Post(string route, object body) =>
        (await (await _http.PostAsJsonAsync("api/inventory/" + route, body)).Content.ReadFromJsonAsync<JsonObject>())?["errorOrValue"]?["value"];

    private async Task<JsonArray> DraftLines(int draft) => (await Post("stockDraftEntry/getStockDraftEntries", new { stockDraftId = draft }))!.AsArray();

    [Fact]
    public async Task A_transfer_of_two_lines_arrives_in_the_receivers_draft_as_one_new_appendix()
    {
        var lines = new List<int>();
        foreach (var product in new[] { 3, 2 })
            lines.Add((int)(await Post("stockTransfer/createStockTransferEntry", new { stockTransferDraftId = 9, count = 1, sourceOrganizationalUnitId = 1,
                destinationOrganizationalUnitId = 2, stockItem = new { productId = product } }))!["id"]!);
        await Post("stockTransfer/createStockTransfer", new { criteria = new { stockTransferDraftId = 9, entryIds = lines } });

        Assert.Equal([1, 1], (await DraftLines(3)).Select(it => (int?)it!["appendix"]?["appendixNo"]));
    }

    [Fact]
    public async Task A_line_counted_on_the_phone_gets_its_products_cost_and_sales_price()
    {
        await Post("stockDraftEntry/createStockAppendixWithDraftEntries", new { stockAppendixSource = new { stockDraftId = 2 },
            stockDraftEntrySources = new[] { new { productId = 3, count = 12, organizationalUnitId = 1 } } });

        var line = (await DraftLines(2)).Single()!;
        Assert.Equal((30m, 9m), ((decimal?)line["salesPrice"], (decimal?)line["costPrice"]));
    }
}
