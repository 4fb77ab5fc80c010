/*
 * Nested helper classes of ImportAssistantTools that hold the state and small predicates its
 * import steps use. Predicates holds stateless filters over units, product lookups, booking tuples
 * and appendix validation results. TotalsCheck gathers distinct keys and per-measure sums from an
 * import file's records, then compares each sum with the Sapera figure and a source check. The
 * stock-draft and draft classes pair a draft with its service clients to load entries and query
 * booking state. Callers fill the public fields before calling any method.
 */
using Qualara.SyncTool.Ai.SourceDb;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using System.Data;

namespace Qualara.SyncTool.Ai;

public sealed partial class ImportAssistantTools : IImportAssistantTools
{
    private sealed class Predicates
    {
        /// <summary>
        /// The class has no fields, so this one shared instance can serve every caller.
        /// </summary>
        public static readonly Predicates Instance = new();

        /// <summary>
        /// True for a unit with no parent.
        /// </summary>
        internal bool HasNoParent(
            OrganizationalUnit it)
        {
            return it.Parent == null;
        }

        internal bool IsTopLevelUnit(
            OrganizationalUnit it)
        {
            return it.Parent == null;
        }

        /// <summary>
        /// Only GetResultCode.Success counts as found; every other result code is treated as
        /// missing.
        /// </summary>
        internal bool IsFound(
            KeyedResult<string, ProductInstance> it)
        {
            return it.ResultCode == GetResultCode.Success;
        }

        /// <summary>
        /// Takes the appendix number from a tuple shaped like DraftBooking.toBook.
        /// </summary>
        internal int AppendixNoOf(
            (int AppendixNo, DateTimeOffset Date, decimal Quantity, int ProductId) it) => it.AppendixNo;

        /// <summary>
        /// A validation result is refused whenever IsSuccess is false.
        /// </summary>
        internal bool IsRefused(
            ValidateAppendixResult it) => !it.IsSuccess;

        internal int RefusedAppendixNo(
            ValidateAppendixResult it) => it.AppendixNo;

        internal bool IsNotValid(
            ValidateAppendixResult it) => !it.IsSuccess;
    }

    private sealed class TotalsCheck
    {
        /// <summary>
        /// Tolerance in the currency the notes report in (kr), applied only when an exact
        /// pre-rounding sum exists.
        /// </summary>
        private const decimal RoundingTolerance = 1m;

        public ImportAssistantTools tools;
        public string filePath;
        public string stepLabel;
        public string fileName;
        public ImportTotalsReader reader;
        public StepSettings step;
        public int rows;
        public Func<string, string> normalizeKey;
        public HashSet<string> keys;
        public List<ImportMeasure> measures;
        public Dictionary<string, decimal> sums;
        public Dictionary<string, decimal> exactSums;
        public List<CheckResult> checks;
        public List<string> notes;
        public SaperaTotals sapera;

        /// <summary>
        /// Looks the step up by file path and label. When it is found, it becomes the model's
        /// active step by index and settings. When it is not found, null is returned and the active
        /// step stays as it was.
        /// </summary>
        internal StepSettings SelectStep()
        {
            var found = tools.FindStep(filePath, stepLabel);

            if (found != null)
            {
                tools.Model.Settings.ActiveStepNo = tools.Model.Settings.StepSettings.IndexOf(found);
                tools.Model.Settings.ActiveStepSettings = found;
            }

            return found;
        }

        internal bool IsForFile(CheckResult it) =>
            string.Equals(it.File, fileName, StringComparison.OrdinalIgnoreCase);

        internal Func<string, string> CreateKeyNormalizer() =>
            reader.KeyNormalizer(tools._modelController, step);

        /// <summary>
        /// Each call counts one row and adds its normalized key to the set, so duplicate keys
        /// collapse and keys.Count is the number of distinct keys. Each measure's value is added to
        /// its running sum.
        /// </summary>
        internal void AddRecord(IDataRecord record)
        {
            rows++;

            // A null reader or a null or empty key skips key collection, but the row is still
            // counted and summed.
            var key = reader?.KeyOf(record);

            if (!string.IsNullOrEmpty(key))
            {
                var normalized = normalizeKey(key);

                if (!string.IsNullOrEmpty(normalized))
                    keys.Add(normalized);
            }

            foreach (var measure in measures)
            {
                // The += needs sums to already hold this measure's name; a missing entry makes the
                // indexer throw KeyNotFoundException.
                sums[measure.Name] += measure.FromRow(record);

                // Only measures with a BeforeRounding function build an exact sum, and exactSums
                // must already contain their names.
                if (measure.BeforeRounding != null)
                    exactSums[measure.Name] += measure.BeforeRounding(record);
            }
        }

