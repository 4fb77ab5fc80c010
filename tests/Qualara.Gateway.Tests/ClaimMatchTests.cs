using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The gateway stand-in's claim matching (ClaimMatches.cs), with the data file it ships with: action code Reklamation (1), purchase
/// invoice KF-1 crediting 1 × Kanelsnegl (3) on its line 201.</summary>
public sealed class ClaimMatchTests : IAsyncLifetime
{
    private WebApplication _gateway = null!;
    private readonly HttpClient _http = new();

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", ""]);
        await _gateway.StartAsync();
        // Port 0 lets the system pick a free port, and the bound address is only known from Urls
        // once StartAsync has run, so BaseAddress is set afterwards.
        _http.BaseAddress = new Uri(_gateway.Urls.Single());
    }

    public async Task DisposeAsync() => await _gateway.DisposeAsync();

    /// <summary>
    /// The null-conditional chain returns null rather than throwing when the body or any envelope
    /// level is missing, so a failed step surfaces at the cast or assertion that reads it.
    /// </summary>
    private async Task<JsonNode?> Post(string route, object body) =>
        (await (await _http.PostAsJsonAsync("api/financial/" + route, body)).Content.ReadFromJsonAsync<JsonObject>())?["errorOrValue"]?["value"];

    [Fact]
    public async Task A_claim_matched_to_a_credit_line_names_its_purchase_invoice_and_takes_the_line()
    {
        var order = (int)(await Post("salesOrder/createSalesOrder", new { salesOrderTypeId = 1, salesOrderItems = new[] {
            new { quantity = 1, inventoryItemData = new { productId = 3 }, contraAccountSettings = new { actionCodeId = 1 } } } }))!["salesOrder"]!["id"]!;
        var line = (int)(await Post("salesOrderClaim/getSalesOrderClaims", new { salesOrderId = order }))![0]!["salesOrderItemId"]!;

        var matched = await Post("salesOrderClaim/matchSalesOrderClaims", new { changes = new[] {
            new { modelType = "AddClaimMatchChange", salesOrderItemId = line, purchaseInvoiceItemId = 201, quantity = 1, claimActionCodeId = 1 } } });

        var claim = (await Post("salesOrderClaim/getSalesOrderClaims", new { salesOrderId = order }))![0]!;
        var taking = (await Post("salesOrderClaim/getSalesOrderClaimMatchCandidates", new { salesOrderId = order }))!["value"]!["purchaseInvoiceItemClaims"]!.AsArray();
        Assert.Equal((1, 201, "KF-1"), ((int)matched!["code"]!, (int)claim["purchaseInvoiceItemId"]!, (string)claim["purchaseInvoice"]!["identifier"]!));
        Assert.Equal([201], taking.Select(c => (int?)c!["purchaseInvoiceItemId"]));
    }
}
