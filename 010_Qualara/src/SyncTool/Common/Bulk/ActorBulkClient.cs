/*
 * Reads and changes customers or suppliers in bulk through the backend service clients, taking the
 * debtor side for customers and the creditor side for suppliers from the role it was built with.
 * LoadCatalog gathers the choice lists once. Count, Search and Load read actor rows page by page,
 * and Count and Search switch to the exact ids from IdSet when the filter is an id-set search. The
 * Read methods, ArchiveAllowed, WithBalance and DeletionBlockers fetch per-actor facts, while
 * UpdateCategoryRecord, UpdateActor, Delete and Archive change one actor and return null or a
 * failure message. Each backend call runs inside a token scope opened from the active session, and
 * IdSet keeps its last answer for a while until ForgetIdSet drops it.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Customers and suppliers together — the two act as one against the backend, a
/// supplier being an actor whose role is <c>Supplier</c>. Everything differs only
/// in the name of that role and in a few reads, so one class serves both.
/// </summary>
public sealed class ActorBulkClient : IThrottledBulkClient
{
    /// <summary>
    /// Size of one currency or actor page, and of each id batch sent in a single request; for
    /// example, 250 ids go out as batches of 100, 100 and 50.
    /// </summary>
    private const int PageSize = 100;

    /// <summary>
    /// Degree of parallelism handed to AdaptiveParallel for the reads that need one request per
    /// actor: overrides, communication settings and deletion blockers.
    /// </summary>
    private const int Parallelism = 4;

    /// <summary>What every page read loads.</summary>
    private const ActorProperties Properties =
        ActorProperties.FieldSet | ActorProperties.Fields | ActorProperties.Roles;

    /// <summary>
    /// Source of the session and of service clients; both are read on every access, so the token
    /// and unit always reflect the session at the moment of the call.
    /// </summary>
    private readonly ModelController _modelController;

    /// <summary>
    /// One-entry memo for <see cref="IdSet"/>. Counting, selecting and then acting on
    /// the same narrowing matched it three times over; the entry only ever serves the
    /// same client, so the funnel that made the set travels with it.
    /// </summary>
    private (string Key, DateTime At, IReadOnlyList<int> Ids, BulkCleanupFunnel Funnel)? _cleanupCache;

    /// <summary>
    /// Must be set before ReadCommunication runs, the only method here that measures calls through
    /// it.
    /// </summary>
    public IBulkThrottle Throttle { get; set; }

    /// <summary>Set by <see cref="IdSet"/>; see <see cref="BulkCleanupFunnel"/>.</summary>
    public BulkCleanupFunnel LastCleanupFunnel { get; private set; }

    /// <summary>See <see cref="IThrottledBulkClient.ForgetIdSet"/>.</summary>
    public void ForgetIdSet() => _cleanupCache = null;

    /// <summary>
    /// Only stores its arguments; no backend call happens until a method is used.
    /// </summary>
    public ActorBulkClient(ModelController modelController, ActorRole role)
    {
        _modelController = modelController;
        Role = role;
    }

    public ActorRole Role { get; }

    /// <summary>
    /// Any role other than Customer is treated as Supplier; NewRequest uses this name to keep page
    /// reads to actors holding the role.
    /// </summary>
    private string RoleSystemName => Role == ActorRole.Customer ? "Customer" : "Supplier";
    /// <summary>
    /// Throws when no session token is present; every public method reads it before its first call,
    /// so a logged-out session fails before any request is sent.
    /// </summary>
    private string Token => _modelController.Model.ActiveSessionInfo.Token
        ?? throw new InvalidOperationException("Not logged in.");
    private int OrganizationalUnitId => _modelController.Model.ActiveSessionInfo.OrganizationalUnitId;
    private T Resolve<T>() => _modelController.Resolve<T>();

    // -------------------------------------------------------------------------
    // Catalog
    // -------------------------------------------------------------------------

    public ActorBulkCatalog LoadCatalog()
    {
        // One scope covers every request in the catalog load, including the currency pages read by
        // LoadCurrencies.
        using var scope = TokenContext.BeginScope(Token);
        int ou = OrganizationalUnitId;
        // Fetched only for customers. For suppliers it stays null, which selects creditor
        // categories below and leaves the default price-type map empty.
        var debtorCategories = Role == ActorRole.Customer
            ? Resolve<IDebtorCategoryApiServiceClient>()
                .GetDebtorCategoriesByOrganizationalUnit(new GetDebtorCategoriesByOrganizationalUnitRequest
                {
                    OrganizationalUnitId = ou.ToOptional()
                }).UnwrapValue()
            : null;
        IReadOnlyList<BulkChoice> categories = debtorCategories == null
            ? Resolve<ICreditorCategoryApiServiceClient>()
                .GetCreditorCategoriesByOrganizationalUnit(new GetCreditorCategoriesByOrganizationalUnitRequest
                {
                    OrganizationalUnitId = ou.ToOptional()
                }).UnwrapValue()
                .Select(it => new BulkChoice(it.Id, it.SystemName, it.DisplayName)).ToList()
            : debtorCategories
                .Select(it => new BulkChoice(it.Id, it.SystemName, it.DisplayName)).ToList();

        // All actor fields, of which only the EavField entries are kept.
        var fields = Resolve<IActorFieldApiServiceClient>()
            .GetFields(new GetFieldsRequest()).UnwrapValues().OfType<EavField>().ToList();

        var roles = Resolve<IRoleApiServiceClient>().GetRoles(new GetRolesRequest()).UnwrapValue();
        var roleSystemName = Role == ActorRole.Customer ? "Customer" : "Supplier";
        // Ids of the fields assigned to this role. A missing role, null field list or field
        // without an id contributes nothing, and an empty set means every field is offered.
        var roleFieldIds = (roles.FirstOrDefault(it => it.SystemName == roleSystemName)?.Fields
                ?? new List<RoleField>())
            .Select(it => it.Field?.Id).OfType<int>().ToHashSet();

        // A field the role has not been assigned cannot be read, so it cannot be shown
        // and must not be offered as something that can be changed.
        var availableFields = roleFieldIds.Count == 0
            ? fields
            : fields.Where(it => roleFieldIds.Contains(it.Id)).ToList();

        // Looked up in the full field list rather than the filtered one, so the identifier field
        // is found even when the role lacks it; null when no field carries that name.
        var identifierName = Role == ActorRole.Customer ? "CustomerIdentifier" : "SupplierIdentifier";
        var identifierFieldId = fields.FirstOrDefault(it => it.SystemName == identifierName)?.Id;

        // The system name is the identifier or empty. The label is the display name, with the
        // identifier added in parentheses only when the identifier is not blank.
        var paymentTerms = Resolve<IPaymentTermApiServiceClient>()
            .GetPaymentTerms(new GetPaymentTermsRequest()).UnwrapValues()
            .Select(it => new BulkChoice(it.Id, it.Identifier ?? string.Empty,
                string.IsNullOrWhiteSpace(it.Identifier)
                    ? it.DisplayName : $"{it.DisplayName} ({it.Identifier})"))
            .ToList();

        var currencies = LoadCurrencies();

        // Only enabled sales price types, and only for customers; they carry no system name.
        var salesPriceTypes = Role == ActorRole.Customer
            ? Resolve<ISalesPriceTypeApiServiceClient>()
                .GetSalesPriceTypes(new GetSalesPriceTypesRequest()).UnwrapValue()
                .Where(it => it.IsEnabled)
                .Select(it => new BulkChoice(it.Id, string.Empty, it.DisplayName)).ToList()
            : [];

        // VAT types are listed only for suppliers, labelled like payment terms but with the code
        // in parentheses.
        var vatTypes = Role == ActorRole.Supplier
            ? Resolve<IVatTypeApiServiceClient>()
                .GetAllVatTypes(new GetAllVatTypesRequest { OrganizationalUnitId = ou.ToOptional() })
                .UnwrapValue()
                .Select(it => new BulkChoice(it.Id, it.Code ?? string.Empty,
                    string.IsNullOrWhiteSpace(it.Code)
                        ? it.DisplayName : $"{it.DisplayName} ({it.Code})")).ToList()
            : [];

        // The default sales price type each debtor category names, keyed by system name.
        var fromDefault = (debtorCategories ?? new List<DebtorCategory>()).Where(it => it.SystemName != null)
            .GroupBy(it => it.SystemName)
            .ToDictionary(it => it.Key, it => it.First().DefaultSalesPriceTypeId);

        // In the default map, debtor categories without a system name are skipped, and when two
        // share a name the first one read wins.
        return new ActorBulkCatalog(Role, ou, categories, availableFields, identifierFieldId, paymentTerms,
            currencies, salesPriceTypes, vatTypes, fromDefault);
    }

    /// <summary>
    /// Pages through currencies, using the number collected so far as the next offset. It stops at
    /// the first page shorter than PageSize: 230 currencies take pages of 100, 100 and 30, while
    /// exactly 200 take a third, empty request. It opens no scope of its own.
    /// </summary>
    private IReadOnlyList<BulkChoice> LoadCurrencies()
    {
        var client = Resolve<ICurrencyApiServiceClient>();
        var all = new List<BulkChoice>();
        IList<Currency> page;
        do
        {
            page = client.GetCurrencyPage(new GetCurrencyPageRequest { Offset = all.Count, Count = PageSize })
                .UnwrapValue().Entries;
            all.AddRange(page.Select(it => new BulkChoice(it.Id, it.IsoCode ?? string.Empty,
                string.IsNullOrWhiteSpace(it.IsoCode) ? it.DisplayName : $"{it.IsoCode} {it.DisplayName}")));
        } while (page.Count >= PageSize);
        return all;
    }

    // -------------------------------------------------------------------------
    // Reading
    // -------------------------------------------------------------------------

    public int Count(ActorBulkFilter filter, ActorBulkCatalog catalog)
    {
        // On the id-set path the count is simply the size of the cached or freshly built id set,
        // with no further request.
        var ids = IdSet(filter, catalog, CancellationToken.None);
        if (ids is not null) return ids.Count;

        using var scope = TokenContext.BeginScope(Token);
        // Otherwise it asks for a one-row page only to read the overall count; a missing count is
        // reported as 0.
        var request = NewRequest(0, 1);
        request.IncludeOverallEntryCount = true;
        filter.ApplyTo(request, catalog);

        return Resolve<IActorApiServiceClient>().GetActorsPage(request).UnwrapValue().OverallEntryCount ?? 0;
    }

    public IReadOnlyList<ActorRow> Search(ActorBulkFilter filter, ActorBulkCatalog catalog, int max,
        CancellationToken cancellationToken)
    {
        // On the id-set path it takes the first max ids, which IdSet returns in ascending order,
        // loads them, and sorts the rows by identifier, ignoring case.
        var ids = IdSet(filter, catalog, cancellationToken);
        if (ids is not null)
            return Load(ids.Take(max).ToList(), catalog, cancellationToken)
                .OrderBy(it => it.Identifier, StringComparer.CurrentCultureIgnoreCase).ToList();

        using var scope = TokenContext.BeginScope(Token);
        var client = Resolve<IActorApiServiceClient>();
        var rows = new List<ActorRow>();

        while (rows.Count < max)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Each request asks only for what is still missing; with max 250 the requests are 100
            // at offset 0, 100 at 100 and 50 at 200.
            var request = NewRequest(rows.Count, Math.Min(PageSize, max - rows.Count));
            filter.ApplyTo(request, catalog);

            var page = client.GetActorsPage(request).UnwrapValue().Entries;
            rows.AddRange(ToRows(page, catalog));

            // A page shorter than requested means the server has no more matches, so the loop ends
            // before reaching max.
            if (page.Count < request.Count) break;
        }

        return rows;
    }

    /// <summary>
    /// Loads the given ids in batches of PageSize. Ids the server does not return are simply absent
    /// from the result, and the order is the server's sort within each batch.
    /// </summary>
    public IReadOnlyList<ActorRow> Load(IReadOnlyList<int> actorIds, ActorBulkCatalog catalog,
        CancellationToken cancellationToken)
    {
        using var scope = TokenContext.BeginScope(Token);
        var client = Resolve<IActorApiServiceClient>();
        var rows = new List<ActorRow>();

        for (var offset = 0; offset < actorIds.Count; offset += PageSize)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var page = actorIds.Skip(offset).Take(PageSize).ToList();
            var request = NewRequest(0, page.Count);
            request.ActorIds = Optional.New<IList<int>>(page);
            // These settings replace NewRequest's filters so that archived actors and every
            // enabled state are included; otherwise ids found by IdSet could silently drop out.
            request.IsArchivedOptions = BoolFilterOptions.Both.ToOptional();
            request.EnabledStates = Optional.New<IList<ActorEnabledState>>(new List<ActorEnabledState>
            {
                ActorEnabledState.Enabled, ActorEnabledState.Disabled, ActorEnabledState.NotSupported
            });

            rows.AddRange(ToRows(client.GetActorsPage(request).UnwrapValue().Entries, catalog));
        }

        return rows;
    }

    /// <summary>
    /// What each listed actor overrides its default accounting categories with, read
    /// one actor at a time. Null means the actor resolves through its organizational unit.
    /// </summary>
    public IReadOnlyDictionary<int, object> ReadOverrides(IReadOnlyList<int> actorIds,
        CancellationToken cancellationToken)
    {
        // Token and unit are read once on the calling thread, and each worker opens its own scope
        // with that token. Values are boxed to object because the debtor and creditor overrides
        // are different types; null means no override.
        string token = Token;
        int ou = OrganizationalUnitId;
        var result = new System.Collections.Concurrent.ConcurrentDictionary<int, object>();

        new SyncTool.Sync.AdaptiveParallel(Parallelism)
            .ForEachInRounds(actorIds, 40, id =>
            {
                using var scope = TokenContext.BeginScope(token);
                result[id] = Role == ActorRole.Customer
                    ? (object)Resolve<IDebtorCategoryApiServiceClient>()
                        .GetActorDebtorCategoryOverrideForEdit(new GetActorDebtorCategoryOverrideForEditRequest
                        {
                            ActorId = id,
                            OrganizationalUnitId = ou.ToOptional()
                        }).UnwrapValue().GetValueOrDefault()?.CategoryOverride
                    : Resolve<ICreditorCategoryApiServiceClient>()
                        .GetActorCreditorCategoryOverrideForEdit(new GetActorCreditorCategoryOverrideForEditRequest
                        {
                            ActorId = id,
                            OrganizationalUnitId = ou.ToOptional()
                        }).UnwrapValue().GetValueOrDefault()?.CategoryOverride;
            }, cancellationToken);

        return result;
    }

    public IReadOnlyDictionary<int, (PreferredCommunicationKind Preferred, bool ConsentReceived)>
        ReadCommunication(IReadOnlyList<int> actorIds, CancellationToken cancellationToken)
    {
        string token = Token;
        int ou = OrganizationalUnitId;
        var result = new System.Collections.Concurrent.ConcurrentDictionary<int,
            (PreferredCommunicationKind Preferred, bool ConsentReceived)>();

        new SyncTool.Sync.AdaptiveParallel(Parallelism)
            .ForEachInRounds(actorIds, 40, id =>
            {
                using var scope = TokenContext.BeginScope(token);
                // Each single-actor read is timed through Throttle under "read". Missing settings
                // count as NotSelected with no consent.
                var settings = Throttle.Measure("read", cancellationToken, () => Resolve<IActorApiServiceClient>()
                    .GetActor(new GetActorRequest
                    {
                        Id = id,
                        OrganizationalUnitId = ou.ToOptional(),
                        PropertiesToLoad = ActorProperties.CommunicationPreferences.ToOptional()
                    }).UnwrapGetResultValue().PreferredCommunicationSettings);
                result[id] = (settings?.PreferredCommunicationKind ?? PreferredCommunicationKind.NotSelected,
                              settings?.IsConsentReceived ?? false);
            }, cancellationToken);

        return result;
    }

    /// <summary>
    /// The default sales price type each listed actor's debtor preferences resolve to
    /// in the current organizational unit. Null means it resolves to nothing at all.
    /// </summary>
    public IReadOnlyDictionary<int, int?> ReadEffectiveSalesPriceTypes(IReadOnlyList<int> actorIds,
        CancellationToken cancellationToken)
    {
        // Sends one request per batch of up to PageSize actors. An actor the server leaves out is
        // missing from the map, which a GetValueOrDefault lookup then reads as null.
        using var scope = TokenContext.BeginScope(Token);
        var client = Resolve<IDebtorCategoryApiServiceClient>();
        int ou = OrganizationalUnitId;
        var result = new Dictionary<int, int?>();

        for (var offset = 0; offset < actorIds.Count; offset += PageSize)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var batch = actorIds.Skip(offset).Take(PageSize).Select(id => new ActorToOrganizationalUnit
            {
                ActorId = id,
                OrganizationalUnitId = ou.ToOptional()
            }).ToList();

            foreach (var it in client.GetActorsDebtorPreferences(new GetActorsDebtorPreferencesRequest
                {
                    Actors = batch
                }).UnwrapValue())
                result[it.Key.ActorId] = it.GetValueOrDefault()?.DefaultSalesPriceTypeId;
        }

        return result;
    }

    /// <returns>Null on success, or the reason it failed.</returns>
    public string UpdateCategoryRecord(int actorId, Action<object> set)
    {
        // The set callback fills in the command before it is sent. It receives the debtor command
        // for customers and the creditor command for suppliers, so it must handle the type that
        // matches the role.
        using var scope = TokenContext.BeginScope(Token);
        var actorIds = new List<int> { actorId };

        if (Role == ActorRole.Customer)
        {
            var command = new UpdateActorsDebtorCategoryCommand
            {
                ActorIds = actorIds,
                OrganizationalUnitId = OrganizationalUnitId,
            };
            set(command);
            return Error(Resolve<IDebtorCategoryApiServiceClient>().UpdateActorsDebtorCategory(command));
        }

        var creditorCommand = new UpdateActorsCreditorCategoryCommand
        {
            ActorIds = actorIds,
            OrganizationalUnitId = OrganizationalUnitId,
        };
        set(creditorCommand);
        return Error(Resolve<ICreditorCategoryApiServiceClient>().UpdateActorsCreditorCategory(creditorCommand));
    }

    public string UpdateActor(int actorId, List<IModelUpdateContract<Actor>> updates)
    {
        using var scope = TokenContext.BeginScope(Token);
        // Applies the given model updates to one actor; null on success, otherwise the failure
        // text from Error.
        return Error(Resolve<IActorApiServiceClient>().UpdateActor(new UpdateActorCommand
        {
            EntityId = actorId,
            ModelUpdates = updates
        }));
    }

    /// <summary>
    /// Fetches categories for a whole page with a single request. An actor with no entry gets a
    /// null system name and "–" as its display name, and an empty page returns before any request.
    /// </summary>
    private IEnumerable<ActorRow> ToRows(IList<Actor> actors, ActorBulkCatalog catalog)
    {
        if (actors.Count == 0) return Array.Empty<ActorRow>();

        int ou = OrganizationalUnitId;
        var keys = actors.Select(it => new ActorToOrganizationalUnit
        {
            ActorId = it.Id,
            OrganizationalUnitId = ou.ToOptional()
        }).ToList();

        var categories = Role == ActorRole.Customer
            ? Resolve<IDebtorCategoryApiServiceClient>()
                .GetActorsDebtorCategory(new GetActorsDebtorCategoryRequest { Actors = keys }).UnwrapValue()
                .ToDictionary(it => it.Key.ActorId,
                    it => (SystemName: it.GetValueOrDefault()?.SystemName, DisplayName: it.GetValueOrDefault()?.DisplayName))
            : Resolve<ICreditorCategoryApiServiceClient>()
                .GetActorsCreditorCategory(new GetActorsCreditorCategoryRequest { Actors = keys }).UnwrapValue()
                .ToDictionary(it => it.Key.ActorId,
                    it => (SystemName: it.GetValueOrDefault()?.SystemName, DisplayName: it.GetValueOrDefault()?.DisplayName));

        return actors.Select(actor =>
        {
            var (systemName, displayName) = categories.TryGetValue(actor.Id, out var category) ? category : default;
            return ActorRow.From(actor, (systemName, displayName ?? "–"), catalog);
        });
    }

    /// <summary>
    /// Template for actor reads: only non-archived, non-deleted actors holding this role, sorted by
    /// identifier ascending. IdSet and WithBalance also derive their id filters from it.
    /// </summary>
    private GetActorsPageRequest NewRequest(int offset, int count) => new GetActorsPageRequest
    {
        Offset = offset,
        Count = count,
        PropertiesToLoad = Properties,
        RoleSystemName = RoleSystemName.ToOptional(),
        IsArchivedOptions = BoolFilterOptions.No.ToOptional(),
        IsDeletedOptions = BoolFilterOptions.No.ToOptional(),
        SortInfo = new List<ActorSortInfo>
        {
            new ActorSortInfo
            {
                SortProperty = ActorSortProperty.IdentifierSearch,
                SortDirection = SortDirection.Ascending
            }
        }
    };

    /// <summary>
    /// Null on success; on failure the error message, or the error code's name when there is no
    /// message.
    /// </summary>
    private static string Error<T>(Response<T> response) =>
        response.IsFailed ? response.Error?.Message ?? response.Error?.ErrorCode.ToString() : null;

    /// <summary>
    /// Every actor satisfying the narrowing filters, as exact ids, or null when the
    /// filter is not an id-set search. Each condition is its own id query; the
    /// answers are intersected here and the steps recorded as the funnel.
    /// </summary>
    internal IReadOnlyList<int>? IdSet(ActorBulkFilter filter, ActorBulkCatalog catalog,
        CancellationToken cancellationToken)
    {
        // Clearing the funnel here keeps an earlier id-set funnel from being shown for a search
        // that is not an id-set search.
        if (!filter.IsIdSetSearch) { LastCleanupFunnel = null; return null; }

        var key = BulkCleanup.KeyOf(filter, catalog.Role);
        // A hit needs the same key and an entry younger than IdSetKeptFor; the same list and
        // funnel are returned without any request.
        if (_cleanupCache is { } cached && cached.Key == key &&
            DateTime.UtcNow - cached.At < BulkCleanup.IdSetKeptFor)
        {
            LastCleanupFunnel = cached.Funnel;
            return cached.Ids;
        }

        using var scope = TokenContext.BeginScope(Token);
        var client = Resolve<IActorApiServiceClient>();

        // The filter is applied once, and each Sweep derives an id filter from this request
        // through FilterOf, adds one condition, and asks for the matching ids.
        var request = NewRequest(0, 1);
        filter.ApplyTo(request, catalog);

        HashSet<int> Sweep(Action<ActorFilter> narrow)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var set = BulkCleanup.FilterOf<ActorFilter>(request);
            narrow(set);
            return client.GetActorIds(new GetActorIdsRequest { Filter = set }).UnwrapValue().ToHashSet();
        }

        // The first sweep adds no condition; its result is the base match and becomes the funnel's
        // first step.
        var ids = Sweep(_ => { });
        var steps = new List<BulkCleanupStep>
        {
            new BulkCleanupStep("BulkFunnelMatching", ids.Count, null, false)
        };

        if (BulkCleanup.CutOff(filter.CreatedYears, filter.CreatedBefore) is { } createdCutOff)
        {
            ids.IntersectWith(Sweep(it => it.CreatedAt = BulkCleanup.CreatedBefore(createdCutOff).ToOptional()));
            steps.Add(new BulkCleanupStep("BulkFunnelCreatedBefore", ids.Count, createdCutOff, false));
        }

        // An actor stays only if its latest financial entry is before the cutoff or absent, and
        // its latest stock entry is too. Financial entries only before the cutoff plus no stock
        // keeps it; any stock entry after the cutoff drops it.
        if (BulkCleanup.CutOff(filter.InactiveYears, filter.InactiveSince) is { } cutOff)
        {
            var financial = Sweep(it => it.OverallLatestFinancialEntryDateFilter = BulkCleanup.Before(cutOff).ToOptional());
            financial.UnionWith(Sweep(it => it.OverallLatestFinancialEntryDateFilter = BulkCleanup.Never().ToOptional()));
            var stock = Sweep(it => it.OverallLatestStockEntryDateFilter = BulkCleanup.Before(cutOff).ToOptional());
            stock.UnionWith(Sweep(it => it.OverallLatestStockEntryDateFilter = BulkCleanup.Never().ToOptional()));
            ids.IntersectWith(financial);
            ids.IntersectWith(stock);
            steps.Add(new BulkCleanupStep("BulkFunnelNoMovement", ids.Count, cutOff, false));
        }

        if (filter.ZeroBalance)
        {
            // The sweep returns actors with a non-zero total, so removing them leaves those whose
            // balance is zero.
            ids.ExceptWith(Sweep(it => it.ExcludeZeroAccountingTotalBookedAmount = true.ToOptional()));
            steps.Add(new BulkCleanupStep("BulkFunnelZeroBalance", ids.Count, null, false));
        }

        // Customers only; a wanted id of 0 stands for "no price type" and compares against null.
        // An actor is removed when its match equals the IsNot flag. For wanted 7 and effective 7,
        // match is true, so it is kept under Is and removed under IsNot.
        if (filter.EffectiveSalesPriceTypeId is { } wantedPriceType && catalog.Role == ActorRole.Customer)
        {
            int? wanted = wantedPriceType == 0 ? null : wantedPriceType;
            var effective = ReadEffectiveSalesPriceTypes(ids.ToList(), cancellationToken);
            ids.RemoveWhere(id => (effective.GetValueOrDefault(id) == wanted) == filter.EffectiveSalesPriceTypeIsNot);
            steps.Add(new BulkCleanupStep(filter.EffectiveSalesPriceTypeIsNot
                ? "BulkFunnelPriceTypeIsNot" : "BulkFunnelPriceTypeIs", ids.Count, null, false));
        }

        // Sorted ascending so that Search's Take(max) always picks the same actors; the list is
        // cached with the current time for later calls.
        var finalIds = ids.OrderBy(it => it).ToList();
        var funnel = new BulkCleanupFunnel(steps);
        _cleanupCache = (key, DateTime.UtcNow, finalIds, funnel);
        LastCleanupFunnel = funnel;
        return finalIds;
    }

    public IReadOnlyDictionary<int, bool> ArchiveAllowed(IReadOnlyList<int> actorIds,
        CancellationToken cancellationToken)
    {
        using var scope = TokenContext.BeginScope(Token);
        var client = Resolve<IActorApiServiceClient>();
        var allowed = new Dictionary<int, bool>();

        // Asks in batches of PageSize. Actors absent from the answer are absent from the map, and
        // an entry with no value becomes false.
        for (var offset = 0; offset < actorIds.Count; offset += PageSize)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var batch = actorIds.Skip(offset).Take(PageSize).ToList();
            foreach (var it in client.IsArchiveActorsAllowed(new IsArchiveActorsAllowedRequest()
            {
                Ids = batch
            }).UnwrapValue())
                allowed[it.Key] = it.GetValueOrDefault();
        }

        return allowed;
    }

    /// <summary>The listed actors whose total booked accounting amount is not zero.</summary>
    public HashSet<int> WithBalance(IReadOnlyList<int> actorIds, CancellationToken cancellationToken)
    {
        using var scope = TokenContext.BeginScope(Token);
        var client = Resolve<IActorApiServiceClient>();
        var kept = new HashSet<int>();

        for (var offset = 0; offset < actorIds.Count; offset += PageSize)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Each batch builds a filter limited to that batch's ids plus the non-zero total
            // condition; the answers are united into the result.
            var filter = BulkCleanup.FilterOf<ActorFilter>(NewRequest(0, 1));
            filter.ActorIds = Optional.New<IList<int>>(actorIds.Skip(offset).Take(PageSize).ToList());
            filter.ExcludeZeroAccountingTotalBookedAmount = true.ToOptional();

            kept.UnionWith(client.GetActorIds(new GetActorIdsRequest { Filter = filter })
                .UnwrapValue());
        }

        return kept;
    }

    /// <summary>Actors whose accounting usage blocks deletion, and why.</summary>
    public IReadOnlyDictionary<int, List<string>> DeletionBlockers(IReadOnlyList<int> actorIds,
        CancellationToken cancellationToken)
    {
        // Asked for only these usage kinds, and the answer is filtered to them again. Each reason
        // becomes a "BulkActorUsage_" key followed by the kind name, and actors with no reason are
        // left out of the result.
        IList<AccountingActorUsageKind> blocking = new List<AccountingActorUsageKind>
        {
            AccountingActorUsageKind.NotBookedDraftEntries,
            AccountingActorUsageKind.NotEmptyBookedBalance,
        };

        string token = Token;
        var result = new System.Collections.Concurrent.ConcurrentDictionary<int, List<string>>();
        new SyncTool.Sync.AdaptiveParallel(Parallelism)
            .ForEachInRounds(actorIds, 40, id =>
            {
                using var scope = TokenContext.BeginScope(token);
                var usage = Resolve<IAccountingActorApiServiceClient>().GetAccountingActorUsage(new GetAccountingActorUsageRequest
                {
                    Id = id,
                    UsagesToCheck = Optional.New<IList<AccountingActorUsageKind>>(blocking)
                }).UnwrapValue().GetValueOrDefault();
                var reasons = usage?.UsageKinds is { } u
                    ? u.Where(blocking.Contains)
                       .Select(it => $"BulkActorUsage_{it}").ToList()
                    : null;
                if (reasons is { Count: > 0 }) result[id] = reasons;
            }, cancellationToken);

        return result;
    }

    /// <returns>Null on success, or the reason it failed.</returns>
    public string Delete(int actorId, Func<string, string> text)
    {
        using var scope = TokenContext.BeginScope(Token);
        var response = Resolve<IActorApiServiceClient>().DeleteActor(new DeleteActorCommand { EntityId = actorId });
        // A failed response returns its message or error code before the result code is read.
        if (response.IsFailed) return response.Error?.Message ?? response.Error?.ErrorCode.ToString();

        // Already deleted counts as success. In use and not found become texts looked up through
        // the text callback, and any other code is returned by its name.
        return response.UnwrapValue().DeletedResultCode switch
        {
            MarkAsDeletedResultCode.Success or MarkAsDeletedResultCode.EntityIsAlreadyMarkedAsDeleted => null,
            MarkAsDeletedResultCode.EntityIsInUse => text("BulkDeleteActorInUse"),
            MarkAsDeletedResultCode.EntityNotFound => text("BulkDeleteActorNotExists"),
            var code => code.ToString()
        };
    }

    /// <summary>
    /// Archives one actor; null on success, otherwise the error message or code.
    /// </summary>
    public string Archive(int actorId)
    {
        using var scope = TokenContext.BeginScope(Token);
        var response = Resolve<IActorApiServiceClient>().ArchiveActors(new ArchiveActorsCommand
        {
            Ids = new List<int> { actorId }
        });
        return response.IsFailed ? response.Error?.Message ?? response.Error?.ErrorCode.ToString() : null;
    }
}