        internal void ReportCheckedKeys(int checkedKeys)
        {
            // Checking cancellation first means a cancelled run reports no progress for this
            // batch.
            tools.Model.CancellationToken.ThrowIfCancellationRequested();
            tools.Model.AddUnchangedCount(checkedKeys);
        }

        internal void ReportTotal(int total)
        {
            // Resetting before adding leaves the total at exactly this value rather than
            // accumulating across calls.
            tools.Model.ResetTotalCount();
            tools.Model.AddTotalCount(total);
        }

        /// <summary>
        /// A null column and an empty one match each other because both become "" before the
        /// case-insensitive comparison.
        /// </summary>
        internal CheckResult FindCheck(string column) =>
            checks.FirstOrDefault(it => string.Equals(it.Column ?? "", column ?? "", StringComparison.OrdinalIgnoreCase));

        internal ImportTotal CompareTotal(string measure, decimal file, decimal? inSapera, CheckResult check)
        {
            // The customer's Expected figure is used in preference to the check's Actual value;
            // with no check, there is nothing to compare against.
            var expected = check?.Expected ?? check?.Actual;

            var source = check is null
                ? null
                : check.Expected.HasValue
                    ? "the customer's figure (" + check.Name + ")"
                    : "the source database (" + check.Name + ")";

            // Null when the measure has no BeforeRounding function.
            decimal? exact = exactSums.TryGetValue(measure, out var exactSum) ? exactSum : null;

            // When an exact (pre-rounding) sum exists, the source figure is compared against it
            // with a fixed 1 kr tolerance, because the imported amounts are rounded per line;
            // otherwise the Sapera total, or the file total when Sapera has none, goes through
            // WithinVerifyTolerance.
            bool? sourceMatches = expected.HasValue
                ? exact.HasValue
                    ? Math.Abs(exact.Value - expected.Value) <= RoundingTolerance
                    : WithinVerifyTolerance(inSapera.GetValueOrDefault(file), expected.Value)
                : null;

            // Example: file 999.99, exact 1000.004 gives a note that the -0.01 is rounding.
            if (exact.HasValue && expected.HasValue)
            {
                notes.Add($"{measure}: Sapera keeps prices with 2 decimals, so the file as imported sums to {file:N2} against the exact {exact:N2} — {file - exact.Value:N2} is that rounding, not a missing amount. The source's figure is compared with the exact sum.");
            }

            // Without a Sapera figure there is nothing to compare the file against, so the file
            // side counts as matching. Example with an exact sum: Sapera 999.98 against file
            // 1000.00 differs by 0.02, which is within 1, so it matches.
            var fileMatches = !inSapera.HasValue
                || (exact.HasValue
                    ? Math.Abs(inSapera.Value - file) <= RoundingTolerance
                    : WithinVerifyTolerance(inSapera.Value, file));

            if (exact.HasValue && inSapera.HasValue && inSapera.Value != file && fileMatches)
            {
                notes.Add($"{measure}: Sapera's {inSapera:N2} against the file's {file:N2} ({inSapera - file:N2}) is Sapera rounding each line's amount, within {RoundingTolerance:N0} kr.");
            }

            // Null only when there is neither a Sapera figure nor a source figure. Otherwise the
            // result passes when the file matches and the source did not fail; an unknown source
            // result does not fail it.
            bool? passed = inSapera.HasValue || sourceMatches.HasValue
                ? fileMatches && sourceMatches != false
                : null;

            return new ImportTotal(measure, file, inSapera, expected, source, passed);
        }

        internal ImportTotal TotalOf(ImportMeasure it)
        {
            // The == true test turns a null sapera, or a measure missing from its Sums, into a
            // null figure.
            decimal? inSapera = sapera?.Sums.TryGetValue(it.Name, out var value) == true ? value : null;

            return CompareTotal(it.Name, sums[it.Name], inSapera, FindCheck(it.Name));
        }
    }

    private sealed class StockDraftLookup
    {
        public string draftName;
        public ImportAssistantTools tools;

        /// <summary>
        /// Compares display names without regard to case.
        /// </summary>
        internal bool IsNamed(StockDraftInfo it) =>
            string.Equals(it.StockDraft.DisplayName, draftName, StringComparison.OrdinalIgnoreCase);
    }

    private sealed class StockDraftState
    {
        public StockDraft draft;
        public IStockDraftApiServiceClient client;
        public StockDraftLookup lookup;

