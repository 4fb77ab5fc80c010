/*
 * Diagnoses stock valuation for the active session in three ways: system-wide counts of failed,
 * pending and blocked cost price adjustments; a per-product FIFO comparison between a running
 * Count * CostPrice sum and the backend's RunningFifoStockValue; and the ledger balance of the
 * accounts in the Inventory account group. Each public method opens a token scope from the active
 * session's token before it calls any service client. None of them throws to the caller. A failure
 * becomes a result object with the message in its error field and zero or empty numbers.
 * FindFifoDivergence either traces one location entry by entry or, when no location matches,
 * returns one difference row per location that holds stock entries for the product.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed partial class StockValueAnalysis
{
    /// <summary>
    /// Health check af den automatiske kostprisregulering på systemniveau (ikke pr. produkt).
    /// Tæller fejlede, ventende og blokerede reguleringer og giver tilsvarende hints.
    /// </summary>
    public StockAdjustmentDiagnostics GetAdjustmentDiagnostics()
    {
        try
        {
            // The scope is disposed when the try block ends, so every counting call below must
            // stay inside it.
            using var tokenScope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            // Only the failed count asks for a sample error, and that error is appended to the
            // failed hint only when it is not null.
            var (failedCount, lastError) = CountRequisitions(StockAdjustmentRequisitionState.Failed, includeSampleError: true);
            var (pendingCount, _) = CountRequisitions(StockAdjustmentRequisitionState.Pending, includeSampleError: false);
            var blockedCount = GetBlockedAdjustmentCount(null);

            var hints = new List<string>();
            if (failedCount > 0)
            {
                hints.Add($"{failedCount} reguleringsrekvisition(er) er i FEJLET tilstand — den automatiske regulering fejler." +
                          (lastError != null ? $" Fejl: {lastError}" : ""));
            }
            if (pendingCount > 0)
            {
                hints.Add($"{pendingCount} reguleringsrekvisition(er) afventer stadig behandling (Pending).");
            }
            if (blockedCount > 0)
            {
                hints.Add($"{blockedCount} kostprisregulering(er) er BLOKERET — typisk fordi posteringen ligger i en lukket regnskabsperiode; de slår først igennem når de godkendes / perioden åbnes.");
            }
            // With nothing to report, the list still gets one message, so a successful result
            // never has an empty hint list.
            if (hints.Count == 0)
            {
                hints.Add("Ingen fejlede, ventende eller blokerede reguleringer på systemniveau. Om automatisk kostprisregulering er slået til afhænger af org.enheden — det tjekkes pr. produkt i explain_stock_discrepancy.");
            }

            return new StockAdjustmentDiagnostics(pendingCount, failedCount, lastError, blockedCount, hints, null);
        }
        catch (Exception exception)
        {
            // Any exception, including one raised while the token scope starts, yields all-zero
            // counts, no hints and the exception message as the last field.
            return new StockAdjustmentDiagnostics(0, 0, null, 0, Array.Empty<string>(), exception.Message);
        }
    }

    /// <summary>
    /// FIFO-lagerværdi for ét produkt: sammenligner den løbende beregnede værdi (sum af Count * CostPrice)
    /// med backendens bogførte RunningFifoStockValue og finder de lagerposter, hvor differencen ændrer sig mest.
    /// Uden gyldig lokation returneres differencen pr. lokation i stedet.
    /// </summary>
    public FifoDivergenceResult FindFifoDivergence(string productIdentifier, string? locationIdentifier, decimal materialityKr = 1m, int maxDrivers = 20)
    {
        // Both identifiers are trimmed, and null becomes the empty string, so an empty location
        // later means no location filter.
        var pid = productIdentifier?.Trim() ?? "";
        var lid = locationIdentifier?.Trim() ?? "";
        if (string.IsNullOrEmpty(pid))
        {
            return FifoDivergenceError(pid, lid, "productIdentifier er påkrævet.");
        }

        try
        {
            using var tokenScope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

            var productResponse = _modelController.Resolve<IProductApiServiceClient>().GetProductInfosByIdentifiers(
                new GetProductInfosByIdentifiersRequest { Identifiers = new List<string> { pid } });
            if (productResponse.IsFailed)
            {
                return FifoDivergenceError(pid, lid, $"Produkt-opslag fejlede: {productResponse.Error?.ToString() ?? "ukendt"}");
            }
            // The lookup returns one result per identifier; failed items are skipped, and the
            // first successful non-null value is used.
            var info = productResponse.UnwrapValue().Where(k => k.IsSuccess()).Select(k => k.GetValueOrDefault()).FirstOrDefault(v => v != null);
            if (info == null)
            {
                return FifoDivergenceError(pid, lid, $"Produktet '{pid}' blev ikke fundet.");
            }

            // Lokationsnavne hentes side for side.
            var locNames = new Dictionary<int, string>();
            var locClient = _modelController.Resolve<IProductLocationApiServiceClient>();
            // Location names are read in pages of 500 until a page returns fewer than 500 entries.
            // A failed page stops the loop without an error, so the locations it missed show their
            // numeric id instead of a name.
            for (var locOffset = 0; ; )
            {
                var locPage = locClient.GetProductLocationPage(new GetProductLocationPageRequest
                {
                    Offset = locOffset,
                    Count = 500
                });
                if (locPage.IsFailed)
                {
                    break;
                }
                var locEntries = locPage.UnwrapValue().Entries?.ToList() ?? new List<ProductLocation>();
                foreach (var pl in locEntries)
                {
                    // A location without a display name is stored under its id as text, which the
                    // filter match below also accepts.
                    locNames[pl.Id] = pl.DisplayName ?? pl.Id.ToString();
                }
                if (locEntries.Count < 500)
                {
                    break;
                }
                locOffset += locEntries.Count;
            }

            // Validér location-filter navn/id → numerisk id. Fremmed navn → tydelig fejl i stedet for stille nul-resultat.
            int? filterLocId = null;
            if (!string.IsNullOrEmpty(lid))
            {
                foreach (var kv in locNames)
                {
                    // The first location whose trimmed name equals the filter (ignoring case), or
                    // whose id as text equals it, is chosen; for example, the filter "12" matches
                    // a location named "12" or one with id 12.
                    if (string.Equals(kv.Value.Trim(), lid, StringComparison.OrdinalIgnoreCase) || kv.Key.ToString() == lid)
                    {
                        filterLocId = kv.Key;
                        break;
                    }
                }
            }

            var stockClient = _modelController.Resolve<IStockEntryApiServiceClient>();

            // Pull availability én side ad gangen indtil < pageSize.
            List<GetProductAvalabilityResultItem> Pull(int? filterLocationId)
            {
                var items = new List<GetProductAvalabilityResultItem>();
                for (var offset = 0; ; )
                {
                    var filter = new GetProductAvailabilityPageRequestFilter();
                    if (filterLocationId != null)
                    {
                        var locId = filterLocationId.GetValueOrDefault();
                        filter.ProductLocationIds = Optional.New<IReadOnlyList<int>>(new List<int> { locId });
                    }
                    var response = stockClient.GetProductAvailabilityPage(new GetProductAvailabilityPageRequest
                    {
                        ProductId = info.Id,
                        Offset = offset,
                        Count = 500,
                        Filter = Optional.New(filter)
                    });
                    if (response.IsFailed)
                    {
                        throw new InvalidOperationException($"Availability-opslag fejlede: {response.Error?.ToString() ?? "ukendt"}");
                    }
                    var list = response.UnwrapValue().Entries?.ToList() ?? new List<GetProductAvalabilityResultItem>();
                    items.AddRange(list);
                    if (list.Count < 500)
                    {
                        break;
                    }
                    offset += list.Count;
                }
                return items;
            }

            // No filter location means either that no location was given or that the given text
            // matched none; both cases return the per-location overview instead of the entry
            // trace.
            if (filterLocId == null)
            {
                // Hent stock-entries for at udlede hvilke lokationer produktet faktisk ligger i.
                var locIds = new HashSet<int>();
                // Stock entries are paged only to collect distinct location ids. A failed page
                // ends the loop with the ids gathered so far.
                for (var eOffset = 0; ; )
                {
                    var epage = stockClient.GetStockEntryPage(new GetStockEntryPageRequest
                    {
                        ProductId = Optional.New(info.Id),
                        Offset = eOffset,
                        Count = 500
                    });
                    if (epage.IsFailed)
                    {
                        break;
                    }
                    var eList = epage.UnwrapValue().Entries?.ToList() ?? new List<StockEntry>();
                    foreach (var e in eList)
                    {
                        var locId = e.ProductLocationId;
                        locIds.Add(locId);
                    }
                    if (eList.Count < 500)
                    {
                        break;
                    }
                    eOffset += eList.Count;
                }

                // Pull availability pr. distinkt lokation ad gangen.
                var locations = new List<FifoDivergenceLocation>();
                foreach (var locId in locIds)
                {
                    var locItems = Pull(locId); // locId er allerede int
                    if (locItems.Count == 0)
                    {
                        continue;
                    }
                    // A location's booked value is the RunningFifoStockValue of its last item,
                    // ordered by date and then entry id. Its computed value sums every item's
                    // Count * CostPrice, with a missing cost counted as zero.
                    var locLastItem = locItems.OrderBy(x => x.StockDate).ThenBy(x => x.StockEntryId).Last();
                    var locComputed = Math.Round(locItems.Sum(x => x.Count * (x.CostPrice ?? 0m)), 2);
                    var locBooked = Math.Round(locLastItem.RunningFifoStockValue ?? 0m, 2);
                    // For example, items of 10 x 5 and 5 x 6 give a computed value of 80; with a
                    // last booked value of 78, the difference is 2.
                    locations.Add(new FifoDivergenceLocation(locId, locNames.GetValueOrDefault(locId, locId.ToString()), locComputed, locBooked, Math.Round(locComputed - locBooked, 2), locItems.Count));
                }
                // Største differencer først.
                locations = locations.OrderByDescending(l => Math.Abs(l.Diff)).ToList();

                // The hint is set only when location text was given, since reaching this point
                // with text means it matched no location.
                var computedMissingHint = string.IsNullOrEmpty(lid) ? null : $"Lokationen '{lid}' blev ikke fundet — vælg en af produktets lokationer nedenfor.";
                // The first flag is false because no entry drivers are returned; the later true
                // flag marks this as the per-location form of the result.
                return new FifoDivergenceResult(false, pid, lid, info.Id, null, null, 0, 0, 0, Array.Empty<FifoDivergenceEntry>(), true, locations, computedMissingHint);
            }

            var availabilityItems = Pull(filterLocId);

            // Lagerposterne gennemløbes fra ældste til nyeste.
            var ordered = availabilityItems.OrderBy(i => i.StockDate).ThenBy(i => i.StockEntryId).ToList();

            // computed accumulates Count * CostPrice in date order. previousBooked holds the
            // previous item's rounded difference, not a booked value, so deltaDrift is how much
            // this item changed the difference.
            decimal computed = 0m;
            decimal previousBooked = 0m;
            string? firstDriverDate = null;
            var candidates = new List<FifoDivergenceEntry>();
            foreach (var item in ordered)
            {
                var cost = item.CostPrice ?? 0m;
                computed += item.Count * cost;
                var bookedAfter = item.RunningFifoStockValue ?? 0m;
                var diffAfter = Math.Round(computed - bookedAfter, 2);
                var deltaDrift = Math.Round(diffAfter - previousBooked, 2);

                // Trace with materialityKr 1. First, 10 x 5 booked at 50 gives a difference of 0
                // and a delta of 0, so it is skipped. Then 5 x 6 booked at 78 gives computed 80, a
                // difference of 2 and a delta of 2, so it is recorded. Then -3 x 5 booked at 63
                // gives computed 65, a difference of 2 and a delta of 0, so it is skipped.
                if (Math.Abs(deltaDrift) >= materialityKr)
                {
                    candidates.Add(new FifoDivergenceEntry(
                        item.StockEntryId,
                        item.StockDate.ToString("yyyy-MM-dd"),
                        item.Count,
                        Math.Round(cost, 2),
                        Math.Round(computed, 2),
                        Math.Round(bookedAfter, 2),
                        diffAfter,
                        deltaDrift));
                    // The date is set only for a recorded item, and only when the difference
                    // itself, not just its change, reaches the threshold; in the trace above, that
                    // is the second item's date.
                    if (firstDriverDate == null && Math.Abs(diffAfter) >= materialityKr)
                    {
                        firstDriverDate = item.StockDate.ToString("yyyy-MM-dd");
                    }
                }

                previousBooked = diffAfter;
            }

            // With no availability items, both totals are zero and no entries are returned.
            var last = ordered.LastOrDefault();
            var bookedTotal = Math.Round(last?.RunningFifoStockValue ?? 0m, 2);
            var computedTotal = Math.Round(computed, 2);
            // Drivers are ranked by the size of their change in the difference, not by date. A
            // maxDrivers of zero or less falls back to 20.
            var entries = candidates
                .OrderByDescending(c => Math.Abs(c.DiffDelta))
                .Take(maxDrivers <= 0 ? 20 : maxDrivers)
                .ToList();

            // The first flag is true exactly when at least one driver was kept. The final
            // difference subtracts the rounded booked total from the unrounded running sum.
            return new FifoDivergenceResult(
                entries.Count > 0,
                pid,
                lid,
                info.Id,
                filterLocId,
                firstDriverDate,
                computedTotal,
                bookedTotal,
                Math.Round(computed - bookedTotal, 2),
                entries,
                false,
                Array.Empty<FifoDivergenceLocation>(),
                null);
        }
        catch (Exception exception)
        {
            // Catches failures from the product lookup, the availability pages and anything else
            // in the try block, and returns the trimmed identifiers with the message.
            return FifoDivergenceError(pid, lid, exception.Message);
        }
    }

    /// <summary>
    /// The shared error shape has no product or location id, zero totals, empty entry and location
    /// lists, and the per-location flag set to false.
    /// </summary>
    private static FifoDivergenceResult FifoDivergenceError(string pid, string lid, string error) =>
        new FifoDivergenceResult(false, pid, lid, null, null, null, 0, 0, 0, Array.Empty<FifoDivergenceEntry>(), false, Array.Empty<FifoDivergenceLocation>(), error);

    /// <summary>
    /// Regnskabsmæssig lagerkostpris (det aktive regnskabs 'Inventory'-kontogruppe).
    /// Summerer saldoen på tværs af kontogruppens konti; regnskabsomfanget fra den aktive session.
    /// </summary>
    public BookedStockValueResult GetBookedStockValue(string? asOfDate = null)
    {
        try
        {
            using var tokenScope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

            // Blank or whitespace text means no cutoff, so balances are taken without a date
            // filter.
            DateTimeOffset? cutoffDateTimeOffset = !string.IsNullOrWhiteSpace(asOfDate)
                ? ParseAsOfDate(asOfDate)
                : null;

            var accountGroupClient = _modelController.Resolve<IAccountGroupApiServiceClient>();
            // All account groups for the session's organizational unit are fetched, and the first
            // whose SystemName equals "Inventory" (ignoring case) is used.
            var inventoryGroup = AccountGroupPaging.FetchAll(accountGroupClient, _modelController.ActiveSessionInfo.OrganizationalUnitId)
                                                    .FirstOrDefault(g => string.Equals(g.SystemName, "Inventory", StringComparison.OrdinalIgnoreCase));
            if (inventoryGroup == null)
            {
                return new BookedStockValueResult(0m, Array.Empty<string>(), Error: "Ingen 'Inventory'-kontogruppe fundet — lagerkontiene er ikke sat op som account group for dette regnskab.");
            }

            // The group is fetched again by id with PropertiesToLoad set to Accounts to get its
            // account list.
            var groupResponse = accountGroupClient.GetAccountGroup(new GetAccountGroupRequest
            {
                Id = inventoryGroup.Id,
                PropertiesToLoad = AccountGroupProperties.Accounts
            });
            if (groupResponse.IsFailed)
            {
                return new BookedStockValueResult(0m, Array.Empty<string>(), Error: $"Account group accounts lookup failed: {groupResponse.Error?.ToString() ?? "unknown"}");
            }
            var accounts = groupResponse.UnwrapValue().GetValueOrDefault()?.Accounts ?? new List<IAccount>();
            if (accounts.Count == 0)
            {
                return new BookedStockValueResult(0m, Array.Empty<string>(), Error: "'Inventory'-kontogruppen har ingen tilknyttede konti.");
            }

            var financialClient = _modelController.Resolve<IFinancialEntryApiServiceClient>();
            decimal storedSum = 0m;
            string? firstError = null;
            foreach (var account in accounts)
            {
                // With a cutoff, the balance request carries a filter whose FinancialDateTo is the
                // cutoff; without one, the filter is null.
                var response = financialClient.GetFinancialAccountBalance(new GetFinancialAccountBalanceRequest
                {
                    AccountId = account.Id,
                    FinancialEntryFilter = cutoffDateTimeOffset is DateTimeOffset dateTimeOffset
                        ? new FinancialEntryFilter { FinancialDateTo = dateTimeOffset.ToOptional() }.ToOptional()
                        : null
                });
                if (response.IsFailed)
                {
                    // Only the first failure message is kept. The failing account adds nothing to
                    // the sum, and the loop moves on.
                    firstError ??= response.Error?.ToString() ?? "unknown";
                    continue;
                }
                storedSum += response.UnwrapValue().Balance;
            }
            // Account numbers are sorted as text, so 10000 comes before 5500.
            var accountNumbers = accounts.Select(a => a.Number.ToString()).OrderBy(n => n).ToList();
            // When some call failed, the error is returned: with a zero value when the sum is zero,
            // else with the partial sum, so the partial sum is not taken as the booked value.
            if (firstError != null && storedSum == 0m)
            {
                return new BookedStockValueResult(0m, accountNumbers, Error: $"Account balance lookup failed: {firstError}");
            }

            // The sum is rounded to two decimals only here. A non-zero partial sum is returned
            // together with an error marking it as partial.
            return new BookedStockValueResult(Math.Round(storedSum, 2), accountNumbers,
                firstError != null ? $"Account balance lookup failed for one or more accounts; the sum is partial: {firstError}" : null);
        }
        catch (Exception exception)
        {
            // Any exception inside the try block yields a zero value, no account numbers and the
            // exception message as the error.
            return new BookedStockValueResult(0m, Array.Empty<string>(), Error: exception.Message);
        }
    }
}
