/*
 * Looks up Danish companies by name or CVR number through an HTTP API whose base address comes
 * from the device options, and checks a register setting that says whether this lookup is turned
 * on. SearchAsync and CompanyAsync each build a cache key and a query string and pass them to
 * GetAsync. GetAsync answers from a seven-day in-memory cache or fetches, turns error statuses
 * into localized exceptions, and hands the body to Parse. IsEnabledAsync reads one boolean setting
 * for the register's organizational unit through the session. The HttpClient belongs to the
 * CvrLookup instance and is released by Dispose.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Qualara.ApplicationBuilder.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record CustomerSurveyRow(int Id, string Type, DateTimeOffset? SubmittedAt, DateTimeOffset? CreatedAt, string SalesOrder);

public sealed record CustomerSubscriptionRow(int Number, string Name, string Subject, DateTime? Start, DateTime? NextRun, DateTime? EndAt);

public sealed record CvrCompany(string Cvr, string Name, string Address, string PostalCode, string City, string Phone, string Email)
{
    /// <summary>
    /// Blank parts are dropped before joining, so Cvr "12345678", Address "Vej 1", an empty
    /// PostalCode and City "By" give "CVR: 12345678 - Vej 1 - By".
    /// </summary>
    public string Description =>
        string.Join(" - ", new[] { "CVR: " + Cvr, Address, PostalCode, City }.Where(value => !string.IsNullOrWhiteSpace(value)));
}

public sealed class CvrLookup : IDisposable
{
    private static readonly TimeSpan CacheTime = TimeSpan.FromDays(7);
    private const int MaxHits = 10;
    private readonly RegisterAccess access;
    private readonly PosDeviceOptions options;
    private readonly HttpClient _http;
    /// <summary>
    /// Keys carry a "search:" or "company:" prefix so a name and a number never share an entry.
    /// Expired entries stay here until the same key is fetched again. Two concurrent misses both
    /// fetch, and the later write wins.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, (DateTimeOffset Expires, IReadOnlyList<CvrCompany> Hits)> _cache = new();

    public CvrLookup(RegisterAccess access, PosDeviceOptions options)
    {
        this.access = access;
        this.options = options;
        _http = CreateHttp();
    }

    public async Task<bool> IsEnabledAsync()
    {
        try
        {
            return await access.Session.CallAsync(async clients =>
            {
                var svc = clients.Resolve<ISettingsApiServiceAsyncClient>();
                var request = new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = "ActorsCvrLookup",
                    SettingSystemNames = new(1) { "Actors.CvrAutofillEnabled" },
                    LevelId = new LevelId { Id = access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                };
                // A missing setting or a null BoolValue counts as disabled.
                return (await svc.GetSettingValuesOnlyAsync(request)).UnwrapValue().FirstOrDefault()?.BoolValue == true;
            }, nameof(IsEnabledAsync));
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Session or service failures also read as disabled, so callers never see them.
            // OutOfMemoryException still propagates.
            return false;
        }
    }

    /// <summary>
    /// The cache key is lowercased but the query keeps the caller's casing, so "ACME " and "acme"
    /// share one cached result.
    /// </summary>
    public async Task<IReadOnlyList<CvrCompany>> SearchAsync(string name, CancellationToken cancellation = default) =>
        await GetAsync("search:" + name.Trim().ToLowerInvariant(), "?search=" + Uri.EscapeDataString(name.Trim()) + "&country=dk", cancellation);

    public async Task<CvrCompany?> CompanyAsync(string cvr, CancellationToken cancellation = default) =>
        (await GetAsync("company:" + cvr.Trim(), "?vat=" + Uri.EscapeDataString(cvr.Trim()) + "&country=dk", cancellation)).FirstOrDefault();

    /// <summary>
    /// The text must be exactly eight ASCII digits after trimming. " 12345678 " passes, while "1234
    /// 5678" and "1234567" fail.
    /// </summary>
    public static bool IsCvrNumber(string? text) =>
        text?.Trim() is { Length: 8 } cvr && cvr.All(char.IsAsciiDigit);

    private async Task<IReadOnlyList<CvrCompany>> GetAsync(string key, string query, CancellationToken cancellation)
    {
        // An expired entry falls through to a fresh request.
        if (_cache.TryGetValue(key, out var cached) && cached.Expires > DateTimeOffset.UtcNow)
        {
            return cached.Hits;
        }

        using var response = await _http.GetAsync(options.CvrApiUrl.TrimEnd('/') + query, cancellation);
        // A 429 response throws before the body is read, and nothing is cached.
        if (response.StatusCode == System.Net.HttpStatusCode.TooManyRequests)
        {
            throw new InvalidOperationException(Store.Localization.Texts.L("CVR-opslag er midlertidigt begrænset. Prøv igen senere."));
        }
        // A 404 is not treated as a failure. Its body still goes to Parse, where a NOT_FOUND error
        // yields an empty list.
        if (!response.IsSuccessStatusCode && response.StatusCode != System.Net.HttpStatusCode.NotFound)
        {
            throw new InvalidOperationException(Store.Localization.Texts.L("CVR-opslaget fejlede."));
        }

        var hits = Parse(await response.Content.ReadAsStringAsync(cancellation));
        // Empty results are cached too, so a miss is not retried for seven days. Exceptions skip
        // this line, so failures are never cached.
        _cache[key] = (DateTimeOffset.UtcNow + CacheTime, hits);
        return hits;
    }

    public static IReadOnlyList<CvrCompany> Parse(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        // NOT_FOUND means no hits. Any other error code throws with the message chosen by
        // ErrorText.
        if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("error", out var error))
        {
            return error.ToString() == "NOT_FOUND" ? Array.Empty<CvrCompany>()
                : throw new InvalidOperationException(ErrorText(error.ToString()));
        }
        if (root.ValueKind == JsonValueKind.Object)
        {
            var single = Company(root);
            return single is null ? Array.Empty<CvrCompany>() : new[] { single };
        }
        // Entries without a vat value are dropped before Take, so up to ten usable companies are
        // returned. Other root kinds give an empty list.
        return root.ValueKind == JsonValueKind.Array ? root.EnumerateArray().Select(Company).OfType<CvrCompany>().Take(MaxHits).ToList() : Array.Empty<CvrCompany>();
    }

    private static CvrCompany? Company(JsonElement element) =>
        Text(element, "vat") is not { } cvr ? null : new CvrCompany(cvr, Text(element, "name"), Text(element, "address"),
            Text(element, "zipcode"), Text(element, "city"), Text(element, "phone"), Text(element, "email"));

    /// <summary>
    /// String and number values are both accepted, with numbers taken as their JSON text. Absent or
    /// empty values become null, even though the record fields are declared non-nullable.
    /// </summary>
    private static string? Text(JsonElement element, string name) =>
        element.TryGetProperty(name, out var value) && value.ValueKind is JsonValueKind.String or JsonValueKind.Number && value.ToString() is { Length: > 0 } text ? text : null;

    private static string ErrorText(string code) => code switch
    {
        "QUOTA_EXCEEDED" => Store.Localization.Texts.L("Dagens kvote for CVR-opslag er brugt op."),
        "BANNED" => Store.Localization.Texts.L("CVR-opslag er spærret for denne adresse."),
        "INVALID_VAT" => Store.Localization.Texts.L("CVR-nummeret er ugyldigt."),
        _ => Store.Localization.Texts.L("CVR-opslaget fejlede.")
    };

    private static HttpClient CreateHttp()
    {
        // A request longer than ten seconds ends in an exception from GetAsync.
        var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        http.DefaultRequestHeaders.UserAgent.ParseAdd("SaperaGo/1.0 (+https://pos-vendor.example)");
        return http;
    }

    public void Dispose() => _http.Dispose();
}

public sealed record DashboardInfo(int Id, string Name, bool IsDefault);
