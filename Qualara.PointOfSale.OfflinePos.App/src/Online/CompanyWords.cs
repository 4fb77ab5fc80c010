using System.Text.Json;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Applies the company's own word for the entities (<i>a serial-number product</i>, <i>a sales order</i>) over the
/// default text. Sapera hands the words over, the terminal keeps the last set, and where neither has any the default text stays.</summary>
public static class CompanyWords
{
    private static readonly Dictionary<LocalizableCaptionEntityKind, (string Singular, string Plural)> Defaults = new()
    {
        [LocalizableCaptionEntityKind.ProductInstance] = ("Serienummervare", "Serienummervarer"),
        [LocalizableCaptionEntityKind.SalesOrder] = ("Salgsordre", "Salgsordrer"),
        [LocalizableCaptionEntityKind.SerialNumber] = ("Serienummer", "Serienumre"),
    };

    private const string CacheKey = "company_words";

    public static void Apply(LocalCache cache)
    {
        var raw = cache.GetSetting(CacheKey);
        // Nothing cached yet leaves the default texts in place.
        if (raw is null) return;
        // The cache holds a JSON array of two-string arrays, default word first, company word
        // second; entries of any other length are skipped below.
        var pairs = JsonSerializer.Deserialize<List<string[]>>(raw);
        if (pairs is not null)
            Texts.Current?.UseWords(pairs.Where(it => it.Length == 2)
                .Select(it => (it[0], it[1])));
    }

    /// <summary>Re-reads the words from Sapera and keeps them. Best effort: the previous set stays on failure.</summary>
    public static async Task RefreshAsync(SaperaSession session, LocalCache cache)
    {
        IReadOnlyList<LocalizableCaption> captions;
        try
        {
            captions = (await session.CallAsync<List<KeyedResult<int, LocalizableCaption>>>(async clients =>
                    (await clients.Resolve<ILocalizableCaptionApiServiceAsyncClient>()
                        .GetLocalizableCaptionsAsync(new GetLocalizableCaptionsRequest())).UnwrapValue(), "RefreshAsync"))
                .Select(it => it.GetValueOrDefault()).OfType<LocalizableCaption>().ToList();
        }
        catch (MisaviaCallException)
        {
            // The cached set and the texts already applied stay untouched when Sapera cannot be
            // reached.
            return;
        }

        var pairs = new List<string[]>();
        foreach (var caption in captions)
        {
            // Only the entity kinds with a default text are applied; others from Sapera are
            // dropped.
            if (!Defaults.TryGetValue(caption.EntityKind, out var defaults))
                continue;
            // A blank caption would replace the default with nothing, so only non-blank ones
            // become pairs, trimmed.
            if (!string.IsNullOrWhiteSpace(caption.SingularCaption))
                pairs.Add([defaults.Singular, caption.SingularCaption.Trim()]);
            if (!string.IsNullOrWhiteSpace(caption.PluralCaption))
                pairs.Add([defaults.Plural, caption.PluralCaption.Trim()]);
        }
        // Stored even when empty, so the next Apply uses this set rather than an older one.
        cache.SetSetting(CacheKey, JsonSerializer.Serialize(pairs));
        Texts.Current?.UseWords(pairs.Select(it => (it[0], it[1])));
    }
}
