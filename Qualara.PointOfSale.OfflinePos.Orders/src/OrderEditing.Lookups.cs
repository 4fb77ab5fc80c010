using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Lookups the order pages need (task types, settings, stores, addresses, layouts, states,
/// payment terms, action codes, customers and users), cached so editing also works offline.
/// </summary>
public sealed partial class OrderEditing
{
    /// Carrier types the browser offers; offline they are the ones of recently fetched orders.
    public Task<IReadOnlyList<TaskTypeChoice>> TaskTypesAsync() =>
        CachedAsync<IReadOnlyList<TaskTypeChoice>>("tasktypes", async () => (await _session.CallAsync(async clients =>
                (await clients.Resolve<Scheduling.Web.ServiceClients.ITaskTypeApiServiceAsyncClient>()
                    .GetTaskTypesAsync(new Scheduling.Web.ServiceClients.GetTaskTypesRequest
                    {
                        IncludeArchived = false.ToOptional()
                    })).UnwrapValue()
            .Where(it => !it.IsArchived)
            .Select(it => new TaskTypeChoice(it.Id, it.DisplayName, (it.TaskStates ?? [])
                .Select(state => new TaskStateChoice(state.Id, state.DisplayName)).ToList()))
            .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList(), nameof(TaskTypesAsync))));

    /// Does the organizational unit require a task type? Read from its setting.
    public async Task<bool> TaskTypeRequiredAsync(int organizationalUnitId)
    {
        try
        {
            return await CachedAsync($"tasktyperequired:{organizationalUnitId}",
                () => TaskTypeRequiredFromSettingsAsync(organizationalUnitId));
        }
        catch (OfflineException)
        {
            return false;   // offline without the cached value: off is the safe default
        }
    }

    /// Whether the operator is asked for, or must be given, when an order is created.
    public async Task<OperatorAtCreation> OperatorAtCreationAsync(int organizationalUnitId)
    {
        try
        {
            return await CachedAsync($"operatoratcreation:{organizationalUnitId}",
                () => OperatorAtCreationFromSettingsAsync(organizationalUnitId));
        }
        catch (OfflineException)
        {
            return new OperatorAtCreation(false, false);   // offline: no automatic operator code
        }
    }

    /// Show the description field at all, organizational unit allowing: the SupportDescription flag.
    public Task<bool> SupportsDescriptionAsync(int organizationalUnitId) =>
        BoolSettingAsync(SupportDescriptionSetting, organizationalUnitId);

    /// Is the organizational unit field shown on the organizational unit?
    public Task<bool> ShowsOrganizationalUnitAsync(int organizationalUnitId) =>
        BoolSettingAsync(ShowOrganizationalUnitSetting, organizationalUnitId);

    /// Units a new order can go to.
    public async Task<IReadOnlyList<OrderStore>> StoresAsync()
    {
        try
        {
            // The stores are sorted by name case-insensitively under the current culture before
            // caching, so offline they come back in the same order.
            return await CachedAsync<IReadOnlyList<OrderStore>>("stores",
                async () => (await _session.CallAsync(SellableStores.AccessibleAsync, nameof(StoresAsync)))
                .Select(it => new OrderStore(it.Id, it.DisplayName))
                .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList());
        }
        catch (OfflineException)
        {
            return [];   // offline without cached stores: no choice to offer
        }
    }

    /// Is the parent field offered at all on the organizational unit? Off when unknown offline.
    public Task<bool> ShowsParentOrderAsync(int organizationalUnitId) =>
        BoolSettingAsync(ShowParentOrderSetting, organizationalUnitId);

    /// Product instance codes: the SupportProductInstances flag turns the section on.
    public Task<bool> SupportsProductInstancesAsync(int organizationalUnitId) =>
        BoolSettingAsync(SupportProductInstancesSetting, organizationalUnitId, ProductSettingsCategory);

    /// <summary>
    /// One cache entry exists per category, system name and organizational unit. The same system
    /// name in two categories is therefore cached separately.
    /// </summary>
    private async Task<bool> BoolSettingAsync(string systemName, int organizationalUnitId,
        string category = SettingsCategory)
    {
        try
        {
            // Offline with no cached value reads as false.
            return await CachedAsync($"setting:{category}:{systemName}:{organizationalUnitId}",
                () => BoolSettingAsync(category, systemName, organizationalUnitId));
        }
        catch (OfflineException)
        {
            return false;
        }
    }

    /// The customer's addresses, invoice first, then business, the blank ones left out.
    public async Task<IReadOnlyList<OrderAddress>> CustomerAddressesAsync(int customerId) =>
        ((await _session.CallAsync(async clients => (await clients
                    .Resolve<Qualara.Actors.Web.ServiceClients.IActorApiServiceAsyncClient>()
                    .GetActorsAsync(new Qualara.Actors.Web.ServiceClients.GetActorsRequest
                    {
                        Ids = new List<int> { customerId }.ToOptional<IList<int>>(),
                        PropertiesToLoad = Qualara.Actors.Web.ServiceClients.ActorProperties.Addresses
                    })).UnwrapValue().FirstOrDefault(), nameof(CustomerAddressesAsync)))?.Addresses ?? [])
                .Where(it => !string.IsNullOrWhiteSpace(it.AddressLine1))
                .OrderBy(it => it.AddressType?.SystemName switch
                {
                    var kind when kind == "Invoice" => 0,
                    var kind when kind == "Business" => 1,
                    _ => 2
                })
                .Select(it => new OrderAddress(it.AddressLine1, Blank(it.AddressLine2),
                    it.PostalCode ?? "", Blank(it.PostalDistrict), Blank(it.Country)))
            .Distinct().ToList();

    /// Existing orders the parent field can point to: looked up on the server by pattern,
    /// limited to the customer's orders when already chosen, and never to the order itself or
    /// to its children or their descendants (re-parenting one under its own descendant would
    /// make a loop).
    public async Task<IReadOnlyList<OrderReference>> ParentOrderChoicesAsync(string pattern, int? customerId,
        int? orderId) => await _session.CallAsync(async clients =>
    {
        var orders =
            clients.Resolve<Financial.Web.ServiceClients.ISalesOrderApiServiceAsyncClient>();
        var exclude = new List<int>();
        // Only an existing order has children to exclude. For a new order, orderId is null and the
        // lookup runs with no exclusions.
        if (orderId is { } id)
        {
            exclude.Add(id);
            // The children are excluded, then theirs and so on down, each order's asked for once,
            // so a grandchild cannot be chosen either.
            for (var at = 0; at < exclude.Count; at++)
                exclude.AddRange((await orders.GetSalesOrdersByParentAsync(
                        new Financial.Web.ServiceClients.GetSalesOrdersByParentRequest { SalesOrderId = exclude[at] }))
                    .UnwrapValue().Select(it => it.Id).Where(child => !exclude.Contains(child)).ToList());
        }
        // An empty exclude list is sent as null rather than as an empty optional, so the request
        // carries no exclusion at all. The server is asked for at most 12 choices.
        var choices = (await orders.LookupSalesOrdersAsync(
            new Financial.Web.ServiceClients.LookupSalesOrdersRequest
            {
                Pattern = pattern,
                MaxOptions = 12,
                CustomerId = customerId?.ToOptional(),
                IdsToExclude = exclude.Count > 0 ? exclude.ToOptional() : null
            })).UnwrapValue();
        // The label joins identifier, customer name and subject with " · " and skips blank parts.
        // For example, "SO-17", null and "Repair" become "SO-17 · Repair".
        return choices.Select(it => new OrderReference(it.Id, it.Identifier,
            string.Join(" · ", new[] { it.Identifier, it.Customer?.FullName, it.Subject }
                .Where(text => !string.IsNullOrWhiteSpace(text)))))
            .ToList();
    }, nameof(ParentOrderChoicesAsync));

    /// The page composition for a type, cell by cell: the server's layout, else the type's
    /// default layout. Cached per type.
    public Task<IReadOnlyList<LayoutCell>> LayoutAsync(OrderTypeInfo type) =>
        CachedAsync($"layout:{type.Id}", () => FetchLayoutAsync(type));

    private async Task<IReadOnlyList<LayoutCell>> FetchLayoutAsync(OrderTypeInfo type)
    {
        var layout = await _session.CallAsync(async clients =>
            (await clients.Resolve<Financial.Web.ServiceClients.ISalesOrderTypeApiServiceAsyncClient>()
                .GetSalesOrderEditLayoutAsync(
                    new Financial.Web.ServiceClients.GetSalesOrderEditLayoutRequest
                    {
                        SalesOrderTypeId = type.Id,
                        Kind = Financial.Web.ServiceClients.SalesOrderEditLayoutKind.Full
                    })).UnwrapValue().GetValueOrDefault(), nameof(FetchLayoutAsync));
        // A missing layout, or one with no field positions, falls back to the type's default
        // layout. Rich-text positions alone do not count as a layout.
        if (layout?.FieldPositions is not { Count: > 0 } positions)
            return type.DefaultLayout();
        // A row span below 1 is raised to 1, so every cell covers at least one row. Field cells
        // come first, followed by the rich-text cells, which carry no field kind or uuid.
        return positions.Select(it => new LayoutCell(
                    it.FieldKind, it.SalesOrderTypeFieldUuid, null,
                    it.Position.Row, it.Position.Column, it.Position.ColumnSpan, Math.Max(1, it.Position.RowSpan)))
                .Concat(layout.RichTextPositions?.Select(it => new LayoutCell(
                    null, null, it.RichText,
                    it.Position.Row, it.Position.Column, it.Position.ColumnSpan, Math.Max(1, it.Position.RowSpan)))
                    ?? []).ToList();
    }

    /// Item states available on the organizational unit. Read once per unit.
    public async Task<IReadOnlyList<ItemStateInfo>> ItemStatesAsync(int organizationalUnitId)
    {
        try
        {
            return await CachedAsync($"itemstates:{organizationalUnitId}",
                () => FetchItemStatesAsync(organizationalUnitId));
        }
        catch (OfflineException)
        {
            return [];   // offline without the cached states
        }
    }

    /// Selectable payment terms, by name. Cached.
    public Task<IReadOnlyList<OrderPaymentTermChoice>> PaymentTermsAsync() =>
        CachedAsync<IReadOnlyList<OrderPaymentTermChoice>>("paymentterms", async () => (await _session.CallAsync(async clients =>
                (await clients.Resolve<Accounting.Web.ServiceClients.IPaymentTermApiServiceAsyncClient>()
                    .GetPaymentTermsAsync(new Accounting.Web.ServiceClients.GetPaymentTermsRequest()))
                .UnwrapValues().Select(it => new OrderPaymentTermChoice(
                    new OrderPaymentTerm(it.Identifier, it.PaymentDueDays, it.IsRunningMonth),
                    string.IsNullOrWhiteSpace(it.DisplayName) ? it.Identifier : it.DisplayName))
                .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList(),
            nameof(PaymentTermsAsync))));

    /// The customer's default payment term on the organizational unit, if any.
    public async Task<OrderPaymentTerm?> CustomerPaymentTermAsync(int customerId, int organizationalUnitId)
    {
        // A missing preference, or one without a payment term, gives null, meaning the customer
        // has no default term.
        var term = await _session.CallAsync(async clients => (await clients
                .Resolve<Accounting.Web.ServiceClients.IDebtorCategoryApiServiceAsyncClient>()
                .GetActorDebtorPreferencesAsync(new Accounting.Web.ServiceClients.GetActorDebtorPreferencesRequest
                {
                    ActorId = customerId,
                    OrganizationalUnitId = organizationalUnitId.ToOptional()
                })).UnwrapValue().GetValueOrDefault()?.PaymentTerm, nameof(CustomerPaymentTermAsync));
        return term is null ? null
            : new OrderPaymentTerm(term.Identifier, term.PaymentDueDays, term.IsRunningMonth);
    }

    /// Action code choices with their VAT exemption, account mode and cost price use. Cached.
    public Task<IReadOnlyList<ActionCodeInfo>> ActionCodesAsync() =>
        CachedAsync<IReadOnlyList<ActionCodeInfo>>("actioncodes", async () => (await _session.CallAsync(async clients =>
                (await clients.Resolve<Financial.Web.ServiceClients.IActionCodeApiServiceAsyncClient>()
                    .GetAllActionCodesAsync(new Financial.Web.ServiceClients.GetAllActionCodesRequest()))
                .UnwrapValue().Select(it => new ActionCodeInfo(it.Id, it.DisplayName, it.ExemptVat, it.AccountMode, it.UseCostPrice))
                .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList(),
            nameof(ActionCodesAsync))));

    /// Fills the cache before going offline: types, action codes, payment terms, every type's
    /// layout and the reactions of its boolean fields, and the customer instances of the given orders.
    public async Task PrepareOfflineAsync(IEnumerable<int> orderIds)
    {
        // Without a local store there is nothing to fill, so nothing is fetched.
        if (_cache is null)
            return;
        var types = await TypesAsync();
        await ActionCodesAsync();
        await PaymentTermsAsync();
        foreach (var type in types)
        {
            await LayoutAsync(type);
            // Only boolean fields with a non-zero EAV field id are prepared. For each of them, the
            // reaction is cached for both the true and the false value, so toggling works offline
            // either way.
            foreach (var field in type.Fields.Where(it =>
                         it.Kind == OrderFieldKind.Boolean && it.EavFieldId != 0))
            {
                await FieldReactionAsync(type.Id, field.EavFieldId, true);
                await FieldReactionAsync(type.Id, field.EavFieldId, false);
            }
        }
        foreach (var orderId in orderIds)
        {
            // Loading each order also caches it. Orders that cannot be loaded, or have no
            // customer, are skipped.
            if ((await LoadAsync(orderId))?.CustomerId is { } customerId)
                await CustomerInstancesAsync(customerId);
        }
    }

    /// The type catalogue last seen online: the browser renders offline from it.
    public IReadOnlyList<OrderTypeInfo> KnownTypes() =>
        _cache?.Get("types") is { } json
            ? json.FromOrderJson<List<OrderTypeInfo>>()
            : [];

    /// <summary>
    /// Customers whose name, number or phone matches the search, at most eight; disabled ones too.
    /// </summary>
    public async Task<IReadOnlyList<CustomerInfo>> CustomersAsync(string search) =>
        await SearchCustomersAsync(search) ?? [];

    /// <summary>
    /// Online, the result is the server's answer alone, at most ten users. Offline with a cache,
    /// the result is the cached users whose name contains the trimmed search, again at most ten.
    /// Without a cache the offline exception is not caught and reaches the caller.
    /// </summary>
    public async Task<IReadOnlyList<OrderUser>> UsersAsync(string search)
    {
        // Users already found are kept in the cache: online the lookup result is merged into it,
        // offline the cached list stands in, narrowed by the same search.
        var known = _cache?.Get("users") is { } text
            ? text.FromOrderJson<List<OrderUser>>()
            : new List<OrderUser>();
        try
        {
            var found = await _session.CallAsync(async clients => (await clients
                    .Resolve<Qualara.Security.Web.ServiceClients.IUserApiServiceAsyncClient>()
                    .LookupUsersAsync(new Qualara.Security.Web.ServiceClients.LookupUsersRequest
                    {
                        Pattern = search.Trim(),
                        MaxOptions = 10
                    })).UnwrapValue()
                .Select(it => new OrderUser(it.Id, it.DisplayValue)).ToList(), nameof(UsersAsync));
            // Cached entries with the same id as a found user are dropped before the found ones
            // are appended. A renamed user is therefore stored once, under the new name, and the
            // cache only grows by ids not seen before.
            _cache?.Put("users", known
                .Where(it => found.All(user => user.Id != it.Id))
                .Concat(found).ToList().ToOrderJson());
            return found;
        }
        catch (Qualara.PointOfSale.OfflinePos.JalbeZa.OfflineException) when (_cache is not null)
        {
            return known
                .Where(it => it.Name.Contains(search.Trim(), StringComparison.CurrentCultureIgnoreCase))
                .Take(10).ToList();
        }
    }
}
