using System.Globalization;
using System.Text.Json;
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Counting;

/// <summary>
/// Stocktaking on mobile (ADR-0025): the warehouse worker walks the aisles logging
/// what is actually on the shelf, then sends one <see cref="CountBatch"/> back to
/// the PC, which resolves it into a stock draft with product-based VarianceCount
/// entries (<see cref="CountRegulation"/>).
/// </summary>
public sealed class StockCountService(SaperaSession session, LocalCache cache, ChangeJournal journal, TimeProvider time)
{
    // PC wire contract; do not change (ADR-0025).
    public const string SendKind = "stockcount.send";

    private const string DraftsList = "stockdrafts";
    private const string DetailType = "stockdraft";
    private const string LocationType = "location";
    private const string CountLineType = "countlines";

    // ---- drafts ----------------------------------------------------------

    /// <summary>Fresh from Sapera when online, else the cache.</summary>
    public async Task<CountDrafts> DraftsAsync(bool refresh)
    {
        // Without refresh or a login the network is skipped; going offline falls through to
        // whatever is already cached.
        if (refresh && session.Login is { } login)
        {
            try
            {
                // Hidden drafts are dropped; the rest are ordered Inventory first, then
                // VarianceCount, then other kinds, and by name within each kind.
                var drafts = (await session.CallAsync(
                        async clients => (await clients.Resolve<IStockDraftApiServiceAsyncClient>().GetAllStockDraftsInfoAsync(
                            new GetAllStockDraftsInfoRequest { BelongsToOrganizationalUnitId = login.OrganizationalUnitId.ToOptional() })).UnwrapValue(),
                        "DraftsAsync"))
                    .Where(it => !it.StockDraft.IsHidden)
                    .Select(it => new CountDraft(it.StockDraft.Id, it.StockDraft.DisplayName, it.StockDraft.Kind, it.StockDraftEntriesCount, it.StockDraft.IsNegativeCountInEntryAllowed))
                    .OrderBy(it => it.Kind switch { StockDraftKind.Settlement => 0, StockDraftKind.StockAdjustment => 1, _ => 2 })
                    .ThenBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
                    .ToList();

                // Each draft is cached on its own and the list stores only keys, so Cached can
                // rebuild the drafts without a connection.
                foreach (var draft in drafts)
                    cache.Put(DetailType, Key(draft.Id), JsonSerializer.Serialize(draft, Json));
                cache.PutList(DraftsList, drafts.Select(it => Key(it.Id)).ToList());
            }
            catch (OfflineException) { }
        }
        return Cached();
    }

    public CountDrafts Cached()
    {
        var list = cache.GetList(DraftsList);
        // A list that was never fetched has no timestamp, which tells callers apart from a fetched
        // but empty list.
        if (list is null)
            return new CountDrafts([], null);
        // Keys whose detail entry is missing or unreadable are skipped rather than returned as
        // null.
        var items = list.Keys
            .Select(key => cache.Get(DetailType, key) is { } payload
                ? JsonSerializer.Deserialize<CountDraft>(payload.Payload, Json)
                : null)
            .OfType<CountDraft>().ToList();
        return new CountDrafts(items, list.FetchedAt);
    }

    /// <summary>The current organisational unit's default product location.</summary>
    public async Task<CountLocation?> DefaultLocationAsync()
    {
        // The default location is cached with no expiry; once stored, it is served from the cache
        // without going online.
        if (cache.Get(LocationType, "default") is { } cached)
            return JsonSerializer.Deserialize<CountLocation>(cached.Payload, Json);
        if (session.Login is not { } login)
            return null;
        try
        {
            var location = await session.CallAsync(
                async clients => (await clients.Resolve<IProductLocationApiServiceAsyncClient>().GetDefaultProductLocationOfStockOuAsync(
                    new GetDefaultProductLocationOfStockOuRequest { OrganizationalUnitId = login.OrganizationalUnitId })).UnwrapValue().GetValueOrDefault(),
                nameof(DefaultLocationAsync));
            // A unit with no default location returns null and leaves the cache untouched, so the
            // next call asks again.
            if (location is null)
                return null;
            var result = new CountLocation(location.Id, location.DisplayName);
            cache.Put(LocationType, "default", JsonSerializer.Serialize(result, Json));
            return result;
        }
        catch (OfflineException) { return null; }
    }

    /// <summary>An existing Sapera count location (for keeping one as the worker's next location).</summary>
    public async Task<CountLocation?> LocationAsync(int locationId)
    {
        // This lookup needs no login check; a lookup while offline returns null unless the
        // location was cached before.
        if (cache.Get(LocationType, Key(locationId)) is { } cached)
            return JsonSerializer.Deserialize<CountLocation>(cached.Payload, Json);
        try
        {
            var location = await session.CallAsync(
                async clients => (await clients.Resolve<IProductLocationApiServiceAsyncClient>().GetProductLocationAsync(
                    new GetProductLocationRequest { Id = locationId })).UnwrapValue().GetValueOrDefault(),
                nameof(LocationAsync));
            if (location is null)
                return null;
            var result = new CountLocation(location.Id, location.DisplayName);
            cache.Put(LocationType, Key(locationId), JsonSerializer.Serialize(result, Json));
            return result;
        }
        catch (OfflineException) { return null; }
    }

    // ---- the working list (per draft) -------------------------------------

    public IReadOnlyList<CountLine> Lines(int draftId)
    {
        var cached = cache.Get(CountLineType, Key(draftId));
        return cached is null
            ? new List<CountLine>()
            : JsonSerializer.Deserialize<List<CountLine>>(cached.Payload, Json) ?? new List<CountLine>();
    }

