using System.Text.Json;

using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Debitorkategoriernes visningsnavne efter systemnavn. De hentes online for
/// den organisatoriske enhed og huskes i cachen, så de også kan vises offline.
/// </summary>
public sealed class DebtorCategories
{
    private const string CacheScope = "debtorcategories";
    private const string CacheKey = "names";

    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private readonly RegisterAccess access;

    private IReadOnlyDictionary<string, string>? _names;

    public DebtorCategories(RegisterAccess access) => this.access = access;

    /// <summary>Visningsnavnet til et systemnavn. Findes det ikke, bruges systemnavnet selv.</summary>
    public string? Name(string? systemName) {
        if (systemName == null) {
            return null;
        }

        // A cache miss or a null payload leaves an empty map, so every system name falls back to
        // itself. The first read, from the cache or from memory, is kept for the life of this
        // instance.
        return (_names ?? Kept()).GetValueOrDefault(systemName) ?? systemName;
    }

    /// <summary>Visningsnavnene til vælgeren, uden dobbelte, A–Å.</summary>
    public IReadOnlyList<string> Names() =>
        (_names ?? Kept()).Values
            .Distinct()
            .OrderBy(it => it, StringComparer.CurrentCultureIgnoreCase)
            .ToList();

    /// <summary>
    /// Hentes hos onlineserveren, når kassen er online og listen endnu ikke
    /// er kendt. Huskes i cachen til offline brug; er forbindelsen væk, sker
    /// der intet.
    /// </summary>
    public async Task LoadAsync() {
        // Once names are known, whether loaded or read from the cache, no online reload happens.
        if (_names != null || !access.IsOnline) {
            return;
        }

        try {
            // Entries with blank system names are dropped, and for duplicates the first one wins,
            // so ToDictionary cannot throw. A blank display name falls back to the system name.
            var loaded = (await access.Session.CallAsync(
                async clients => (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>()
                        .GetDebtorCategoriesByOrganizationalUnitAsync(
                            new GetDebtorCategoriesByOrganizationalUnitRequest {
                                OrganizationalUnitId = access.OrganizationalUnitId.ToOptional()
                            }))
                    .UnwrapValue(),
                nameof(LoadAsync)))
                .Where(it => !string.IsNullOrWhiteSpace(it.SystemName))
                .DistinctBy(it => it.SystemName)
                .ToDictionary(
                    it => it.SystemName!,
                    it => string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName! : it.DisplayName);

            // The cache is written before _names is set, so a failed serialize leaves nothing
            // half-set.
            access.Cache.Put(CacheScope, CacheKey, JsonSerializer.Serialize(loaded, Json));
            _names = loaded;
        }
        catch (OfflineException) {
        }
    }

    /// <summary>
    /// This assigns _names as a side effect, so after one offline read LoadAsync returns early and
    /// never fetches online for this instance.
    /// </summary>
    private IReadOnlyDictionary<string, string> Kept() =>
        _names = access.Cache.Get(CacheScope, CacheKey) is { } hit
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(hit.Payload, Json) ?? new()
            : new();
}