        /// <summary>
        /// Fetches every entry of the draft and keeps only those not yet booked.
        /// </summary>
        internal List<StockDraftEntry> LoadOpenEntries()
        {
            var entries = lookup.tools._modelController
                .Resolve<IStockDraftEntryApiServiceClient>()
                .GetStockDraftEntries(new GetStockDraftEntriesRequest { StockDraftId = draft.Id })
                .UnwrapValue();

            return entries.Where(it => !it.IsBooked).ToList();
        }

        /// <summary>
        /// The name pattern query can return several drafts, so the one with this draft's Id is
        /// selected. If none matches, 0 is returned.
        /// </summary>
        internal int CountEntries()
        {
            var request = new GetAllStockDraftsInfoRequest
            {
                DisplayNamePattern = Optional.New(draft.DisplayName)
            };

            return client.GetAllStockDraftsInfo(request)
                .UnwrapValue()
                .FirstOrDefault(it => it.StockDraft.Id == draft.Id)?.StockDraftEntriesCount ?? 0;
        }

        /// <summary>
        /// A pending booking requisition exists exactly when the lookup returns Success.
        /// </summary>
        internal bool HasPendingBooking() =>
            client.GetPendingStockDraftBookingRequisition(new GetPendingStockDraftBookingRequisitionRequest { DraftId = draft.Id })
                .UnwrapValue()
                .ResultCode == GetResultCode.Success;
    }

    private sealed class AppendixRange
    {
        public string draftIdentifier;
        public int fromAppendixNo;
        public int toAppendixNo;

        /// <summary>
        /// The string == is an ordinal, case-sensitive comparison, unlike the name lookups above.
        /// </summary>
        internal bool IsDraft(Draft it) => it.Identifier == draftIdentifier;

        internal bool IsFromAppendix(DraftEntry it) => it.Appendix.AppendixNo == fromAppendixNo;

        internal bool IsToAppendix(DraftEntry it) => it.Appendix.AppendixNo == toAppendixNo;
    }

    private sealed class DraftLookup
    {
        public string draftIdentifier;
        public ImportAssistantTools tools;

        internal bool IsDraft(Draft it) => it.Identifier == draftIdentifier;
    }

    private sealed partial class DraftBooking
    {
        public Draft draft;
        public IDraftEntryApiServiceClient entryClient;
        public DateTimeOffset periodFrom;
        public DateTimeOffset periodTo;
        public List<(int AppendixNo, DateTimeOffset Date, decimal Quantity, int ProductId)> toBook;
        public List<string> refused;
        public IAppendixApiServiceClient client;
        public int booked;
        public DateTime started;
        public string token;
        public string failure;
        public DraftLookup lookup;

        /// <summary>
        /// Builds one page request for each offset and count asked for by AllPages. Every request
        /// is limited to this draft's unbooked entries and loads their appendix and accounts, and
        /// the filter callback can add further criteria, for example RestrictToPeriod.
        /// </summary>
        internal List<DraftEntry> LoadUnbookedEntries(Action<GetDraftEntriesPageRequest> filter)
        {
            return ImportTotalsReader.AllPages((int offset, int count, bool withTotal) =>
            {
                var request = new GetDraftEntriesPageRequest
                {
                    DraftId = Optional.New(draft.Id),
                    IsBookedOptions = Optional.New(BoolFilterOptions.No),
                    PropertiesToLoad = Optional.New(DraftEntryPropertiesToLoad.Appendix | DraftEntryPropertiesToLoad.Accounts),
                    IncludeOverallEntryCount = withTotal,
                    Offset = offset,
                    Count = count
                };

                // The filter runs after the base fields are set, so any field it assigns takes
                // precedence.
                filter(request);

                return entryClient.GetDraftEntriesPage(request).UnwrapValue();
            }, null, null);
        }

        /// <summary>
        /// Sets both financial-date bounds; it is meant to be passed as the filter to
        /// LoadUnbookedEntries.
        /// </summary>
        internal void RestrictToPeriod(GetDraftEntriesPageRequest request)
        {
            request.FinancialDateFrom = Optional.New(periodFrom);
            request.FinancialDateTo = Optional.New(periodTo);
        }

        /// <summary>
        /// Requests a single booked entry only; a non-empty page proves the draft has at least one
        /// booked entry.
        /// </summary>
        internal bool HasBookedEntries() =>
            entryClient.GetDraftEntriesPage(new GetDraftEntriesPageRequest
            {
                DraftId = Optional.New(draft.Id),
                IsBookedOptions = Optional.New(BoolFilterOptions.Yes),
                Offset = 0,
                Count = 1
            }).UnwrapValue().Entries.Count > 0;
    }
}
