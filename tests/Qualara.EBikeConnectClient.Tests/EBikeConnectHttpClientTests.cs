/*
 * Drives the HTTP client against an in-process loopback server that answers paths under /oauth/
 * with a token reply, either the default one or a given status and body, and sends every other
 * request to each test's handler. Tests then inspect the recorded requests in order: the
 * refresh-token sign-in, then API calls that carry the bearer token, the language query and a JSON
 * body. A settable clock lets token expiry be tested without waiting. Each test creates its own
 * server, and Dispose releases it.
 */
using System.Net;
using Newtonsoft.Json.Linq;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.DateAndTime;
using Qualara.EBikeConnectClient.Http;
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.EBikeConnectClient.Inventory.Api;
using Qualara.EBikeConnectClient.Inventory.Models;
using Qualara.Tests.Loopback;

namespace Qualara.EBikeConnectClient.Tests;

public class EBikeConnectHttpClientTests : IDisposable
{
    /// <summary>
    /// expires_in is 3600 seconds, the lifetime that the token-reuse test works against.
    /// </summary>
    private const string TokenReply = """{"access_token":"tok-1","token_type":"Bearer","expires_in":3600}""";
    private const string Ok = """{"status":{"success":true}}""";

    /// <summary>
    /// The tests move Now forward to cross the token's lifetime.
    /// </summary>
    private readonly Clock _clock = new() { Now = new DateTimeOffset(2024, 5, 31, 10, 0, 0, TimeSpan.Zero) };
    private LoopbackServer? _server;

    private EBikeConnectHttpClient CreateClient(Func<LoopbackServer.Received, (int, string)> api, (int, string)? tokenReply = null)
    {
        // Token paths get tokenReply when one is given and the default token otherwise; every
        // other path is answered by api.
        _server = new LoopbackServer(r => r.PathAndQuery.StartsWith("/oauth/") ? tokenReply ?? (200, TokenReply) : api(r));
        var connectionInfo = new EBikeConnectionInfo
        {
            Oauth2Endpoint = _server.BaseUrl + "oauth",
            ApiEndpoint = _server.BaseUrl + "api",
            ApiVersion = "v1",
            ClientId = "client",
            ClientSecret = "secret",
            ClientLanguage = "da",
            RefreshToken = "refresh"
        };
        return new EBikeConnectHttpClient(TestHttp.CreateFacade(), _clock, connectionInfo, new NoOpLogger<EBikeConnectHttpClient>());
    }

    /// <summary>
    /// OrderDate includes a time of day, so the sell-out test can show that only the date part is
    /// sent.
    /// </summary>
    private static Order SellOutOrder() => new()
    {
        OrderDate = new DateTime(2024, 5, 31, 15, 30, 0),
        Positions = [new Position { OrderLineCustomerReference = "7", ProductQualifier = "", ProductIdentifier = "G1800", ProductDescription = "Bike", Quantity = 1 }]
    };

    [Fact]
    public async Task Availability_SignsInWithRefreshToken_ThenCallsWithBearer()
    {
        var client = CreateClient(_ => (200, """
            {"status":{"success":true},"response":{"stock":[{"productNumber":"210108500","stock":"true","expectedAvailabilityDate":"20240614"}],"rates":{"limited":"True","callsLeft":"99"}}}
            """));

        var result = await client.SendHttpRequestAsync<GetProductsAvailabilityRequest, ProductAvailabilityResult>(
            EBikeConnectHttpConstants.Methods.ProductAvailability,
            new GetProductsAvailabilityRequest { CompanyCode = "0050", CustomerNumber = "515913", Products = [ProductReference.Create("210108500")] })
            .UnwrapValueAsync();

        var stock = Assert.Single(result.StockInfos);
        Assert.Equal(StockStatus.InStock, stock.Stock);
        Assert.Equal(new DateTime(2024, 6, 14), stock.ExpectedAvailabilityDate);
        Assert.Equal(BooleanFlag.True, result.Rates.Limited);
        // Requests are recorded in arrival order: index 0 is the sign-in and index 1 is the API
        // call.
        var (token, call) = (_server!.Requests[0], _server.Requests[1]);
        Assert.Equal("/oauth/v1/token", token.PathAndQuery);
        Assert.Equal("grant_type=refresh_token&refresh_token=refresh&client_id=client&client_secret=secret", token.Body);
        // The call goes to the API endpoint plus the version and method segments, with the client
        // language added as the language query.
        Assert.Equal("POST /api/v1/ZAPI_PRODUCT_AVAILABILITY?language=da", $"{call.Method} {call.PathAndQuery}");
        Assert.Equal("Bearer tok-1", call.Headers["Authorization"]);
        var body = JObject.Parse(call.Body);
        // Request fields go out under the server's names: CompanyCode as bukrs, CustomerNumber as
        // kunnr and each product as product[].productNumber; cached is sent as false.
        Assert.Equal("0050", (string?)body["bukrs"]);
        Assert.Equal("515913", (string?)body["kunnr"]);
        Assert.Equal("210108500", (string?)body["product"]![0]!["productNumber"]);
        Assert.False((bool)body["cached"]!);
    }

