/*
 * Exercises EconomicHttpClient against a LoopbackServer. Each test builds a client whose base URL
 * points at the server and whose handler returns canned JSON chosen from the request. The test
 * then checks both the parsed result and the requests the server recorded. The tests cover page
 * and cursor reading, wire names of enums, the JSON shape of posted vouchers, filter criteria sent
 * in chunks, and how error replies become exceptions or Failed results. Dispose closes whichever
 * server the test created.
 */
using System.Net;
using Qualara.Core.Contract.Logging;
using Qualara.EconomicClient.Facade;
using Qualara.EconomicClient.Http;
using Qualara.EconomicClient.Models;
using Qualara.EconomicClient.Models.QueryFilters;
using Qualara.EconomicClient.Settings;
using Qualara.Tests.Loopback;

namespace Qualara.EconomicClient.Tests;

public class EconomicHttpClientTests : IDisposable
{
    private LoopbackServer? _server;

    /// <summary>
    /// Each test calls this once. _server keeps the created server so that assertions can read its
    /// Requests and Dispose can close it. The app secret and grant token given here are the values
    /// the first test expects in request headers.
    /// </summary>
    private EconomicHttpClient CreateClient(Func<LoopbackServer.Received, (int, string)> handler)
    {
        _server = new LoopbackServer(handler);
        var settings = new EconomicHttpClientSettings(TestHttp.CreateConfiguration(new()
        {
            ["EconomicRestApiBaseUrl"] = _server.BaseUrl,
            ["EconomicRestApiAppSecretToken"] = "app-secret"
        }));
        return new EconomicHttpClientFactory(settings, TestHttp.CreateFacade(), new NoOpLogger<EconomicHttpClient>()).Create("grant-token");
    }

    /// <summary>
    /// Prefixing a scheme and host makes the recorded path a parseable absolute Uri. An absent
    /// parameter reads as "", which is how the cursor test recognises its first request.
    /// </summary>
    private static string Query(LoopbackServer.Received request, string name) =>
        System.Web.HttpUtility.ParseQueryString(new Uri("http://x" + request.PathAndQuery).Query)[name] ?? "";

    [Fact]
    public async Task GetJournals_ReadsEveryPageWithTheAgreementTokens()
    {
        // Page 0 returns journal 1 and any other page returns journal 2. Both replies report 21
        // results, and with the page size of 20 seen in the asserted paths, exactly two pages are
        // requested.
        var api = new EconomicApiFacade(CreateClient(r => (200, Query(r, "skippages") == "0"
            ? """{"collection":[{"journalNumber":1,"name":"Daily","settings":{"entryTypeRestrictedTo":"financeVoucher"}}],"pagination":{"results":21}}"""
            : """{"collection":[{"journalNumber":2,"name":"Bank"}],"pagination":{"results":21}}""")));

        var journals = await api.GetJournalsAsync();

        // DisplayValue joins the journal number and name with a hyphen, so number 1 and name
        // "Daily" give "1-Daily".
        Assert.Equal(["1-Daily", "2-Bank"], journals.Select(j => j.DisplayValue));
        Assert.Equal(EntryTypeRestrictedTo.FinanceVoucher, journals[0].Settings!.EntryTypeRestrictedTo);
        Assert.Equal(["/journals?skippages=0&pagesize=20", "/journals?skippages=1&pagesize=20"], _server!.Requests.Select(r => r.PathAndQuery));
        Assert.All(_server.Requests, r =>
        {
            Assert.Equal("app-secret", r.Headers["X-AppSecretToken"]);
            Assert.Equal("grant-token", r.Headers["X-AgreementGrantToken"]);
        });
    }

    [Fact]
    public async Task Accounts_ReadTheWireNamesOfAccountTypeAndDebitCredit()
    {
        // The three accounts use the wire names "heading", "profitAndLoss" and "sumInterval". The
        // second account carries a VAT account and the third a summed interval, so the nested
        // references get read as well.
        var client = CreateClient(_ => (200, """
            {"collection":[
              {"accountNumber":1000,"accountType":"heading","debitCredit":"debit"},
              {"accountNumber":1010,"accountType":"profitAndLoss","debitCredit":"credit","vatAccount":{"vatCode":"U25"}},
              {"accountNumber":1099,"accountType":"sumInterval","accountsSummed":[{"fromAccount":{"accountNumber":1010},"toAccount":{"accountNumber":1090}}]}],
             "pagination":{"results":3}}
            """));

        var accounts = await client.GetByPagesAsync<EconomicAccount>("accounts");

        Assert.Equal([EconomicAccountType.HeadingAcc, EconomicAccountType.ProfitAndLoss, EconomicAccountType.SumInterval], accounts.Select(a => a.AccountType));
        Assert.Equal(EconomicDebitCredit.Credit, accounts[1].DebitCredit);
        Assert.Equal("U25", accounts[1].VatAccount!.VatCode);
        Assert.Equal(1090, accounts[2].AccountsSummed![0].ToAccount!.AccountNumber);
    }

