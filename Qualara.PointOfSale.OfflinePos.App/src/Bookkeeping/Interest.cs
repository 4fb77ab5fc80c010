/*
 * Reads the interest settings for the register's organizational unit, starts interest calculations
 * on the server and reads back runs and per-customer interest history. Every public method runs
 * its calls through `_access.Session.CallAsync`, which supplies an `IAppContainer` for resolving
 * the API clients. The organizational unit id from the `RegisterAccess` scopes the settings,
 * drafts and debtor categories. `SetupAsync` builds an `InterestSetup`, and the caller passes it
 * back to `StartAsync`, which compares the entered values against it before writing new defaults.
 * `WaitAsync` polls a run's status until it finishes or times out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.PointOfSale.OfflinePos.App.Online;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed class Interest
{
    /// <summary>
    /// Supplies the session that every server call goes through and the organizational unit id used
    /// as the scope.
    /// </summary>
    private readonly RegisterAccess _access;
    public Interest(RegisterAccess access) => _access = access;

    /// <summary>
    /// `CustomerHistoryAsync` reads history in pages of this size. `MaxHistory` caps the scan at
    /// 2000 / 100 = 20 pages.
    /// </summary>
    const int PageSize = 100;
    const int MaxHistory = 2000;
    /// <summary>
    /// `RunsAsync` requests only this many requisitions, in one page at offset 0.
    /// </summary>
    const int RunsListed = 20;

    /// <summary>
    /// How long `WaitAsync` keeps polling before it returns whatever status it last saw.
    /// </summary>
    static readonly System.TimeSpan RunTimeout = System.TimeSpan.FromMinutes(3);

    // The interest settings are on the organizational-unit level.
    LevelId Store => new() { Id = _access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" };

    /// <summary>
    /// Collects the interest settings, the financial setup and the live drafts into one
    /// `InterestSetup`. Missing settings fall back to the defaults applied below.
    /// </summary>
    public Task<InterestSetup> SetupAsync() =>
        _access.Session.CallAsync(
            async (IAppContainer clients) =>
            {
                // Grouping by system name before `ToDictionary` keeps the first value when a name
                // comes back twice. Without it, `ToDictionary` would throw on the duplicate key.
                var values = (await clients.Resolve<ISettingsApiServiceAsyncClient>().
                    GetSettingValuesOnlyAsync(
                        new GetSettingValuesOnlyRequest
                        {
                            CategorySystemName = "Interest",
                            SettingSystemNames =
                            [
                                "IntervalsInYear", "DueDateToleranceDays",
                                "CalculateInterestOnlyAfterReminder", "AggregatePerCustomer",
                                "DefaultInterestRate", "MinimumInterestAmount", "ExcludeEntriesEarlierThanDate"
                            ],
                            LevelId = Store
                        })).
                    UnwrapValue().
                    GroupBy(it => it.SystemName).
                    ToDictionary(it => it.Key, it => it.First());
                // The financial setup may be absent, so `setup` can be null. The draft
                // preselection below handles that through `setup?`.
                var setup = (await clients.Resolve<IFinancialSetupApiServiceAsyncClient>().
                        GetFinancialSetupByOrganizationUnitAsync(new() { OrganizationUnitId = _access.OrganizationalUnitId })).
                    UnwrapValue().
                    GetValueOrDefault();
                // The drafts are fetched inside the same `CallAsync` as the settings, so no second
                // session call is needed.
                var drafts = await DraftsAsync(clients);
                // An empty configured identifier makes no preselection.
                var preselectedDraft = string.IsNullOrWhiteSpace(setup?.InterestDraftIdentifier)
                    ? null
                    : drafts.FirstOrDefault(it => it.Identifier == setup!.InterestDraftIdentifier);
                // The raw text is kept here and parsed into a date further down.
                var excludeToken = values.GetValueOrDefault("ExcludeEntriesEarlierThanDate")?.StringValue;
                // The settings carry a native int for the period, default 1.
                var interestPeriod = (InterestPeriod)(values.GetValueOrDefault("IntervalsInYear")?.IntValue ?? 1);
                // A missing tolerance means 0 days, and missing flags mean false.
                var toleranceDays = values.GetValueOrDefault("DueDateToleranceDays")?.IntValue ?? 0;
                var calculateAfterReminder = values.GetValueOrDefault("CalculateInterestOnlyAfterReminder")?.BoolValue ?? false;
                var aggregateToInvoices = values.GetValueOrDefault("AggregatePerCustomer")?.BoolValue ?? false;
                // A missing or negative stored amount becomes null, meaning no default to offer.
                // For example, -1 gives null and 2.5 gives 2.5.
                decimal? rate(string name) => values.GetValueOrDefault(name)?.DecimalValue is decimal value && value >= 0
                    ? value
                    : null;
                // Only the exact `dd-MM-yyyy` layout parses. Null, empty or differently formatted
                // text yields null instead of an exception. The parsed value has an unspecified
                // kind, so the `DateTimeOffset` takes the local time zone's offset.
                DateTimeOffset? excludeEarlierThan = DateTime.TryParseExact(
                    excludeToken,
                    "dd-MM-yyyy",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None,
                    out var parsed)
                    ? new DateTimeOffset(parsed)
                    : null;
                // The draft id is null when no identifier is configured or the configured draft is
                // deleted or absent.
                return new InterestSetup(
                    interestPeriod,
                    toleranceDays,
                    calculateAfterReminder,
                    aggregateToInvoices,
                    rate("DefaultInterestRate"),
                    rate("MinimumInterestAmount"),
                    excludeEarlierThan,
                    preselectedDraft?.Id);
            },
            nameof(SetupAsync));

    /// <summary>
    /// Offers debtor categories as choices. Categories with a blank system name are dropped,
    /// duplicates by system name keep the first, and a blank display name falls back to the system
    /// name. The list is sorted case-insensitively in the current culture.
    /// </summary>
    public Task<IReadOnlyList<InterestChoice<string>>> CategoriesAsync() =>
        _access.Session.CallAsync<IReadOnlyList<InterestChoice<string>>>(
            async (IAppContainer clients) =>
            {
                var categories = (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>().
                    GetDebtorCategoriesByOrganizationalUnitAsync(
                        new GetDebtorCategoriesByOrganizationalUnitRequest
                        {
                            OrganizationalUnitId = _access.OrganizationalUnitId.ToOptional()
                        })).
                    UnwrapValue();
                return categories
                    .Where(it => !string.IsNullOrWhiteSpace(it.SystemName))
                    .DistinctBy(it => it.SystemName)
                    .Select(it => new InterestChoice<string>(
                        it.SystemName!,
                        string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName! : it.DisplayName!))
                    .OrderBy(it => it.Name, System.StringComparer.CurrentCultureIgnoreCase)
                    .ToList();
            },
            nameof(CategoriesAsync));

    /// <summary>
    /// Offers the live drafts as choices, keyed by draft id and sorted by display name.
    /// </summary>
    public Task<IReadOnlyList<InterestChoice<int>>> DraftChoicesAsync() =>
        _access.Session.CallAsync<IReadOnlyList<InterestChoice<int>>>(
            async (IAppContainer clients) =>
                (await DraftsAsync(clients))
                .Select(it => new InterestChoice<int>(it.Id, it.DisplayName))
                .OrderBy(it => it.Name, System.StringComparer.CurrentCultureIgnoreCase)
                .ToList(),
            nameof(DraftChoicesAsync));

    /// <summary>
    /// Non-empty `customerIds` take precedence, and `categorySystemName` is then ignored. With no
    /// customers and a null category, an `InvalidOperationException` is thrown before any request
    /// is sent.
    /// </summary>
    public Task<InterestStart> StartAsync(
        string? categorySystemName,
        IReadOnlyList<int> customerIds,
        int draftId,
        decimal rate,
        decimal minimumAmount,
        DateTimeOffset? excludeEarlierThan,
        bool skipPendingCheck,
        InterestSetup setup) =>
        _access.Session.CallAsync(
            async (IAppContainer clients) =>
            {
                // Exactly one scope: a debtor category, or the customers — never both.
                var command = new StartInterestCalculationCommand
                {
                    CriteriaKind = customerIds.Count > 0
                        ? StartInterestCalculationCriteriaKind.CustomerIds
                        : StartInterestCalculationCriteriaKind.DebtorCategory,
                    DraftId = draftId,
                    DefaultRate = rate,
                    MinimumAmount = minimumAmount,
                    ExcludeEntriesEarlierThan = excludeEarlierThan.HasValue ? excludeEarlierThan.Value.ToOptional() : null,
                    SkipCheckingPendingPayments = skipPendingCheck ? true.ToOptional() : null
                };
                // Only the field matching `CriteriaKind` is set, so the command never carries both
                // scopes.
                if (customerIds.Count > 0)
                    command.CustomerIds = customerIds.ToList().ToOptional<IList<int>>();
                else
                    command.DebtorCategorySystemName = (categorySystemName
                        ?? throw new System.InvalidOperationException("A debtor category or customers are expected.")).ToOptional();
                // The calculation is started before any settings are written. If a settings write
                // below fails, the run has already been started.
                var result =
                    (await clients.Resolve<IInterestCalculationApiServiceAsyncClient>().
                        StartInterestCalculationAsync(command)).
                    UnwrapValue();
                // The entered rate and minimum become the defaults — but only when they differ, so an accepted
                // preselection writes nothing at all.
                var settings = clients.Resolve<ISettingsApiServiceAsyncClient>();
                // `setup.Rate` is nullable, so when no valid default was stored, any entered rate
                // differs and gets written. Decimal equality ignores scale, so 2.50 against 2.5
                // writes nothing.
                if (rate != setup.Rate) await SetAsync(settings, "DefaultInterestRate", rate);
                if (minimumAmount != setup.MinimumAmount) await SetAsync(settings, "MinimumInterestAmount", minimumAmount);
                // Stays empty unless the server reports debtors with pending settlements.
                IReadOnlyList<string> pendingNames = [];
                var ids = result.DebtorsWithPendingSettlements;
                if (ids is { Count: > 0 })
                {
                    // Names are fetched in one request for all reported debtors. Order and
                    // duplicates follow the server's list.
                    var names = await NamesAsync(clients, ids);
                    // An id with no returned actor shows as its number. For example, debtor 42
                    // with no name becomes "42".
                    pendingNames = ids.Select(it => names.GetValueOrDefault(it) ?? $"{it}").ToList();
                }
                return new InterestStart(result.Kind, result.RequisitionId, pendingNames);
            },
            nameof(StartAsync));

    // The one-shot status query, named for clarity at the wait site below.
    Task<BulkOperationStatus?> StatusAsync(int runId) =>
        _access.Session.CallAsync<BulkOperationStatus?>(
            async (IAppContainer clients) =>
                (await clients.Resolve<IInterestCalculationApiServiceAsyncClient>().
                    GetInterestCalculationOperationStatusAsync(new() { Id = runId })).
                UnwrapValue().
                GetValueOrDefault(),
            nameof(StatusAsync));

    /// <summary>
    /// Polls the status roughly once a second until it reports `Completed` or `Failed`, or until
    /// `RunTimeout` has passed. On timeout it returns the last status seen, which may be an
    /// unfinished state or null.
    /// </summary>
    public async Task<BulkOperationStatus?> WaitAsync(int runId)
    {
        var until = System.DateTimeOffset.UtcNow + RunTimeout;
        BulkOperationStatus? status = null;
        while (System.DateTimeOffset.UtcNow < until)
        {
            status = await StatusAsync(runId);
            // Both final states end the wait. Any other state, or a null status, keeps polling.
            if (status?.State is BulkOperationState.Completed or BulkOperationState.Failed)
                return status;
            // The deadline is checked only between polls, so the last poll can end slightly after
            // three minutes.
            await Task.Delay(System.TimeSpan.FromSeconds(1));
        }
        return status;
    }

    /// <summary>
    /// Lists up to `RunsListed` requisitions, each with its failed count. Each one costs its own
    /// status request, so a full page means 21 server calls.
    /// </summary>
    public Task<IReadOnlyList<InterestRun>> RunsAsync() =>
        _access.Session.CallAsync(
            async (IAppContainer clients) =>
            {
                var api = clients.Resolve<IInterestCalculationApiServiceAsyncClient>();
                var page = (await api.GetInterestCalculationRequisitionsPageAsync(
                    new() { Offset = 0, Count = RunsListed })).UnwrapValue();
                var runs = new List<InterestRun>();
                foreach (var run in page.Entries)
                {
                    // A missing status leaves `FailedCount` null for that run instead of failing
                    // the whole list.
                    var status = (await api.GetInterestCalculationOperationStatusAsync(
                        new() { Id = run.Id })).UnwrapValue().GetValueOrDefault();
                    runs.Add(new InterestRun(
                        run.Id,
                        run.CreatedInfo?.ModifiedAt,
                        run.UserName ?? "",
                        run.State,
                        run.DefaultRate,
                        run.MinimumAmount,
                        status?.FailedCount));
                }
                return (IReadOnlyList<InterestRun>)runs;
            },
            nameof(RunsAsync));

    /// <summary>
    /// Returns the interest records whose debit entry belongs to `customerId`. The pages are not
    /// filtered by customer on the server, so every record is read and filtered here. Scanning
    /// stops at the first short page or after 2000 records, so records beyond that are not seen.
    /// </summary>
    public Task<IReadOnlyList<InterestRecord>> CustomerHistoryAsync(int customerId) =>
        _access.Session.CallAsync(
            async (IAppContainer clients) =>
            {
                var api = clients.Resolve<IInterestCalculationApiServiceAsyncClient>();
                var records = new List<InterestRecord>();
                // For example, 250 stored records are read at offsets 0, 100 and 200. The third
                // page holds 50, so the loop breaks there.
                for (var offset = 0; offset < MaxHistory; offset += PageSize)
                {
                    var page = (await api.GetFinancialEntryInterestHistoricRecordsPageAsync(
                        new() { Offset = offset, Count = PageSize })).UnwrapValue();
                    // Records without a debit entry are skipped, which makes the `!` on
                    // `FinancialEntry` below hold.
                    records.AddRange(page.Entries
                        .Where(it => it.FinancialEntry is { } debit && debit.ActorId == customerId)
                        .Select(it =>
                            new InterestRecord(
                                it.Id,
                                it.InterestPeriodEndDate,
                                it.FinancialEntry!.AppendixNo,
                                string.IsNullOrWhiteSpace(it.FinancialEntry.Description) ? null : it.FinancialEntry.Description,
                                it.RemainingAmount,
                                it.InterestRate,
                                it.InterestAmount,
                                it.InterestDraftEntry?.Appendix?.AppendixNo,
                                it.IsAggregated)));
                    if (page.Entries.Count < PageSize)
                        break;
                }
                return (IReadOnlyList<InterestRecord>)records;
            },
            nameof(CustomerHistoryAsync));

    /// <summary>
    /// Writes one decimal default into the `Interest` category at the organizational-unit level.
    /// The response is passed to `EnsureSuccess` instead of being unwrapped for a value.
    /// </summary>
    async Task SetAsync(
        ISettingsApiServiceAsyncClient settings,
        string setting,
        decimal value) =>
        (await settings.SetSettingValueAsync(
            new SetSettingValueCommand
            {
                CategorySystemName = "Interest",
                SettingSystemName = setting,
                LevelId = Store,
                ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SettingValueEntity>>
                {
                    new SetDecimalSettingValueModelUpdate { Value = value }
                }
            })).EnsureSuccess();

    // Live drafts of the organizational unit; deleted ones are dropped, also for a configured preselection.
    async Task<IReadOnlyList<Draft>> DraftsAsync(IAppContainer clients) =>
        (await clients.Resolve<IDraftApiServiceAsyncClient>().
            GetAllDraftsInfoAsync(new() { OrganizationalUnitId = _access.OrganizationalUnitId.ToOptional() })).
        UnwrapValue().
        Select(it => it.Draft).
        Where(it => !it.IsDeleted).
        ToList();

    /// <summary>
    /// Maps actor ids to customer names in a single request. Duplicate ids are removed first, and
    /// an empty id list returns an empty map without calling the server.
    /// </summary>
    static async Task<Dictionary<int, string>> NamesAsync(IAppContainer clients, IEnumerable<int> actorIds)
    {
        var ids = actorIds.Distinct().ToList();
        if (ids.Count == 0)
            return [];
        var actors = (await clients.Resolve<Qualara.Actors.Web.ServiceClients.IActorApiServiceAsyncClient>().
            GetActorsAsync(new()
            {
                Ids = ids.ToOptional<IList<int>>(),
                PropertiesToLoad = Qualara.Actors.Web.ServiceClients.ActorProperties.FieldSet
            })).
            UnwrapValue();
        // Actors the server does not return are simply absent from the map. The caller falls back
        // to the id text for those.
        return actors.ToDictionary(it => it.Id, it => Qualara.PointOfSale.OfflinePos.App.Online.Customers.Item(it).Name);
    }
}