    /// <summary>
    /// Logs <paramref name="product"/> at <paramref name="location"/>. First scan of a
    /// pair counts 1; a re-scan adds 1 (or takes <paramref name="setQuantity"/> for the
    /// screen's editing). The line is pushed to the top - the
    /// newest product is what the worker scans next.
    /// </summary>
    public IReadOnlyList<CountLine> Count(int draftId, MobileProduct product, CountLocation location, decimal? setQuantity = null)
    {
        var lines = Lines(draftId).ToList();
        var index = lines.FindIndex(it => it.ProductId == product.ProductId && it.VariantId == product.VariantId && it.LocationId == location.Id);
        // A re-scan of the same product, variant and location adds 1 to the stored quantity, so
        // three scans give 3; an explicit setQuantity replaces the count outright, including 0.
        var quantity = setQuantity ?? (index >= 0 ? lines[index].Quantity + 1 : 1);
        // The old line is removed before the insert so each product, variant and location triple
        // appears once and the newest sits at index 0.
        if (index >= 0)
            lines.RemoveAt(index);
        lines.Insert(0, new CountLine(product.ProductId, product.VariantId, product.Name, product.Identifier,
            location.Id, location.Name, quantity, time.GetLocalNow()));
        Save(draftId, lines);
        return lines;
    }

    public IReadOnlyList<CountLine> SetQuantity(int draftId, CountLine line, decimal quantity)
    {
        // Lines are matched on product, variant and location only, and editing a quantity also
        // resets its counted time.
        var lines = Lines(draftId).Select(it => Same(it, line) ? it with { Quantity = quantity, CountedAt = time.GetLocalNow() } : it).ToList();
        Save(draftId, lines);
        return lines;
    }

    public IReadOnlyList<CountLine> Remove(int draftId, CountLine line)
    {
        var lines = Lines(draftId).Where(it => !Same(it, line)).ToList();
        Save(draftId, lines);
        return lines;
    }

    /// <summary>
    /// Sends the worker's working list away. Sent = the list becomes a journal batch
    /// and the working list empties - one tap, no leftover screen to clear, no dialog
    /// to forget that a session is still open.
    /// </summary>
    public JournalEntry Send(CountDraft draft)
    {
        // A login is required because the batch carries the organisational unit and user name.
        var login = session.Login ?? throw new InvalidOperationException("Not logged in");
        var lines = Lines(draft.Id);
        var batch = new CountBatch(Guid.NewGuid(), draft.Id, draft.Name, login.OrganizationalUnitId, login.UserName, lines)
            { DraftKind = draft.Kind };

        // The total piece count is formatted with "0.##" in the current culture, so 2.5 + 1 gives
        // "3.5" (or "3,5") and 4 gives "4" with no decimals.
        var pieces = lines.Sum(it => it.Quantity).ToString("0.##", CultureInfo.CurrentCulture);
        var entry = journal.Add(
            SendKind,
            EntityKey(draft.Id),
            lines.Count == 1 ? Texts.LF("Optælling {0}: {1} linje, {2} stk.", draft.Name, lines.Count, pieces) : Texts.LF("Optælling {0}: {1} linjer, {2} stk.", draft.Name, lines.Count, pieces),
            JsonSerializer.Serialize(batch, Json),
            JsonSerializer.Serialize(new { DraftId = draft.Id }, Json));

        // The working list is emptied only after the journal entry is added, so if journal.Add
        // throws, the counted lines are kept.
        Save(draft.Id, []);
        return entry;
    }

    // ---- regulation ------------------------------------------------------

    /// <summary>
    /// The VarianceCount wire call resolved on the phone: one regulation per counted
    /// line, <c>Quantity</c> = counted − on-hand. The worker counts only what is on
    /// the shelf; every difference, including 0 → counted, is a regulation. Zero
    /// differences drop.
    /// </summary>
    public static IReadOnlyList<CountRegulation> Regulations(IReadOnlyList<CountLine> lines, IReadOnlyDictionary<(int ProductId, int? VariantId, int LocationId), decimal> stock) =>
        lines.Select(it => new CountRegulation(it, it.Quantity - stock.GetValueOrDefault((it.ProductId, it.VariantId, it.LocationId))))
            .Where(it => it.Difference != 0)
            .ToList();

    /// <summary>Stable journal key per draft, so edits and a resend replay onto the same draft.</summary>
    public static string EntityKey(int draftId) => $"{DetailType}:{draftId}";

    /// <summary>The wire payload's batch.</summary>
    public static CountBatch? ReadBatch(string payload) => JsonSerializer.Deserialize<CountBatch>(payload, Json);

    // ---- plumbing ---------------------------------------------------------

    private void Save(int draftId, IReadOnlyList<CountLine> lines) =>
        cache.Put(CountLineType, Key(draftId), JsonSerializer.Serialize(lines, Json));

    /// <summary>
    /// Name, identifier, quantity and time are ignored, so a line from an older copy of the list
    /// still matches.
    /// </summary>
    private static bool Same(CountLine a, CountLine b) => a.ProductId == b.ProductId && a.VariantId == b.VariantId && a.LocationId == b.LocationId;
    /// <summary>
    /// Invariant culture keeps cache keys identical whatever the phone's locale is.
    /// </summary>
    private static string Key(int id) => id.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Web defaults use camelCase names, so cached payloads and the wire batch must be read with
    /// these same options.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
}
