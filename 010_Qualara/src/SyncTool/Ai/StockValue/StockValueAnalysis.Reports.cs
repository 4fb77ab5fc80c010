/*
 * Four operations for the stock-value analysis, each run under a token scope taken from the active
 * session. Service failures come back as result records with an error text, and the try blocks do
 * the same for exceptions. One operation counts unbooked stock draft entries and the accounting
 * drafts on the accounts of the account group whose system name is "Inventory", using
 * ResolveInventoryAccounts to find those accounts. Another sets the stock financial date. A third
 * generates the "Stock" report as xlsx, polls the queue until it succeeds or a time budget runs
 * out, and saves the file. The last pages through this year's stock entries that have no financial
 * date and no reservation, then sums them by kind and by appendix.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Reports.Web.ServiceClients;
using Qualara.SyncTool.Common;
using NLog;

namespace Qualara.SyncTool.Ai.StockValue
{
    public sealed partial class StockValueAnalysis
    {
        /// <summary>
        /// Read-only pre-flight for "indlæs lagerposter": counts stock draft entries (with total
        /// cost) from Inventory and the accounting draft entries on the Inventory account group — so
        /// the UI can warn when the DB already has draft content before the load adds more. The
        /// warning is advisory, never a block.
        /// </summary>
        public ReconciliationPreconditionsResult CheckReconciliationPreconditions()
        {
            // Any exception, including one from ResolveInventoryAccounts, becomes a result with
            // zero counts, not dirty, and the exception message as the error.
            try
            {
                // The scope is disposed when the try block ends, so every client call below,
                // including those in ResolveInventoryAccounts, runs with the session token.
                using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

                // Only the overall count and the total cost are needed, so one entry is requested;
                // IsBookedOptions.No limits the count and cost to unbooked drafts.
                var stockResult = _modelController.Resolve<IStockDraftEntryApiServiceClient>()
                    .GetStockDraftEntriesPage(new GetStockDraftEntriesPageRequest
                    {
                        Offset = 0,
                        Count = 1,
                        IncludeOverallEntryCount = true,
                        CalculateTotalCostPrice = true.ToOptional(),
                        IsBookedOptions = BoolFilterOptions.No.ToOptional()
                    });
                // A failed stock lookup ends the check with everything zero and not dirty, so the
                // UI shows no warning, only the error.
                if (stockResult.IsFailed)
                {
                    return new ReconciliationPreconditionsResult(0, 0m, 0, 0m, Array.Empty<string>(), false,
                        $"Stock draft entry lookup failed: {stockResult.Error?.ToString() ?? "unknown"}");
                }

                var stockPage = stockResult.UnwrapValue();
                // Falls back from the server's overall count to the returned entries (at most one,
                // since Count is 1) and then to 0.
                int stockCount = stockPage.OverallEntryCount ?? stockPage.Entries?.Count ?? 0;
                decimal stockCost = Math.Round(stockPage.TotalCostPrice ?? 0m, 2);

                // A missing group or empty account list does not end the check: the accounting
                // side stays at zero and the message is passed through as the final result's
                // error.
                var (accounts, accountsError) = ResolveInventoryAccounts();
                // Account numbers are sorted as text, so "1010" sorts before "2".
                var accountNames = accounts.Select(a => a.Number.ToString()).OrderBy(n => n).ToList();

                int accountingCount = 0;
                decimal accountingAmount = 0m;

                if (accounts.Count > 0)
                {
                    IList<int> accountIds = accounts.Select(a => a.Id).ToList();
                    var draftsResult = _modelController.Resolve<IDraftEntryApiServiceClient>()
                        .GetDraftEntries(new GetDraftEntriesRequest
                        {
                            FinancialAccountIds = accountIds.ToOptional(),
                            // Unbooked only
                            IncludeBooked = false.ToOptional()
                        });
                    // Stock figures that were already read are kept, and the result is marked
                    // dirty if stock drafts exist, even though the accounting side is unknown.
                    if (draftsResult.IsFailed)
                    {
                        return new ReconciliationPreconditionsResult(stockCount, stockCost, 0, 0m, accountNames,
                            stockCount > 0, $"Accounting draft entry lookup failed: {draftsResult.Error?.ToString() ?? "unknown"}");
                    }

                    // Besides the IncludeBooked filter, drafts that still carry a BookingOperation
                    // are left out on the client side.
                    var drafts = draftsResult.UnwrapValue()
                        .Where(e => e.BookingOperation == null).ToList();
                    accountingCount = drafts.Count;
                    accountingAmount = Math.Round(drafts.Sum(e => e.Amount), 2);
                }

                // Either side being non-empty is enough to warn. The error from account resolution
                // is still returned next to the counts.
                bool isDirty = stockCount > 0 || accountingCount > 0;
                return new ReconciliationPreconditionsResult(stockCount, stockCost, accountingCount,
                    accountingAmount, accountNames, isDirty, accountsError);
            }
            catch (Exception ex)
            {
                return new ReconciliationPreconditionsResult(0, 0m, 0, 0m, Array.Empty<string>(), false, ex.Message);
            }
        }

        /// <summary>
        /// Sets the Lager app session-wide "Finansposteringsdato" (FinancialDate) to the given
        /// date. Lager keeps its own financial date server-side, separate from the BookingDate
        /// of the draft entries.
        /// </summary>
        public SetStockFinancialDateResult SetStockFinancialDate(string financialDate)
        {
            // Parsing runs before the try, so whatever ParseAsOfDate throws reaches the caller
            // rather than becoming a result.
            var parsed = ParseAsOfDate(financialDate);
            try
            {
                using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
                var response = _modelController.Resolve<IStockDraftEntryApiServiceClient>()
                    .SetStockFinancialDate(new SetStockFinancialDateCommand { FinancialDate = parsed });
                // Both outcomes report only the date part of the parsed value.
                return response.IsFailed
                    ? new SetStockFinancialDateResult(false, parsed.Date, response.Error?.ToString() ?? "unknown")
                    : new SetStockFinancialDateResult(true, parsed.Date, null);
            }
            catch (Exception ex)
            {
                return new SetStockFinancialDateResult(false, parsed.Date, ex.Message);
            }
        }

        /// <summary>
        /// Loads every account group of the session's organizational unit and takes the first one
        /// whose SystemName is "Inventory", ignoring case. It then loads that group's accounts. An
        /// empty list always comes with an error message and a non-empty list with null. It opens
        /// no token scope of its own, so it relies on the caller's.
        /// </summary>
        private (IReadOnlyList<IAccount> Accounts, string? ErrorMessage) ResolveInventoryAccounts()
        {
            var accountGroupClient = _modelController.Resolve<IAccountGroupApiServiceClient>();
            var group = AccountGroupPaging.FetchAll(accountGroupClient, _modelController.ActiveSessionInfo.OrganizationalUnitId)
                .FirstOrDefault(g => string.Equals(g.SystemName, "Inventory", StringComparison.OrdinalIgnoreCase));
            if (group == null)
            {
                return (Array.Empty<IAccount>(), "Ingen 'Inventory'-kontogruppe fundet — lagerkontiene er ikke sat op som account group for dette regnskab.");
            }

            // The paged group list is only used to find the id; the accounts come from this second
            // request, which loads the group with its Accounts property.
            var groupResult = accountGroupClient.GetAccountGroup(new GetAccountGroupRequest
            {
                Id = group.Id,
                PropertiesToLoad = AccountGroupProperties.Accounts
            });
            if (groupResult.IsFailed)
            {
                return (Array.Empty<IAccount>(), $"Account group accounts lookup failed: {groupResult.Error?.ToString() ?? "unknown"}");
            }

            // A missing group value or a null Accounts collection both count as "no accounts".
            var accounts = groupResult.UnwrapValue().GetValueOrDefault()?.Accounts ?? [];
            if (accounts.Count == 0)
            {
                return (Array.Empty<IAccount>(), "'Inventory'-kontogruppen har ingen tilknyttede konti.");
            }

            return (accounts.ToList(), null);
        }

        /// <summary>
        /// Triggers the Lager app's "Lagerværdi" (Stock) business report, waits for it to be
        /// generated server-side and downloads it as an xlsx file into the output directory
        /// (or the downloads directory). Returns the path of the saved file.
        /// </summary>
        public StockValueReportResult FetchStockValueReport(int? organizationalUnitId, string? outputDirectory = null)
        {
            try
            {
                using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

                // There are two lookup failures: the call itself fails, or it succeeds but the
                // tenant has no report with that system name.
                var reportClient = _modelController.Resolve<IReportApiServiceClient>();
                var lookup = reportClient.GetReportBySystemName(new GetReportBySystemNameRequest
                {
                    SystemName = "Stock"
                });
                if (lookup.IsFailed)
                {
                    return new StockValueReportResult(null, $"Report lookup failed: {lookup.Error?.ToString() ?? "unknown"}");
                }
                var report = lookup.UnwrapValue().GetValueOrDefault();
                if (report is null)
                {
                    return new StockValueReportResult(null, "Lagerværdi-rapporten ('Stock') blev ikke fundet for denne tenant.");
                }

                // Business parameters of the report; grouping and order use the report's own option numbers.
                var parameters = new List<ReportParameterValue>
                {
                    IntParam("groupby1", 6),
                    IntParam("groupby2", 8),
                    IntParam("groupby3", 11),
                    IntParam("groupby4", 1),
                    IntParam("groupby5", 5),
                    IntParam("orderby", 1),
                    IntParam("stockcount", 1),
                    IntParam("productinstances", 0),
                    IntParam("includereservations", 0),
                    IntParam("showfifostockvalue", 1),
                };
                // ouids is sent only when a unit is given; otherwise the report runs with its own
                // default for that parameter.
                if (organizationalUnitId.HasValue)
                {
                    parameters.Add(StringParam("ouids", organizationalUnitId.Value.ToString()));
                }

                var generationClient = _modelController.Resolve<IReportGenerationApiServiceClient>();
                var generated = generationClient.GenerateReport(new GenerateReportCommand
                {
                    ReportId = report.Id,
                    Format = ReportFormat.Xlsx.ToOptional(),
                    Parameters = ((IReadOnlyList<ReportParameterValue>)parameters).ToOptional()
                });
                if (generated.IsFailed)
                {
                    return new StockValueReportResult(null, $"Report generation failed: {generated.Error?.ToString() ?? "unknown"}");
                }

                var generateResult = generated.UnwrapValue();
                // Any outcome other than being queued, such as an immediate refusal, stops here
                // and includes the result kind in the message.
                if (generateResult.ResultKind != GenerateReportResultKind.ReportEnqueued)
                {
                    return new StockValueReportResult(null, $"Rapporten kunne ikke sættes i kø ({generateResult.ResultKind}).");
                }

                // waited adds up the delays the server asks for, not wall-clock time, so the time
                // spent in the status calls is not counted against ReportPollTimeoutSeconds.
                Guid? fileToken = null;
                int waited = 0;
                while (waited < ReportPollTimeoutSeconds)
                {
                    var status = generationClient.GetQueuedReportStatus(new GetQueuedReportStatusRequest
                    {
                        ReportQueuedItemId = generateResult.QueuedOperationId
                    });
                    if (status.IsFailed)
                    {
                        return new StockValueReportResult(null, $"Report status check failed: {status.Error?.ToString() ?? "unknown"}");
                    }

                    var statusResult = status.UnwrapValue();
                    if (statusResult.ResultKind == GetQueuedReportStatusResultKind.Success)
                    {
                        fileToken = statusResult.ReportFileAccessToken;
                        break;
                    }
                    if (statusResult.ResultKind == GetQueuedReportStatusResultKind.RetryWithDelay)
                    {
                        // Raising zero or negative delays to 1 makes sure waited grows on every
                        // retry. With a suggested delay of 0, waited would never advance and the
                        // loop would call the server nonstop. If the server keeps asking for 4
                        // seconds and the budget were 10, the loop sleeps at 0, 4 and 8 and stops
                        // once waited reaches 12.
                        int delay = Math.Max(1, statusResult.RetryDelayInSeconds);
                        System.Threading.Thread.Sleep(delay * 1000);
                        waited += delay;
                        continue;
                    }

                    // Any kind other than Success or RetryWithDelay ends polling, and the server's
                    // error is added when one is present.
                    return new StockValueReportResult(null, $"Rapport-generering fejlede ({statusResult.ResultKind})" +
                                                            $"{(statusResult.Error is { } err ? $": {err}" : "")}.");
                }
                // The token is only null here when the loop used up its budget without a Success.
                if (fileToken is not Guid token)
                {
                    return new StockValueReportResult(null, "Timeout ved dannelse af rapporten.");
                }

                var streamResult = generationClient.GetGeneratedReportStream(new GetGeneratedReportStreamRequest
                {
                    ReportFileAccessToken = token
                });
                if (streamResult.IsFailed)
                {
                    return new StockValueReportResult(null, $"Report download failed: {streamResult.Error?.ToString() ?? "unknown"}");
                }

                var file = streamResult.UnwrapValue();
                string path;
                try
                {
                    // The given directory is used only if it is non-blank and already exists.
                    // Otherwise the file goes to the downloads directory.
                    string dir = !string.IsNullOrWhiteSpace(outputDirectory) && Directory.Exists(outputDirectory)
                        ? outputDirectory
                        : ResolveDownloadsDirectory();
                    // The file name is fixed, and the full path is passed through MakeUniquePath
                    // before the file is created.
                    path = MakeUniquePath(Path.Combine(dir, "Lagervaerdi_hentet.xlsx"));
                    using (var target = File.Create(path))
                    {
                        file.Stream.CopyTo(target);
                    }
                }
                finally
                {
                    // The downloaded file is disposed even when creating or copying the target
                    // throws; that exception then reaches the outer catch.
                    file?.Dispose();
                }

                return new StockValueReportResult(path, null);
            }
            catch (Exception ex)
            {
                return new StockValueReportResult(null, ex.Message);
            }
        }

        /// <summary>
        /// Stock-quantity movements of the current year that have no financial date yet and no
        /// reservation, excluding the settlement family (see <see cref="IsSettlementFamily"/>),
        /// summarised per kind and per appendix. Read-only
        /// ('IStockEntryApiServiceClient.GetStockEntryPage').
        /// </summary>
        public UnpostedStockEntriesResult GetUnpostedStockEntries()
        {
            // Declared outside the try so the catch can report the year. It stays 0 if the failure
            // comes before the clock is read.
            var year = 0;
            try
            {
                using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

                var client = _modelController.Resolve<IStockEntryApiServiceClient>();
                // Both the year and the offset come from the machine's local clock, so the window
                // follows the host's local time zone.
                var now = DateTimeOffset.Now;
                year = now.Year;
                // The year window starts at midnight Jan 1.
                var yearStart = new DateTimeOffset(now.Year, 1, 1, 0, 0, 0, now.Offset);

                // Every page uses the same filter; only the first request asks for the overall
                // count. Both reserved-count bounds are 0, so only entries with nothing reserved
                // match.
                GetStockEntryPageRequest Request(int offset, bool includeCount) => new()
                {
                    Offset = offset,
                    Count = MovementsPageSize,
                    StockDateFrom = yearStart.ToOptional(),
                    // Entries without a financial date count as unposted.
                    FinancialDate = new NullableDateRangeFilter(NullableRangeFilterKind.IsNull, null).ToOptional(),
                    ReservedCountFrom = 0m.ToOptional(),
                    ReservedCountTo = 0m.ToOptional(),
                    IncludeOverallEntryCount = includeCount
                };

                var first = client.GetStockEntryPage(Request(0, true));
                if (first.IsFailed)
                {
                    return new UnpostedStockEntriesResult(false, year, 0, 0, false, 0m,
                        Array.Empty<UnpostedStockEntryGroup>(), Array.Empty<UnpostedAppendixGroup>(),
                        $"Stock entry lookup failed: {first.Error?.ToString() ?? "unknown"}");
                }

                var firstPage = first.UnwrapValue();
                // totalInYear counts every entry that matches the server filter, including
                // zero-quantity and settlement entries that are dropped further down.
                int totalInYear = firstPage.OverallEntryCount ?? firstPage.Entries?.Count ?? 0;
                var entries = new List<StockEntry>(firstPage.Entries ?? new List<StockEntry>());

                int offset = entries.Count;
                // Paging stops when everything is fetched or MaxUnpostedToScan is reached, or on a
                // failed page, an empty page or a short page. The cap is checked before each
                // fetch, so the list can go past it by up to one page. A failed page only ends
                // paging early and is not reported.
                while (entries.Count < totalInYear && entries.Count < MaxUnpostedToScan)
                {
                    var page = client.GetStockEntryPage(Request(offset, false));
                    if (page.IsFailed)
                    {
                        break;
                    }

                    var batch = page.UnwrapValue().Entries ?? new List<StockEntry>();
                    if (batch.Count == 0)
                    {
                        break;
                    }

                    entries.AddRange(batch);
                    offset += batch.Count;

                    if (batch.Count < MovementsPageSize)
                    {
                        break;
                    }
                }

                // Zero-quantity movements and the settlement family are filtered here, after
                // fetching. This means unposted can be smaller than entries.
                var unposted = entries.Where(e => e.Count != 0 && !IsSettlementFamily(e.Kind)).ToList();

                // Groups are ranked by absolute cost, so a kind totalling -500 comes before one
                // totalling 300.
                var byKind = unposted.GroupBy(e => e.Kind.ToString())
                    .Select(g => new UnpostedStockEntryGroup(
                        Kind: g.Key,
                        Count: g.Count(),
                        CostAmount: Math.Round(g.Sum(e => e.CostAmount), 2)))
                    .OrderByDescending(g => Math.Abs(g.CostAmount))
                    .ToList();

                // The anonymous key compares by value. Entries without an appendix collect under a
                // null AppendixNo, split by source type.
                var byAppendix = unposted
                    .GroupBy(e => new
                    {
                        No = e.Appendix?.AppendixNo,
                        // Prefer the movement's own external reference when the line is linked to
                        // one; fall back to the appendix's own source reference.
                        Src = e.ExternalReference?.SourceType ?? e.Appendix?.Source?.SourceType,
                        SourceNumber = e.Appendix?.Source?.SourceIdentifier
                    })
                    .Select(g => new UnpostedAppendixGroup(
                        AppendixNo: g.Key.No,
                        SourceType: g.Key.Src,
                        SourceNumber: g.Key.SourceNumber,
                        FirstStockDate: g.Min(e => e.StockDate).ToString("yyyy-MM-dd"),
                        Count: g.Count(),
                        CostAmount: Math.Round(g.Sum(e => e.CostAmount), 2)))
                    .OrderByDescending(a => Math.Abs(a.CostAmount))
                    .Take(TopUnpostedAppendices)
                    .ToList();

                decimal totalCost = Math.Round(unposted.Sum(e => e.CostAmount), 2);
                // truncated is true whenever fewer entries were fetched than the server counted,
                // whether because of the cap or because paging ended early. Then TotalCount
                // reports the server count, which still includes the filtered-out kinds. For
                // example, with 1200 matches, 1000 fetched and 950 kept, TotalCount is 1200,
                // ScannedCount 950 and Capped true. Without truncation both counts are the
                // filtered 950-style figure.
                bool truncated = totalInYear > entries.Count;
                int countedEntries = truncated ? totalInYear : unposted.Count;

                return new UnpostedStockEntriesResult(
                    Analyzed: true,
                    Year: year,
                    TotalCount: countedEntries,
                    ScannedCount: unposted.Count,
                    Capped: truncated,
                    ScannedCostAmount: totalCost,
                    ByKind: byKind,
                    TopAppendices: byAppendix, Error: null);
            }
            catch (Exception ex)
            {
                // Failures are reported as not analyzed, with empty groups and the year if it was
                // already read.
                return new UnpostedStockEntriesResult(false, year, 0, 0, false, 0m,
                    Array.Empty<UnpostedStockEntryGroup>(), Array.Empty<UnpostedAppendixGroup>(), ex.Message);
            }
        }
    }
}