    [Fact]
    public async Task PostVoucher_SendsCamelCaseWithEntryTypeAndWithoutNulls()
    {
        var client = CreateClient(_ => (201, "{}"));

        await client.PostAsync("journals/1/vouchers", new EconomicJournalsVouchersPostRequest
        {
            AccountingYear = new EconomicAccountingYearReference { Year = "2024" },
            Entries = new EconomicJournalsVouchersPostRequestEntries
            {
                FinanceVouchers = [new EconomicFinanceVoucher { Account = EconomicAccountReference.Create(1010), Amount = 125.5m, Date = new DateTime(2024, 5, 31) }]
            }
        });

        var sent = Assert.Single(_server!.Requests);
        Assert.Equal("POST /journals/1/vouchers", $"{sent.Method} {sent.PathAndQuery}");
        // Properties are written in camelCase, and the account reference is serialized as an
        // object holding only its accountNumber.
        Assert.Contains("\"financeVouchers\":[{\"account\":{\"accountNumber\":1010},", sent.Body);
        Assert.Contains("\"entryType\":\"financeVoucher\"", sent.Body);
        // The body contains no "null" at all, so unset properties such as the voucher fields left
        // out here are omitted rather than written as null.
        Assert.DoesNotContain("null", sent.Body);
    }

    [Fact]
    public async Task CollectionCriteria_AreSentInChunksOfTwenty()
    {
        var client = CreateClient(_ => (200, """{"collection":[{"customerNumber":1}],"pagination":{"results":1}}"""));

        // The 25 ids are split into two requests, 1–20 and 21–25, each with its own filter. Every
        // reply holds one customer, so combining both chunks gives a count of 2.
        var customers = await client.GetByCollectionCriteriaAsync<int, EconomicCustomer>("customers", Enumerable.Range(1, 25).ToList(),
            chunk => new QueryStringCriteria(new IntegerInQueryStringCriteriaPart("customerNumber", chunk)));

        Assert.Equal(2, customers.Count);
        Assert.Equal(["customerNumber$in:[1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20]", "customerNumber$in:[21, 22, 23, 24, 25]"],
            _server!.Requests.Select(r => Query(r, "filter")));
    }

    [Fact]
    public async Task ItemsByCursor_FollowsTheCursorUntilZero()
    {
        // The first request has no cursor and gets cursor 5 back. The second sends cursor=5 and
        // gets 0, which stops the loop, so two requests yield items 1 and 2.
        var client = CreateClient(r => (200, Query(r, "cursor") == "" ? """{"items":[{"number":1}],"cursor":5}""" : """{"items":[{"number":2}],"cursor":0}"""));

        var subscriptions = await client.GetItemsByCursorAsync<EconomicSubscription>("subscriptions");

        Assert.Equal([1, 2], subscriptions.Items.Select(s => s.Number));
        Assert.Equal("5", Query(_server!.Requests[1], "cursor"));
    }

    [Fact]
    public async Task ErrorReply_ThrowsWithErrorCodeHintAndInnerErrors()
    {
        var client = CreateClient(_ => (400, """{"message":"Validation failed","errorCode":"E04300","developerHint":"Check the entries","errors":{"amount":["required"]}}"""));

        var ex = await Assert.ThrowsAsync<EconomicHttpClientException>(() => client.GetAsync<EconomicJournal>("journals/1"));

        // The display text is errorCode:message(developerHint), then a newline, then "Inner
        // Errors:" followed by the errors object as raw JSON.
        Assert.Equal("E04300:Validation failed(Check the entries)" + Environment.NewLine + "Inner Errors:{\"amount\":[\"required\"]}", ex.GetDisplayText());
    }

    [Fact]
    public async Task FileUpload_Failure_IsReturnedNotThrown_AndMissingFileIsNull()
    {
        // Every GET is answered 404, so GetFileStream sees a missing file. The POST upload gets
        // 413 with an error body carrying a message and code but no developer hint.
        var client = CreateClient(r => r.Method == "GET" ? (404, "") : (413, """{"message":"Too large","errorCode":"E1"}"""));

        var upload = await client.ExecuteFileUploadRequestAsync(HttpMethod.Post, "journals/1/vouchers/2024-1/attachment/file",
            new EconomicFileUploadModel(new MemoryStream([1, 2, 3]), "bon.pdf"));
        var file = await client.GetFileStream("journals/1/vouchers/2024-1/attachment/file");

        var failed = Assert.IsType<EconomicHttpResult.Failed>(upload);
        Assert.Equal(HttpStatusCode.RequestEntityTooLarge, failed.StatusCode);
        // With no developer hint in the reply, the parentheses are dropped and only
        // errorCode:message remains.
        Assert.Equal("E1:Too large", failed.GetDisplayText());
        // The upload is the first recorded request, and its body carries the file name given to
        // EconomicFileUploadModel.
        Assert.Contains("filename=bon.pdf", _server!.Requests[0].Body);
        Assert.Null(file);
    }

    [Fact]
    public async Task HtmlErrorPage_FailsWithItsStatusAndBody()
    {
        // An HTML body cannot be read as an error object. Both the Failed result and the thrown
        // exception must therefore show the raw page with its 502 status.
        const string page = "<html><body><h1>502 Bad Gateway</h1></body></html>";
        var client = CreateClient(_ => (502, page));

        var upload = await client.ExecuteFileUploadRequestAsync(HttpMethod.Post, "journals/1/vouchers/2024-1/attachment/file",
            new EconomicFileUploadModel(new MemoryStream([1, 2, 3]), "bon.pdf"));
        var ex = await Assert.ThrowsAsync<EconomicHttpClientException>(() => client.GetAsync<EconomicJournal>("journals/1"));

        var failed = Assert.IsType<EconomicHttpResult.Failed>(upload);
        Assert.Equal(HttpStatusCode.BadGateway, failed.StatusCode);
        Assert.Equal(page, failed.GetDisplayText());
        Assert.Equal(page, ex.GetDisplayText());
    }

    public void Dispose() => _server?.Dispose();
}
