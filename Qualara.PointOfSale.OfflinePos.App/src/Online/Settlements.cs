using System.Text.Json;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

using Texts = Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>An actor with its summed unsettled amount.</summary>
public sealed record UnsettledActor(int ActorId, string? Name, decimal Amount);

/// <summary>
/// Manual and automatic settlement of the entries of customers and suppliers through Sapera.
/// </summary>
public sealed class Settlements
{
    private readonly RegisterAccess _access;
    /// <summary>
    /// Web defaults (camelCase, case-insensitive) are used both to write and to read the cache, so
    /// the payload round-trips.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>The most actors and open entries fetched.</summary>
    private const int MaxActors = 300;
    private const int MaxOpenEntries = 5000;

    /// <summary>The actors with unsettled entries of the kind that have open entries of both signs.</summary>
    internal static async Task<IReadOnlyList<ActorUnsettledInfo>> SettleableAsync(IAppContainer clients, EntryKind kind, int organizationalUnitId)
    {
        var rows = new List<ActorUnsettledInfo>();
        // At most MaxActors rows are read, in pages of 100.
        for (var offset = 0; offset < MaxActors; offset += 100)
        {
            var page = (await clients.Resolve<IActorFinancialSummaryApiServiceAsyncClient>().GetActorUnsettledInfosPageAsync(new()
            {
                Offset = offset, Count = 100, EntryKind = kind, OrganizationalUnitIds = new List<int> { organizationalUnitId }.ToOptional<IList<int>>()
            })).UnwrapValue();
            rows.AddRange(page.Entries);
            // A page shorter than the page size is the last one.
            if (page.Entries.Count < 100) break;
        }

        // Only actors with open entries of both signs are kept; when the entries run past the limit, all actors are kept.
        var signs = new Dictionary<int, (bool Positive, bool Negative)>();
        // Open entries are read in pages of 100 up to the limit, recording per actor whether any
        // positive and any negative amount was seen.
        for (var offset = 0; offset < MaxOpenEntries; offset += 100)
        {
            var openEntries = (await clients.Resolve<IFinancialEntryApiServiceAsyncClient>().GetUnsettledFinancialEntriesPageAsync(new()
            {
                Offset = offset, Count = 100, EntryKind = kind, OrganizationalUnitIds = new List<int> { organizationalUnitId }.ToOptional()
            })).UnwrapValue().Entries;
            foreach (var entry in openEntries)
            {
                var actorId = entry.ActorId;
                // Entries without an actor or with a zero amount say nothing about signs and are
                // skipped.
                if (!actorId.HasValue || entry.Amount == 0) continue;
                var sign = signs.GetValueOrDefault(actorId.Value);
                signs[actorId.Value] = (sign.Positive || entry.Amount > 0, sign.Negative || entry.Amount < 0);
            }
            // A short page means every open entry has been seen, so the sign filter is reliable
            // only at this point.
            if (openEntries.Count < 100)
                return rows.Where(it => signs.TryGetValue(it.ActorId, out var sign) && sign.Positive && sign.Negative).ToList();
        }

        // The limit was reached before a short page, so the signs may be incomplete. All actors
        // are returned unfiltered rather than wrongly dropping one.
        return rows;
    }

    public Settlements(RegisterAccess access) => _access = access;

    /// <summary>The unsettled actors as last seen online — for showing the guide while offline.</summary>
    public IReadOnlyList<UnsettledActor>? KnownUnsettled(EntryKind kind)
    {
        // Cached per entry kind, so the receivable and payable lists never mix.
        var known = _access.Cache.Get("unsettled", $"{kind}");
        return known == null ? null : JsonSerializer.Deserialize<List<UnsettledActor>>(known.Payload, Json);
    }

