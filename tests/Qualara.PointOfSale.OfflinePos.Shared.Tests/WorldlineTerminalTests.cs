/*
 * Tests the terminal client against an HttpListener on a free loopback port. The listener records
 * every request and answers through _answer, which each test replaces to act as the terminal's
 * REST server. The constructor starts the listener and its serving loop before building the
 * connection. The client uses a fixed clock, so the signed Authorization header can be worked out
 * again in the test. The tests cover an approved payment that is polled to its end, a refused
 * start, resuming, cancelling, polling errors, a lost connection and settling.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Qualara.PointOfSale.OfflinePos.Shared.Payments;

namespace Qualara.PointOfSale.OfflinePos.Shared.Tests;

/// <summary>The terminal client against a loopback listener that plays the Worldline REST server.</summary>
public sealed class WorldlineTerminalTests : IDisposable
{
    /// <summary>
    /// An approved answer with a customer receipt as plain text and a merchant receipt split into
    /// header, content and footer; the client joins the merchant parts into "H|BUTIK|F".
    /// </summary>
    private const string Approved = """
        {"transactionOutcome":"Approved","transactionId":"T-1","cardProductName":"Visa",
         "terminalResponse":{"description":"Godkendt"},
         "receipt":{"customer":{"shouldPrint":true,"plain":"KUNDE\tKVITTERING"},
                    "merchant":{"shouldPrint":true,"embeddedPlain":{"header":"H|","content":"BUTIK","footer":"|F"}}}}
        """;

    private readonly HttpListener _listener = new();
    /// <summary>
    /// Filled by the serving loop while the test runs, so writes are taken under a lock on the
    /// list.
    /// </summary>
    private readonly List<(string Method, string Url, string Body, string? Authorization)> _requests = [];
    /// <summary>
    /// Until a test sets its own answer, every request gets 404 with no body.
    /// </summary>
    private Func<string, string, (int Status, string? Json)> _answer = (_, _) => (404, null);
    private readonly WorldlineConnection _connection;
    private readonly WorldlineTerminal _terminal = new(new SocketsHttpHandler(), new FixedTime());

    public WorldlineTerminalTests()
    {
        var port = FreePort();
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        _listener.Start();
        // The loop runs unawaited and returns once the listener is closed in Dispose.
        _ = ServeAsync();
        // The v2 flag goes with the /api/v2 paths that the answers below match.
        _connection = new WorldlineConnection($"127.0.0.1:{port}", "integration-key", "secret", IsApiVersion2: true);
    }

    [Fact]
    public async Task A_payment_is_started_polled_and_approved()
    {
        var polls = 0;
        // Answers by method and raw URL, including the query.
        _answer = (method, url) => (method, url) switch
        {
            ("POST", "/api/v2/Sales?operationId=op-1") => (201, null),
            ("GET", "/api/v2/Dialogs/op-1") => (200, """{"title":"Indsæt kort","text":""}"""),
            // Still running on the first look.
            ("GET", "/api/v2/Sales/op-1/status") => polls++ == 0 ? (204, null) : (200, Approved),
            _ => (404, null),
        };
        var shown = new List<string>();

        // Each dialog text the client reads is passed to shown.Add.
        var result = await _terminal.PayAsync(_connection, "op-1", 123.45m, 42, shown.Add, CancellationToken.None);

        // The tab in the customer receipt comes back as four spaces.
        Assert.Equal(new TerminalResult(TerminalOutcome.Approved, "T-1", "Visa", "Godkendt", "KUNDE    KVITTERING", "H|BUTIK|F"), result);
        Assert.Contains("Indsæt kort", shown);
        var start = _requests[0];
        // The amount is sent in minor units: 123.45 × 100 = 12345.
        Assert.Contains("\"transactionAmount\":12345", start.Body);
        // The v2 signature covers the timestamp, method, path with query and body.
        var timestamp = "2030-01-02T03:04:05.678Z";
        // The expected header is worked out again from the recorded URL and body with the same
        // secret, so any change to the signed text makes this fail.
        Assert.Equal($"Samport-Keyed-Hash-v1 {timestamp} {WorldlineTerminal.Signature("secret", timestamp, "POST", start.Url, start.Body)}", start.Authorization);
    }

    [Fact]
    public async Task A_refused_start_fails_with_the_terminals_reason()
    {
        // Every request gets 400, and the body's description becomes the result's message.
        _answer = (_, _) => (400, """{"id":"busy","description":"Terminalen er optaget"}""");

        var result = await _terminal.PayAsync(_connection, "op-2", 10m, 42, _ => { }, CancellationToken.None);

        Assert.Equal(new TerminalResult(TerminalOutcome.Failed, Message: "Terminalen er optaget"), result);
    }

    [Fact]
    public async Task Resuming_asks_after_the_payment_and_a_payment_it_does_not_know_was_not_made()
    {
        // With resume set, no payment is started; a status request that gets 404 ends as
        // Cancelled.
        _answer = (_, _) => (404, null);

        var result = await _terminal.PayAsync(_connection, "op-3", 10m, 42, _ => { }, CancellationToken.None, resume: true);

        Assert.Equal(TerminalOutcome.Cancelled, result.Outcome);
        // Resuming only asks about the payment and never posts a new sale.
        Assert.DoesNotContain(_requests, it => it.Method == "POST");
    }

    [Fact]
    public async Task A_cancel_aborts_on_the_terminal_and_still_reads_its_answer()
    {
        var aborted = false;
        _answer = (_, url) =>
        {
            // Once an abort request for op-4 arrives, later status requests answer Aborted instead
            // of 204.
            aborted |= url == "/api/v2/Abort/op-4";
            return url switch
            {
                "/api/v2/Dialogs/op-4" => (200, """{"title":"Indsæt kort"}"""),
                "/api/v2/Sales/op-4/status" => aborted ? (200, """{"transactionOutcome":"Aborted"}""") : (204, null),
                _ => (201, null),
            };
        };
        using var cancel = new CancellationTokenSource();

        // The cashier cancels once the payment is running on the terminal.
        var result = await _terminal.PayAsync(_connection, "op-4", 10m, 42, _ => cancel.Cancel(), cancel.Token);

        // The cancelled token does not throw out of PayAsync; the outcome is read from the status
        // after the abort.
        Assert.Equal(TerminalOutcome.Cancelled, result.Outcome);
        Assert.True(aborted);
    }

    [Fact]
    public async Task An_error_while_polling_or_a_lost_connection_leaves_the_outcome_unknown()
    {
        // The start is accepted but every later request fails with 500.
        _answer = (method, _) => (method == "POST" ? 201 : 500, null);
        Assert.Equal(TerminalOutcome.Unknown, (await _terminal.PayAsync(_connection, "op-5", 10m, 42, _ => { }, CancellationToken.None)).Outcome);

        // A copy of the connection pointing at a port nothing listens on.
        var nobody = _connection with { Address = $"127.0.0.1:{FreePort()}" };
        Assert.Equal(TerminalOutcome.Unknown, (await _terminal.PayAsync(nobody, "op-6", 10m, 42, _ => { }, CancellationToken.None)).Outcome);
    }

    [Fact]
    public async Task Settling_returns_the_merchant_receipt()
    {
        // Only a POST to /api/v2/Captures is answered, with the approved body.
        _answer = (method, url) => (method, url) == ("POST", "/api/v2/Captures") ? (200, Approved) : (404, null);

        var result = await _terminal.SettleAsync(_connection, 42);

        // Settling fills only the message and the merchant receipt; the transaction id, card name
        // and customer receipt stay empty.
        Assert.Equal(new TerminalResult(TerminalOutcome.Approved, Message: "Godkendt", MerchantReceipt: "H|BUTIK|F"), result);
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            // Closing the listener makes GetContextAsync throw one of these, which ends the loop.
            try { context = await _listener.GetContextAsync(); }
            catch (Exception e) when (e is HttpListenerException or ObjectDisposedException) { return; }
            // The body is read in full before answering so it can be recorded.
            var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            var url = context.Request.RawUrl ?? "";
            lock (_requests) _requests.Add((context.Request.HttpMethod, url, body, context.Request.Headers["Authorization"]));
            var (status, json) = _answer(context.Request.HttpMethod, url);
            context.Response.StatusCode = status;
            // With a length, as the tests' gateway answers (an empty chunked answer can break the kept-alive connection).
            var bytes = Encoding.UTF8.GetBytes(json ?? "");
            context.Response.ContentLength64 = bytes.Length;
            // Only a JSON answer gets a content type and body; otherwise the length stays 0.
            if (json is not null)
            {
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
            }
            // Close sends the response and ends this request.
            context.Response.Close();
        }
    }

    /// <summary>
    /// Binds port 0 so the OS picks a port, reads the port back and frees it again for the caller
    /// to use.
    /// </summary>
    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Dispose() => _listener.Close();

    private sealed class FixedTime : TimeProvider
    {
        /// <summary>
        /// The fixed instant whose ISO form appears as the timestamp in the signature test.
        /// </summary>
        public override DateTimeOffset GetUtcNow() => new(2030, 1, 2, 3, 4, 5, 678, TimeSpan.Zero);
    }
}
