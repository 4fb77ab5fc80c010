/*
 * Runs one card payment or a batch settlement through a terminal's REST server and turns the reply
 * into a TerminalResult. PayAsync starts the sale unless resuming, then PollAsync loops: a single
 * abort if cancellation was requested, the terminal's dialog text passed to onText, a one-second
 * wait, then a status request until something other than 204 arrives or the polls run out. Every
 * request goes through SendAsync, which builds the URL from BaseAddress and Version, adds the
 * integration key and, for API version 2, a SHA-256 signature header. Connection failures during a
 * payment become an Unknown outcome, so the cashier checks the terminal instead of assuming
 * failure.
 */
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.OfflinePos.Shared.Payments;

/// <summary>
/// Talks to a card terminal over Worldline's REST server. The terminal is the only place that knows the outcome.
/// </summary>
public sealed class WorldlineTerminal
{
    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading; nulls are left out of
    /// request bodies and enums travel as strings.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Converters = { new JsonStringEnumConverter() },
    };
    /// <summary>
    /// With the one-second delay, 180 polls wait at least three minutes before giving up.
    /// </summary>
    private const int MaxPolls = 180;
    private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);
    private const string LostMessage = "Kassen mistede forbindelsen til terminalen under betalingen. Se på terminalen, om betalingen gik igennem.";
    /// <summary>
    /// A shared template that callers copy with `with` to set a more specific Message.
    /// </summary>
    private static TerminalResult Unknown { get; } = new(TerminalOutcome.Unknown, null, null, LostMessage, null, null);

    private static string Lost(Exception e)
    {
        // A timeout arrives as TaskCanceledException and is shown as "timeout"; otherwise the
        // inner exception's message, such as the socket error behind an HttpRequestException, is
        // preferred over the wrapper's.
        var device = e is TaskCanceledException ? "timeout" : e.InnerException?.Message ?? e.Message;
        return $"{LostMessage} ({device})";
    }

    private readonly HttpMessageHandler handler;
    // System.TimeProvider for the signature timestamp.
    private readonly TimeProvider time;

    public WorldlineTerminal(HttpMessageHandler handler, TimeProvider time)
    {
        this.handler = handler;
        this.time = time;
    }

    /// <param name="resume">
    /// The previous attempt never came back, so the terminal may still be holding its payment.
    /// Ask after that one instead of starting another.
    /// </param>
    public async Task<TerminalResult> PayAsync(WorldlineConnection connection, string operationId, decimal amount, int receiptWidth, Action<string> onText, CancellationToken cancellation, bool resume = false)
    {
        // disposeHandler false keeps the injected handler usable after this per-call client is
        // disposed.
        using var http = new HttpClient(handler, disposeHandler: false) { Timeout = TimeSpan.FromMinutes(3) };
        var kind = "Sales";
        try
        {
            if (!resume)
            {
                // The amount is sent in øre with halves rounded away from zero: 123.455 becomes
                // 12345.5 and then 12346. The operationId is what the later dialog, status and
                // abort requests use to address this payment.
                using var response = await SendAsync(http, connection, HttpMethod.Post, "/api/" + Version(connection) + "/" + kind + "?operationId=" + WebUtility.UrlEncode(operationId),
                    new
                    {
                        TransactionAmount = (int)Math.Round(amount * 100, MidpointRounding.AwayFromZero),
                        CurrencyCode = "DKK",
                        ReceiptWidthCharacters = receiptWidth,
                    }, cancellation);
                // A non-success reply to the start request is reported as Failed with the server's
                // description, and no polling takes place.
                if (!response.IsSuccessStatusCode)
                    return new TerminalResult(TerminalOutcome.Failed, null, null, await ErrorAsync(response), null, null);
            }

            // When resuming, polling goes straight to the earlier operationId, where a 404 is read
            // as the payment never having happened.
            return await PollAsync(http, connection, kind, operationId, onText, cancellation, resume);
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
        {
            // The cause is appended in parentheses after the standard lost-connection message.
            return Unknown with { Message = Lost(e) };
        }
    }

    private async Task<TerminalResult> PollAsync(HttpClient http, WorldlineConnection connection, string kind, string operationId, Action<string> onText, CancellationToken cancellation, bool resume)
    {
        var aborted = false;
        for (int attempt = 0; attempt < MaxPolls; attempt++)
        {
            // Asked once. If it were asked again every lap, the cashier could never get out.
            if (cancellation.IsCancellationRequested && !aborted)
            {
                aborted = true;
                // This uses CancellationToken.None so the abort is not cancelled by the same
                // token. The reply is only disposed, and polling goes on so the terminal's final
                // outcome is still read.
                using (await SendAsync(http, connection, HttpMethod.Post, $"/api/{Version(connection)}/Abort/{WebUtility.UrlEncode(operationId)}", null, CancellationToken.None))
                {
                }
            }

            // Dialog text is best effort: only a 200 is parsed, and any other status is skipped.
            using (var dialog = await SendAsync(http, connection, HttpMethod.Get, $"/api/{Version(connection)}/Dialogs/{WebUtility.UrlEncode(operationId)}", null, CancellationToken.None))
            {
                if (dialog.StatusCode == HttpStatusCode.OK)
                {
                    var message = await ReadAsync<DialogResponse>(dialog);
                    if (message is not null)
                        onText(string.Join(" ", message.Title, message.Text).Trim());
                }
            }

            // This wait is deliberately not tied to the token, so cancelling cannot end the loop
            // before an outcome arrives.
            await Task.Delay(PollInterval, CancellationToken.None);

            using var response = await SendAsync(http, connection, HttpMethod.Get, $"/api/{Version(connection)}/{kind}/{WebUtility.UrlEncode(operationId)}/status", null, CancellationToken.None);
            // 204 means the payment is still in progress.
            if (response.StatusCode == HttpStatusCode.NoContent)
                continue;
            // Only when resuming; on a fresh payment a 404 falls to the next check and stays
            // Unknown.
            if (resume && response.StatusCode == HttpStatusCode.NotFound)
                return new TerminalResult(TerminalOutcome.Cancelled, null, null, "Terminalen kender ikke betalingen; den blev ikke gennemført.", null, null);
            if (!response.IsSuccessStatusCode)
                return Unknown with { Message = await ErrorAsync(response) };

            var answer = await ReadAsync<PaymentResponse>(response) ?? throw new InvalidOperationException("The terminal sent no answer");
            // Any value other than exactly "Approved" or "Declined", including null, counts as
            // Cancelled.
            var outcome = answer.TransactionOutcome switch
            {
                "Approved" => TerminalOutcome.Approved,
                "Declined" => TerminalOutcome.Declined,
                _ => TerminalOutcome.Cancelled,
            };
            return new TerminalResult(outcome, answer.TransactionId, answer.CardProductName, answer.TerminalResponse?.Description, answer.Receipt?.Customer?.Text(), answer.Receipt?.Merchant?.Text());
        }
        // Reached only after 180 status replies of 204.
        return Unknown with { Message = "Terminalen svarede ikke i tide. Se på terminalen, om betalingen gik igennem." };
    }

    /// <summary>
    /// Captures the terminal's batch in one request without polling; only the merchant receipt
    /// comes back, with no transaction id or card name.
    /// </summary>
    public async Task<TerminalResult> SettleAsync(WorldlineConnection connection, int receiptWidth)
    {
        using var http = new HttpClient(handler, disposeHandler: false) { Timeout = TimeSpan.FromMinutes(3) };
        using var response = await SendAsync(http, connection, HttpMethod.Post, "/api/" + Version(connection) + "/Captures",
            new { Abort = false, ReceiptWidthCharacters = receiptWidth }, CancellationToken.None);
        if (!response.IsSuccessStatusCode)
            return new TerminalResult(TerminalOutcome.Failed, null, null, await ErrorAsync(response), null, null);

        var answer = await ReadAsync<PaymentResponse>(response) ?? throw new InvalidOperationException("The terminal sent no answer");
        return new TerminalResult(
            answer.TransactionOutcome == "Approved" ? TerminalOutcome.Approved : answer.TransactionOutcome == "Declined" ? TerminalOutcome.Declined : TerminalOutcome.Cancelled,
            null, null, answer.TerminalResponse?.Description, null, answer.Receipt?.Merchant?.Text());
    }

    private static string Version(WorldlineConnection connection) => connection.IsApiVersion2 ? "v2" : "v1";

    private async Task<HttpResponseMessage> SendAsync(HttpClient http, WorldlineConnection connection, HttpMethod method, string path, object? body, CancellationToken cancellation)
    {
        // The body is serialized once so the exact string sent is also the string signed.
        var json = body is null ? null : JsonSerializer.Serialize(body, Json);
        using var request = new HttpRequestMessage(method, BaseAddress(connection) + path);
        request.Headers.Add("Integration-Key", connection.IntegrationKey);
        request.Headers.Add("Accept", "application/json");
        if (json is not null)
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
        if (connection.IsApiVersion2)
        {
            var timestamp = time.GetUtcNow().UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
            // Only the path is signed, not scheme or host, and a missing body or secret key is
            // signed as an empty string.
            request.Headers.TryAddWithoutValidation("Authorization", "Samport-Keyed-Hash-v1 " + timestamp + " " + Signature(connection.SecretKey ?? "", timestamp, method.Method, path, json ?? ""));
        }
        // The caller owns and disposes the returned response.
        return await http.SendAsync(request, cancellation);
    }

    private static async Task<T?> ReadAsync<T>(HttpResponseMessage response) =>
        JsonSerializer.Deserialize<T>(await response.Content.ReadAsStringAsync(), Json);

    /// <summary>
    /// The server's JSON description is preferred; a non-JSON body or an empty description falls
    /// back to the status, such as "500 Internal Server Error".
    /// </summary>
    private static async Task<string> ErrorAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        try { if (JsonSerializer.Deserialize<ErrorResponse>(body, Json)?.Description is { Length: > 0 } description) return description; }
        catch (JsonException) { }
        return $"Terminalen svarede {(int)response.StatusCode} {response.ReasonPhrase}";
    }

    public static string Signature(string secretKey, string timestamp, string method, string path, string body)
    {
        // The secret key wraps the newline-joined fields on both ends; the result is the Base64 of
        // the SHA-256 digest.
        var data = $"{secretKey}\n{timestamp}\n{method}\n{path}\n{body}\n{secretKey}";
        return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(data)));
    }

    public static string BaseAddress(WorldlineConnection connection)
    {
        var address = connection.Address.Trim().TrimEnd('/');
        if (!address.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            address = (connection.IsApiVersion2 ? "http://" : "https://") + address;
        return connection.IsApiVersion2 && new Uri(address).IsDefaultPort ? address + ":8080" : address;
    }

    private sealed record PaymentResponse(ReceiptContainer? Receipt, TerminalText? TerminalResponse, string? TransactionId, string? CardProductName, string? TransactionOutcome);
    private sealed record ReceiptContainer(TerminalReceipt? Customer, TerminalReceipt? Merchant);
    private sealed record DialogResponse(string? Title, string? Text);

    private sealed record TerminalReceipt(bool ShouldPrint, string? Plain, EmbeddedPlain? EmbeddedPlain)
    {
        /// <summary>
        /// EmbeddedPlain wins over Plain. Plain has its tabs widened to four spaces, and a null
        /// Header or Footer concatenates as empty.
        /// </summary>
        public string? Text() => EmbeddedPlain is null
            ? Plain?.Replace("\t", "    ")
            : EmbeddedPlain.Header + EmbeddedPlain.Content + EmbeddedPlain.Footer;
    }
    private sealed record EmbeddedPlain(string? Header, string Content, string? Footer);
    private sealed record TerminalText(string Description);
    /// <summary>
    /// ErrorAsync reads only Description.
    /// </summary>
    private sealed record ErrorResponse(string Id, string? Description);
}
