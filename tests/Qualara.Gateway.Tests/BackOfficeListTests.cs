/*
 * Starts the gateway in-process and calls its JSON API directly over HttpClient. The tests cover
 * gift card withdrawals, exchange label sales and returns, and the SMS log search by phone digits.
 * Post sends a body to api/<route> and returns the reply's errorOrValue.value node, or null when
 * any part of that path is missing. Records the data file lacks, such as an unsold card or a sale,
 * are added by posting arrays to kept/<area> routes.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The gateway stand-in's rules behind the back office's Gavekort, Byttemærker and SMS-beskeder, with the data file it
/// ships with: gift card 1001 (500, sold), Kanelsnegl (3).</summary>
public sealed class BackOfficeListTests : IAsyncLifetime
{
    private WebApplication _gateway = null!;
    private readonly HttpClient _http = new();

    public async Task InitializeAsync()
    {
        // Unlike the other gateway tests, Clients is given a relative path five directory levels
        // up instead of an empty value.
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", "../../../../.."]);
        await _gateway.StartAsync();
        _http.BaseAddress = new Uri(_gateway.Urls.Single());
    }

    public async Task DisposeAsync() => await _gateway.DisposeAsync();

    private async Task<JsonNode?> Post(string route, object body) =>
        (await (await _http.PostAsJsonAsync("api/" + route, body)).Content.ReadFromJsonAsync<JsonObject>())?["errorOrValue"]?["value"];

    /// <summary>
    /// Returns the withdrawal's result code together with the card's remaining amount read back
    /// afterwards, so one call shows both the verdict and whether money left the card.
    /// </summary>
    private async Task<(int?, decimal)> Withdraw(int card, decimal amount) =>
        ((int?)(await Post("financial/giftCard/createGiftCardWithdraw", new { giftCardId = card, amount, kind = 1 }))?["resultCode"],
            (decimal)(await Post("financial/giftCard/getGiftCard", new { id = card }))!["value"]!["remainingAmount"]!);

    [Fact]
    public async Task A_gift_card_withdrawal_is_refused_beyond_what_is_left_and_on_a_blocked_unsold_or_unknown_card()
    {
        // Withdrawing 200 from the card's 500 leaves 300. A further 1000 is therefore refused with
        // 300 left, and 50 then succeeds with code 1, leaving 250.
        await Withdraw(1001, 200);
        Assert.Equal((5, 300m), await Withdraw(1001, 1000)); // NotEnoughMoney
        Assert.Equal((1, 250m), await Withdraw(1001, 50));
        await Post("financial/giftCard/discardGiftCard", new { giftCardId = 1001 });
        Assert.Equal((6, 250m), await Withdraw(1001, 10)); // GiftCardIsDiscarded
        // Card 7 is added with 100 as both amount and remaining amount but without being sold.
        await _http.PostAsJsonAsync("kept/financial/giftCard", new[] { new { id = 7, amount = 100, remainingAmount = 100 } });
        Assert.Equal((3, 100m), await Withdraw(7, 10)); // GiftCardNotSold
        Assert.Equal(2, (int?)(await Post("financial/giftCard/createGiftCardWithdraw", new { giftCardId = 9999, amount = 10, kind = 1 }))!["resultCode"]); // GiftCardNotExists
    }

    [Fact]
    public async Task An_exchange_label_on_a_sold_line_is_sold_with_its_sale_and_line_and_returned_with_the_sale_taking_it_back()
    {
        // One label is generated, and sale 50's line then lists label 1 among its exchange labels,
        // which ties the label to that sale and line.
        await Post("pos/exchangeLabel/generateExchangeLabels", new { models = new[] { new { kind = 1, quantity = 1 } } });
        await _http.PostAsJsonAsync("kept/pos/sale", new[] { new { id = 50, identifier = "50", state = 3, organizationalUnitId = 1,
            lines = new[] { new { productId = 3, quantity = 1, exchangeLabels = new[] { 1 } } }, items = new[] { new { inventoryData = new { productId = 3 }, quantity = 1 } } } });

        var label = (await Post("pos/exchangeLabel/getExchangeLabelPage", new { offset = 0, count = 10 }))!["entries"]![0]!;
        Assert.Equal(("100001", "50", 3, true), ((string?)label["identifier"], (string?)label["sale"]!["identifier"], (int?)label["saleItem"]!["inventoryData"]!["productId"],
            (bool?)label["exchangeLabel"]!["isSold"]));
        // Sale 51's return line refers back to label 1 through returnOf, which makes sale 51 the
        // label's return sale.
        await _http.PostAsJsonAsync("kept/pos/sale", new[] { new { id = 51, identifier = "51", state = 3, organizationalUnitId = 1,
            lines = new[] { new { productId = 3, quantity = -1, isReturn = true, returnOf = new { ExchangeLabelId = 1 } } }, returnItems = new[] { new { inventoryData = new { productId = 3 }, quantity = -1 } } } });
        label = (await Post("pos/exchangeLabel/getExchangeLabelModel", new { id = 1 }))!["value"]!;
        Assert.Equal(("51", true), ((string?)label["returnSale"]!["identifier"], (bool?)label["exchangeLabel"]!["isReturned"]));
    }

    [Fact]
    public async Task An_sms_to_a_customer_is_listed_at_the_senders_unit_and_found_by_the_digits_of_its_phone_number()
    {
        // Logs in with the demo credentials and sends the token as Authorization on all later
        // requests, so the message below has a sender.
        _http.DefaultRequestHeaders.Add("Authorization", (string)(await Post("security/authentication/login", new { tenantDomainName = "demo", userNameOrEMail = "demo", password = "demo" }))!["token"]!);
        await Post("communication/actorCommunication/sendMessageToActors", new { actorsFilter = new { actorIds = new[] { 1001 } }, message = "Hej", messageKind = 2 }); // SMS

        // Both a trailing part of the number and the full eight digits must match exactly one
        // logged message at unit 1.
        foreach (var digits in new[] { "4050", "20304050" })
            Assert.Single((await Post("communication/sms/getSmsLogPage", new { offset = 0, count = 10, phoneNumberPattern = digits, organizationalUnitIds = new[] { 1 } }))!["entries"]!.AsArray());
    }
}