    /// <summary>The actors with unsettled amounts, sorted by the size of the amount, largest first; the last known ones while offline.</summary>
    public async Task<IReadOnlyList<UnsettledActor>> UnsettledAsync(EntryKind kind)
    {
        try
        {
            var result = await _access.Session.CallAsync(async clients =>
            {
                var unsettled = await SettleableAsync(clients, kind, _access.OrganizationalUnitId);
                // An actor may appear in several rows; its amounts are summed into one.
                var amounts = unsettled
                    .GroupBy(it => it.ActorId)
                    .ToDictionary(it => it.Key, it => it.Sum(row => row.UnsettledAmount));
                var names = new Dictionary<int, string>();
                // Names are fetched in batches of 100 ids. Archived actors are included so that
                // every listed actor can still be named.
                foreach (var batch in amounts.Keys.Chunk(100))
                {
                    var actors = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsAsync(new()
                    {
                        Ids = batch.ToOptional<IList<int>>(), PropertiesToLoad = ActorProperties.FieldSet, IncludeArchived = true.ToOptional()
                    })).UnwrapValue();
                    foreach (var actor in actors) names[actor.Id] = ActorName(actor);
                }
                // An actor the lookup did not return is shown by its id.
                return amounts.Select(it => new UnsettledActor(it.Key, names.GetValueOrDefault(it.Key) ?? $"{it.Key}", it.Value))
                    .OrderByDescending(it => Math.Abs(it.Amount)).ToList();
            }, nameof(UnsettledAsync));
            // The cache is written only after a successful online call, so it always holds the
            // last complete list.
            _access.Cache.Put("unsettled", $"{kind}", JsonSerializer.Serialize(result, Json));
            return result;
        }
        catch (OfflineException) when (KnownUnsettled(kind) is { } known)
        {
            return known;
        }
    }

    /// <summary>The planned settlements of the actor's drafts (<see cref="IDraftEntryApiServiceAsyncClient.GetDraftPlannedSettlementsForActorAsync"/>) as tuples of draft entry id, settler entry id and planned amount.</summary>
    public async Task<IReadOnlyList<(int DraftEntryId, int EntryId, decimal Amount)>> PlannedOnDraftsAsync(int actorId)
    {
        return await _access.Session.CallAsync(async clients =>
        {
            var planned = (await clients.Resolve<IDraftEntryApiServiceAsyncClient>()
                .GetDraftPlannedSettlementsForActorAsync(new() { ActorId = actorId })).UnwrapValue();
            return planned.Select(it => (it.DraftEntryId, it.EntryId, it.Amount)).ToList();
        }, nameof(PlannedOnDraftsAsync));
    }

    /// <summary>The actor's entries of a kind with what is still unsettled on each, worked out from the settlement relations, sorted by date; <paramref name="all"/> also the closed ones.</summary>
    public async Task<IReadOnlyList<OpenEntry>> EntriesAsync(int actorId, EntryKind kind, bool all = false)
    {
        return await _access.Session.CallAsync(async clients =>
        {
            var entries = (await clients.Resolve<IFinancialEntryApiServiceAsyncClient>().GetActorFinancialEntriesAsync(new()
            {
                ActorId = actorId, EntryKind = kind.ToOptional()
            })).UnwrapValue();
            var relations = (await clients.Resolve<IEntrySettlementApiServiceAsyncClient>()
                .GetEntrySettlementRelationsForActorAsync(new() { ActorId = actorId })).UnwrapValue().GetValueOrDefault() ?? [];
            // A relation settles both of its entries, so its amount counts toward each of the two
            // ids. Relations of other kinds are ignored.
            var settled = relations.Where(it => it.EntryKind == kind)
                .SelectMany(it => new[] { (it.Entry1Id, it.SettledAmount), (it.Entry2Id, it.SettledAmount) })
                .GroupBy(it => it.Item1).ToDictionary(it => it.Key, it => it.Sum(row => row.Item2));
            // Entries are filtered by the kind of their entry type. Entries without a type are
            // dropped.
            return entries.Where(it => it.EntryType?.Kind == kind)
                .Select(it => new OpenEntry(it.Id, it.FinancialDate, it.DueDate,
                    string.IsNullOrWhiteSpace(it.InvoiceIdentifier) ? null : it.InvoiceIdentifier,
                    string.IsNullOrWhiteSpace(it.Description) ? null : it.Description, it.AppendixNo,
                    it.Amount, Remaining(it.Amount, kind, settled.GetValueOrDefault(it.Id))))
                .Where(it => all || it.IsOpen)
                .OrderBy(it => it.Date).ThenBy(it => it.Id).ToList();
        }, nameof(EntriesAsync));
    }

    /// <summary>Pairs the chosen entries (<see cref="Pair"/>) and settles them in one command; returns the number of pairs settled and throws with the reason when Sapera refuses.</summary>
    public async Task<int> SettleAsync(int actorId, EntryKind kind, IReadOnlyList<OpenEntry> chosen)
    {
        var pairs = Pair(kind, chosen);
        // With nothing to pair, Sapera is not called at all.
        if (pairs.Count == 0) return 0;
        var result = await _access.Session.CallAsync(async clients =>
        {
            return (await clients.Resolve<IEntrySettlementApiServiceAsyncClient>().PerformEntriesSettlementAsync(new()
            {
                NewSettlements = pairs.ToOptional<IList<EntriesSettlementModel>>()
            })).UnwrapValue();
        }, nameof(SettleAsync));

        // A refusal carries no partial count; the whole command is reported as failed with a
        // localized reason.
        if (result.Code != PerformEntriesSettlementResultCode.Success)
            throw new InvalidOperationException(Texts.L(result.Code switch
            {
                PerformEntriesSettlementResultCode.SameSign =>
                    Texts.K("Posterne har samme fortegn og kan ikke udlignes mod hinanden."),
                PerformEntriesSettlementResultCode.DifferentActor =>
                    Texts.K("Posterne hører til forskellige kunder/leverandører."),
                PerformEntriesSettlementResultCode.DifferentEntryKind =>
                    Texts.K("Posterne er af forskellig art."),
                _ => Texts.K("Sapera afviste udligningen.")
            }));
        return pairs.Count;
    }

    /// <summary>Settles the actor automatically — <c>null</c> when it went through, the reason otherwise.</summary>
    public async Task<string?> SettleAutomaticallyAsync(int actorId)
    {
        // One actor is sent, so the first failing result is the only one that matters. An empty
        // result list counts as success.
        var failed = (await _access.Session.CallAsync(async clients =>
        {
            return (await clients.Resolve<IEntrySettlementApiServiceAsyncClient>().PerformAutomaticSettlementAsync(new()
            {
                ActorIds = new List<int> { actorId }.ToOptional<IList<int>>(), Mode = AutomaticSettlementMode.Full.ToOptional()
            })).UnwrapValue();
        }, nameof(SettleAutomaticallyAsync))).ActorResults.FirstOrDefault(it => !it.IsSuccess);
        // A failure without its own error text gets the generic refusal message.
        return failed == null ? null : failed.Error ?? Texts.L("Sapera afviste udligningen.");
    }

    /// <summary>How much is still unsettled on an entry of <paramref name="amount"/> when <paramref name="settledAmounts"/> are already settled, signed by the entry kind.</summary>
    public static decimal Remaining(decimal amount, EntryKind kind, decimal settledAmounts)
        => Math.Round(amount + Math.Sign(amount) * (kind == EntryKind.Creditor ? 1 : -1) * settledAmounts, 2);

    /// <summary>Pairs debits against credits by remaining amount, left to right; a remainder keeps going against the next entry.</summary>
    public static List<EntriesSettlementModel> Pair(EntryKind kind, IReadOnlyList<OpenEntry> chosen)
    {
        // Payable pairs are sent with negative amounts and receivable pairs with positive ones;
        // the pairing itself always works on positive magnitudes.
        var direction = kind == EntryKind.Creditor ? -1 : 1;
        // Closed entries and zero rests are dropped, so a chosen entry that is already settled
        // never takes part in a pair.
        var debits = chosen.Where(it => it.IsOpen && it.Remaining > 0).Select(it => (it.Id, Left: it.Remaining)).ToList();
        var credits = chosen.Where(it => it.IsOpen && it.Remaining < 0).Select(it => (it.Id, Left: -it.Remaining)).ToList();
        var pairs = new List<EntriesSettlementModel>();
        var di = 0;
        var ci = 0;
        while (di < debits.Count && ci < credits.Count)
        {
            // Each step settles the smaller of the two open rests, so at least one side is used
            // up. For example, debits 100 and 30 against credits 80 and 50 give pairs of 80, 20
            // and 30.
            var amount = Math.Min(debits[di].Left, credits[ci].Left);
            pairs.Add(new() { Entry1Id = debits[di].Id, Entry2Id = credits[ci].Id, Amount = Math.Round(direction * amount, 2) });
            debits[di] = (debits[di].Id, debits[di].Left - amount);
            credits[ci] = (credits[ci].Id, credits[ci].Left - amount);
            // When both rests are equal, both indices advance in the same step. Whatever is left
            // on the longer side once the other runs out stays unpaired.
            if (debits[di].Left == 0) di++;
            if (credits[ci].Left == 0) ci++;
        }
        return pairs;
    }

    private static string ActorName(Qualara.Actors.Web.ServiceClients.Actor actor)
    {
        var organizationName = actor.OrganizationFieldset?.OrganizationName;
        // Missing first or last names leave spaces that Trim removes, so a person with neither
        // name falls through to the actor text.
        var personName = (actor.PersonFieldset?.FirstName + " " + actor.PersonFieldset?.LastName).Trim();
        if (!string.IsNullOrWhiteSpace(organizationName)) return organizationName;
        if (personName.Length > 0) return personName;
        // The id is the final fallback when no name or text exists.
        return actor.ActorText ?? $"{actor.Id}";
    }
}