    [Fact]
    public async Task ProductOverview_ReadsPagesUntilNoMore()
    {
        static string Page(string number, bool hasMore) => """
            {"status":{"success":true},"response":{"paginationOut":{"hasMore":MORE},
             "product":[{"generic":{"productNumber":"NUMBER","active":"true","sellable":"false"},"bikeSpecific":{"frameSize":"M"},"relation":[]}]}}
            """.Replace("MORE", hasMore ? "true" : "false").Replace("NUMBER", number);
        // Only the request with offset=0 gets P1 with hasMore true; every later page gets P2 with
        // hasMore false, which ends the loop.
        var client = CreateClient(r => (200, Page(r.PathAndQuery.Contains("offset=0") ? "P1" : "P2", r.PathAndQuery.Contains("offset=0"))));

        var products = await client.GetByPagesAsync<GetProductsRequest, ProductPageResult, Product>(
            EBikeConnectHttpConstants.Methods.ProductOverview,
            new GetProductsRequest { CompanyCode = "0050", CustomerNumber = "515913", IncludeParts = true });

        Assert.Equal(["P1", "P2"], products.Select(p => p.Generic.ProductNumber));
        Assert.Equal(BooleanFlag.True, products[0].Generic.Active);
        Assert.Equal(FrameSize.M, products[0].BikeSpecific!.FrameSize);
        // Requests[2] is the second page, after the sign-in and the first page, and its offset has
        // moved on by the limit of 100.
        Assert.EndsWith("?limit=100&offset=100&language=da", _server!.Requests[2].PathAndQuery);
        // includeParts is sent again in the body of each later page request.
        Assert.True((bool)JObject.Parse(_server.Requests[2].Body)["includeParts"]!);
    }

    [Fact]
    public async Task SellOut_SendsOrderDateOnly_AndReusesTokenUntilItExpires()
    {
        var client = CreateClient(_ => (200, Ok));
        var command = new RegisterSellOutCommand { CompanyCode = "0050", CustomerNumber = "515913", Orders = [SellOutOrder()] };
        Task Send() => client.SendHttpRequestAsync<RegisterSellOutCommand, Unit>(EBikeConnectHttpConstants.Methods.SellOut, command).EnsureSuccessAsync();

        await Send();
        // 3597 seconds into a 3600-second token, the cached token is still used and no sign-in
        // happens.
        _clock.Now = _clock.Now.AddSeconds(3597);
        await Send();
        _clock.Now = _clock.Now.AddSeconds(1); // 2 seconds before the server's expiry
        await Send();

        // Renewing at 3598 seconds but not at 3597 means the client treats the token as expired at
        // a margin of more than 2 and at most 3 seconds before expires_in.
        Assert.Equal(["token", "call", "call", "token", "call"], _server!.Requests.Select(r => r.PathAndQuery.StartsWith("/oauth/") ? "token" : "call"));
        // Only the date part of the order date is sent, in year-month-day form.
        Assert.Equal("2024-05-31", (string?)JObject.Parse(_server.Requests[1].Body)["orders"]![0]!["orderDate"]);
    }

    [Theory]
    [InlineData(400, """{"error":"invalid_grant","error_description":"Refresh token expired"}""", "invalid_grant: Refresh token expired")]
    [InlineData(401, """{"errorCode":"E0000004","errorSummary":"Authentication failed"}""", "E0000004: Authentication failed")]
    [InlineData(502, "Bad gateway", "Bad gateway")]
    public async Task SignIn_Rejected_ThrowsWithStatusAndServerText(int status, string reply, string message)
    {
        // The sign-in reply fails while the API itself would answer Ok.
        var client = CreateClient(_ => (200, Ok), (status, reply));

        var ex = await Assert.ThrowsAsync<EBikeConnectException>(() =>
            client.SendHttpRequestAsync<RegisterSellOutCommand, Unit>(EBikeConnectHttpConstants.Methods.SellOut,
                new RegisterSellOutCommand { CompanyCode = "0050", CustomerNumber = "515913", Orders = [SellOutOrder()] }));

        // The message is built from error and error_description, or from errorCode and
        // errorSummary, and falls back to the raw body when the reply is not JSON.
        Assert.Equal(message, ex.Message);
        Assert.Equal((HttpStatusCode)status, ex.StatusCode);
        // A failed sign-in throws before any API call is made, so only the token request is
        // recorded.
        Assert.Single(_server!.Requests);
    }

    [Theory]
    [InlineData(200, """{"status":{"success":false},"errors":[{"level":"E","name":"Invalid","code":403,"id":"E1","message":"customer not authorized","location":"body"}]}""", "body Forbidden-E1: Invalid, customer not authorized")]
    [InlineData(200, """{"response":{}}""", "Unknown error")]
    [InlineData(500, "", "Empty response content")]
    [InlineData(503, "<html>down</html>", "<html>down</html>")]
    public async Task FailedReply_ThrowsOnUnwrapWithTheServersError(int status, string reply, string message)
    {
        var client = CreateClient(_ => (status, reply));

        var response = await client.SendHttpRequestAsync<GetProductsAvailabilityRequest, ProductAvailabilityResult>(
            EBikeConnectHttpConstants.Methods.ProductAvailability,
            new GetProductsAvailabilityRequest { CompanyCode = "0050", CustomerNumber = "515913", Products = [] });

        // A failing reply does not throw when it is sent: the response keeps the HTTP status, and
        // the error surfaces only when UnwrapValue is called.
        Assert.Equal((HttpStatusCode)status, response.StatusCode);
        var ex = Assert.Throws<EBikeConnectException>(() => response.UnwrapValue());
        // An errors entry is rendered as location, the status name of its code (403 gives
        // Forbidden) joined to the id, then name and message; a reply with no status or errors
        // gives Unknown error, an empty body gives Empty response content, and any other body is
        // passed through as it is.
        Assert.Equal(message, ex.Message);
    }

    public void Dispose() => _server?.Dispose();

    /// <summary>
    /// Test clock whose Now the tests set directly, used in place of the real time.
    /// </summary>
    private sealed class Clock : ITimeService
    {
        public DateTimeOffset Now { get; set; }
        public DateTimeOffset GetNow() => Now;
    }
}
