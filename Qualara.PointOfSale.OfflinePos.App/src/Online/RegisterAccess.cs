using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Security.Web.ServiceClients;
using System.Net.Http.Json;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.Shared;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Logged-in Misavia servant alongside the cash register — everything that isn't the sale itself.
/// </summary>
public sealed class RegisterAccess
{
    public event Action? Changed;
    private SaperaSession _session;
    private LocalCache _cache;
    private HttpClient _syncHttp;
    private PosDeviceOptions _options;
    public RegisterAccess(SaperaSession session, LocalCache cache, HttpClient syncHttp,
        PosDeviceOptions options)
    {
        _session = session;
        _cache = cache;
        _syncHttp = syncHttp;
        _options = options;
        // Loading the cached state here lets the register run offline from the first moment,
        // before any refresh.
        _permissions = Load(_cache);
        // The register assumes the store has a cash register until told otherwise. Until then,
        // starting a sale is not withheld.
        _storeHasCashRegister = true;
        _operators = LoadOperators(_cache);
    }
    public SaperaSession Session => _session;
    public LocalCache Cache => _cache;
    public bool IsLoggedIn => _session.IsLoggedIn;
    // Real round trip, not device state: logged in but Misavia unreachable
    // still runs from the cache, and must look and behave that way.
    public bool IsOnline => _session.IsLoggedIn && _session.IsOnline;
    public string? UserName => _session.Login?.UserName;
    public string? Tenant => _session.Login?.Tenant;
    public PlatformLabel Platform => PlatformLabel.For(_session.Login?.GatewayUrl);
    public int? UserId => _session.Login?.UserId;
    public int OrganizationalUnitId => _options.OrganizationalUnitId;
    private const string PermissionsKey = "permissions";
    private const string OperatorsKey = "operators";

    // The menu tabs come off the cash register's own navigation entry, not
    // per-item security — that entry is what toggles each tab on and off.
    private const string NavigationEntity = "pos.navigation";
    private const string SyncToolUseKey = "financial.import.export.use";

    private const string ShowFinancialEntriesKey = "OrganizationalUnit.ShowFinancialEntries";

    private const string AccountingEntity = "Accounting.Root";
    private const string CreateDraftEntryKey = "Accounting.CreateDraftEntry";
    private const string InventoryEntity = "inventory.global.permissions.container";

    private const string SalesHistoryKey = "pos.screen.view.processed.sales";
    private const string ProductsKey = "navigation.access.inventory.products";
    private const string LabelDraftsKey = "navigation.access.label.drafts";
    private const string StockDraftsKey = "navigation.access.stock.drafts";
    private const string EditProductsKey = "product.edit";
    // Starting a sale.
    private const string NewSaleKey = "pos.screen.create.new.sale";

    // Orders, invoices and the other financial navigation tabs.
    private const string FinancialNavigationEntity = "financial.navigation";

    // Misavia's general financial settings.
    private const string FinancialGeneralEntity = "financial.general";

    // The cost price shows, and stock value is accounted at it.
    private const string SeeCostPriceKey = "financial.see.cost.price";

    private const string ApprovePurchaseOrdersKey = "financial.purchase.order.approve";

    private const string ActorsRootEntity = "Actors_Root";
    private const string PosGlobalEntity = "point.of.sale.global.permissions.container";
    private const string MarkPaymentsCompletedKey = "pos.screen.mark.in.progress.payment.as.completed";
    private const string MarkPaymentsCancelledKey = "pos.screen.mark.in.progress.payment.as.cancelled.or.failed";
    /// <summary>
    /// Passed as the external id in the merge check, in place of the default 1.
    /// </summary>
    private const int ActorsRootId = -1;
    private const string MergeActorKey = "Merge_Actor";

    private const string SalesOrdersKey = "navigation.access.sales.orders";
    private const string InvoicesKey = "navigation.access.invoices";
    private const string TasksKey = "navigation.access.tasks";
    private const string MyDayKey = "navigation.access.my.day";
    private const string SalesSubscriptionsKey = "navigation.access.sales.subscriptions";
    private const string RentalContractsKey = "navigation.access.rental.contracts";
    private const string IncomingEmailsKey = "navigation.access.incoming.emails";
    private const string ActorsNavigationEntity = "actors.navigation";
    private const string CustomersKey = "navigation.access.actor.directories";

    private RegisterPermissions _permissions;
    private bool _storeHasCashRegister;
    /// <summary>Whether the store has a cash register; without one no sale
    /// can be started.</summary>
    public bool StoreHasCashRegister
    {
        get => _storeHasCashRegister;
        set
        {
            // Setting the same value again raises no Changed event.
            if (_storeHasCashRegister == value) return;
            _storeHasCashRegister = value;
            Changed?.Invoke();
        }
    }

    /// <summary>The permissions this register is running on, with starting a
    /// sale withheld where the store has no cash register.</summary>
    public RegisterPermissions Permissions =>
        StoreHasCashRegister ? _permissions : _permissions with { Sale = false };

    private IReadOnlyList<OperatorInfo> _operators;
    /// <summary>The operators allowed to act on behalf of the logged in
    /// user, each with a hash of her PIN. With none fetched, the logged in
    /// account itself stands as the only one.</summary>
    public IReadOnlyList<OperatorInfo> Operators
    {
        get
        {
            if (_operators.Count <= 0)
            {
                var login = _session.Login;
                if (login != null)
                {
                    return new[] { new OperatorInfo(login.UserId, login.UserName, null) };
                }
            }
            return _operators;
        }
    }

    /// <summary>This register's calendar feed, or none if it has not got one.</summary>
    public async Task<CalendarFeedInfo?> CalendarFeedAsync()
    {
        using var request = FeedRequest(HttpMethod.Get);
        using var response = await _syncHttp.SendAsync(request);
        response.EnsureSuccessStatusCode();
        // EnsureSuccessStatusCode has already thrown on error codes, so only 204 means "no feed".
        // Any other success answer is read as the feed.
        return response.StatusCode == System.Net.HttpStatusCode.NoContent
            ? null
            : await response.Content.ReadFromJsonAsync<CalendarFeedInfo>(JsonSerializerOptions.Web);
    }

    /// <summary>
    /// Sets up a calendar feed for the logged in user at the sync server and
    /// returns its full address.
    /// </summary>
    public async Task<CreatedCalendarFeed> CreateCalendarFeedAsync(bool includeCustomers)
    {
        using var request = FeedRequest(HttpMethod.Post);
        request.Content = JsonContent.Create(new
        {
            includeCustomers
        });
        using var response = await _syncHttp.SendAsync(request);
        response.EnsureSuccessStatusCode();

        // A null JSON body would leave no address to return, so it is turned into an error.
        var info = await response.Content.ReadFromJsonAsync<CalendarFeedInfo>(JsonSerializerOptions.Web)
            ?? throw new InvalidOperationException(Texts.L("Sync-serveren svarede ikke med en adresse."));

        // The sync client's own address unless it is still the placeholder;
        // the configured sync server otherwise.
        var server = _syncHttp.BaseAddress is { } syncAddress && syncAddress != SyncEndpoint.Placeholder
            ? syncAddress
            : new Uri(_options.SyncServer ?? throw new InvalidOperationException(Texts.L("Kassen kender ikke sync-serverens adresse.")));
        // info.Path is resolved against the server address. A relative path is added after the
        // base's last '/', while a path starting with '/' replaces the base's path.
        var address = new Uri(server, info.Path);

        return new CreatedCalendarFeed(address, info);
    }

    public async Task StopCalendarFeedAsync()
    {
        using var request = FeedRequest(HttpMethod.Delete);
        using var response = await _syncHttp.SendAsync(request);
        // An error status throws. A successful answer carries nothing to read.
        response.EnsureSuccessStatusCode();
    }

    /// <summary>The stores the logged in user is allowed to sell for, asked
    /// of the sync server with her token.</summary>
    public async Task<IReadOnlyList<SyncStore>> StoresAsync()
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, "api/stores");
        // The token is fetched from the session when the request is made. If there is none, the
        // request is never sent.
        request.Headers.Add("X-Sapera-User-Token", await _session.CurrentTokenAsync()
            ?? throw new InvalidOperationException(Texts.L("Kassen er ikke logget på Misavia.")));
        using var response = await _syncHttp.SendAsync(request);
        response.EnsureSuccessStatusCode();
        // A null JSON body is read as no stores.
        return await response.Content.ReadFromJsonAsync<List<SyncStore>>(JsonSerializerOptions.Web) ?? [];
    }

    private HttpRequestMessage FeedRequest(HttpMethod method)
    {
        var request = new HttpRequestMessage(method, "api/calendar-feed");
        // Uses the token held on the current login. When no one is logged in, this throws before
        // any request is built.
        request.Headers.Add("X-Sapera-User-Token", _session.Login?.Token
            ?? throw new InvalidOperationException(Texts.L("Kassen er ikke logget på Misavia.")));
        return request;
    }

    /// <summary>Which platform the sync server speaks for. Anonymous: the
    /// login screen asks before anyone is logged in.</summary>
    public async Task<SaperaPlatform?> PlatformAsync()
    {
        try
        {
            using var response = await _syncHttp.GetAsync("api/platform");
            return response.IsSuccessStatusCode
                ? await response.Content.ReadFromJsonAsync<SaperaPlatform>(JsonSerializerOptions.Web)
                : null;
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
        {
            return null;
        }
    }

    /// <summary>Whether logging in asks for a one-time password.</summary>
    public bool AsksForOneTimePassword => _session.AsksForOneTimePassword;

    public async Task<string?> LogInAsync(string user, string password, string? oneTimePassword = null)
    {
        // /api/platform answers anonymously, so it has to be reachable
        // before anyone is signed in.
        var platform = await PlatformAsync();
        // Null covers both an unreachable sync server and a non-success answer. In either case no
        // login is tried.
        if (platform == null)
        {
            return Texts.L("Kassen kan ikke finde Misavia-platformen. Kræver forbindelse til sync-serveren.");
        }
        var error = await _session.LogInAsync(platform.GatewayUrl, platform.Tenant, user, password, null, oneTimePassword);
        // Permissions load only after a successful login. Changed still fires on failure, so the
        // login screen can show the error.
        if (error == null) await RefreshPermissionsAsync();
        Changed?.Invoke();
        return error;
    }

    public void LogOut()
    {
        _session.LogOut();
        // The cleared state is saved, so a later start loads no rights and no operators instead of
        // the previous user's.
        _permissions = RegisterPermissions.None;
        _operators = Array.Empty<OperatorInfo>();
        Save();
        Changed?.Invoke();
    }

    /// <summary>Loads the session's permissions and operators. A failed
    /// call keeps the cached ones.</summary>
    public async Task RefreshPermissionsAsync()
    {
        // The cached company words are applied first, so they are in force even when the refresh
        // below fails or no one is logged in.
        CompanyWords.Apply(_cache);
        {
            var login = _session.Login;
            if (login != null)
            {
                await CompanyWords.RefreshAsync(_session, _cache);
                // Picked before any permission call, so these calls run against this register's
                // organizational unit.
                _session.UseOrganizationalUnit(OrganizationalUnitId);
                try
                {
                    var navigation = await AllowedAsync(login.UserId, NavigationEntity,
                        new List<string>(5)
                        {
                        SalesHistoryKey,
                        ProductsKey,
                        LabelDraftsKey,
                        StockDraftsKey,
                        NewSaleKey
                        });

                    var product = await AllowedAsync(login.UserId, InventoryEntity, new List<string> { EditProductsKey });

                    var financial = await AllowedAsync(login.UserId, FinancialNavigationEntity,
                        new List<string>(7)
                        {
                        SalesOrdersKey,
                        InvoicesKey,
                        TasksKey,
                        MyDayKey,
                        SalesSubscriptionsKey,
                        RentalContractsKey,
                        IncomingEmailsKey
                        });
                    var actors = await AllowedAsync(login.UserId, ActorsNavigationEntity,
                        new List<string>(1) { CustomersKey });

                    // The record is built in full before it is assigned. If any call above throws
                    // MisaviaCallException, the old permissions stay as they were and none of
                    // them are replaced.
                    _permissions = new RegisterPermissions(
                        navigation[SalesHistoryKey],
                        navigation[ProductsKey],
                        navigation[LabelDraftsKey],
                        product[EditProductsKey],
                        navigation[StockDraftsKey])
                    {
                        Sale = navigation[NewSaleKey],
                        SalesOrders = financial[SalesOrdersKey],
                        Invoices = financial[InvoicesKey],
                        Tasks = financial[TasksKey],
                        MyDay = financial[MyDayKey],
                        SalesSubscriptions = financial[SalesSubscriptionsKey],
                        RentalContracts = financial[RentalContractsKey],
                        IncomingEmails = financial[IncomingEmailsKey],

                        StockTransfers = await EntityAllowedAsync(login.UserId,
                        "inventory.navigation",
                        "navigation.access.stock.transfer", 1),

                        Customers = actors[CustomersKey],

                        SyncTool = await OuAllowedAsync(login.UserId, SyncToolUseKey),

                        FinancialEntries = await OuAllowedAsync(login.UserId, ShowFinancialEntriesKey),

                        Bookkeeping = await EntityAllowedAsync(login.UserId, AccountingEntity, CreateDraftEntryKey, 1),

                        // Recurring postings need draft entries too.
                        RecurringAppendices = await EntityAllowedAsync(login.UserId, AccountingEntity, CreateDraftEntryKey, 1) &&
                            await EntityAllowedAsync(login.UserId, "accounting.navigation", "access.recurring.postings", 1),

                        SeeCostPrice = await EntityAllowedAsync(login.UserId, FinancialGeneralEntity, SeeCostPriceKey, 1),

                        ApprovePurchaseOrders = await EntityAllowedAsync(login.UserId, FinancialGeneralEntity, ApprovePurchaseOrdersKey, 1),

                        MergeCustomers = await EntityAllowedAsync(login.UserId, ActorsRootEntity, MergeActorKey, ActorsRootId),

                        RebookInvoice = await EntityAllowedAsync(login.UserId, FinancialGeneralEntity, "financial.invoice.rebook", 1),
                        ChangeBookedInvoice = await EntityAllowedAsync(login.UserId, FinancialGeneralEntity, "financial.allow.change.booked.invoice", 1),

                        // The AI needs both the user's permission and the module switched on.
                        Ai = await EntityAllowedAsync(login.UserId, "ai.general", "UseAi", 1) && await AiEnabledAsync(),
                        AiOwnUsage = await EntityAllowedAsync(login.UserId, "ai.general", "ViewOwnAiUsage", 1),
                        AiTotalUsage = await EntityAllowedAsync(login.UserId, "ai.general", "ViewTotalAiUsage", 1),

                        MarkPaymentsCompleted = await EntityAllowedAsync(login.UserId, PosGlobalEntity, MarkPaymentsCompletedKey, 1),
                        MarkPaymentsCancelled = await EntityAllowedAsync(login.UserId, PosGlobalEntity, MarkPaymentsCancelledKey, 1)
                    };
                    Save();
                }
                catch (MisaviaCallException)
                {
                    // Keep whatever permissions we have until a round trip
                    // comes off — the ones loaded from cache, else none.
                }

                {
                    // The enabled users who may act on behalf of this one;
                    // with none, the logged in account itself. Kept as they
                    // were on any error.
                    try
                    {
                        List<OperatorInfo> operators;
                        // This call has its own try, so a failure here leaves the operators as
                        // they were. It does not undo permissions that were just saved.
                        var response = await _session.CallAsync(async clients =>
                            (await clients.Resolve<IUserApiServiceAsyncClient>()
                                .GetUserOnBehalfReferenceInfosAsync(
                                    new GetUserOnBehalfReferenceInfosRequest
                                    {
                                        OwnerUserId = login.UserId
                                    }))
                                .UnwrapValue(), "RefreshPermissionsAsync");
                        // Disabled users are dropped. A missing or empty security code gives an
                        // operator with no PIN hash rather than a hash of an empty string.
                        operators = response
                            .Where(it => it.IsUserEnabled)
                            .Select(it => new OperatorInfo(it.UserOnBehalfId, it.UserName,
                                string.IsNullOrEmpty(it.SecurityCode) ? null : PinHash(it.UserOnBehalfId, it.SecurityCode)))
                            .ToList();
                        // An empty result is stored as the logged in account alone, so the cache
                        // never holds an empty operator list after a successful call. An offline
                        // start then still has someone to act as.
                        _operators = operators.Count > 0 ? operators
                            : [new OperatorInfo(login.UserId, login.UserName, null)];
                        Save();
                    }
                    catch (MisaviaCallException)
                    {
                    }
                }
                // Fires after every refresh while logged in, including one where both blocks
                // failed and nothing changed.
                Changed?.Invoke();
            }
        }
    }

    /// <summary>Whether Misavia's AI module is switched on for this
    /// organizational unit; a refused call counts as off.</summary>
    private async Task<bool> AiEnabledAsync()
    {
        try
        {
            return await _session.CallAsync(async clients =>
            {
                var result = (await clients.Resolve<ISettingsApiServiceAsyncClient>()
                                            .GetSettingValuesOnlyAsync(
                                                new GetSettingValuesOnlyRequest
                                                {
                                                    CategorySystemName = "AiRoot",
                                                    SettingSystemNames = new() { "IsAiEnabled" },
                                                    LevelId = new() { Id = OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                                                }))
                                            .UnwrapValue()
                                            .FirstOrDefault();
                // A setting that is missing or has no bool value counts as off.
                return result?.BoolValue ?? false;
            }, "AiEnabledAsync");
        }
        catch (MisaviaRefusedException)
        {
            // Only a refusal counts as off. Any other MisaviaCallException reaches the caller,
            // where RefreshPermissionsAsync's catch keeps the cached permissions.
            return false;
        }
    }

    /// <summary>
    /// One permission on the register's own organizational unit; a refused
    /// call counts as not allowed.
    /// </summary>
    private async Task<bool> OuAllowedAsync(int userId, string permission)
    {
        try
        {
            return await AskOuAsync(userId, permission);
        }
        catch (MisaviaRefusedException)
        {
            // Only a refusal is turned into false. Other call failures propagate to the refresh's
            // catch.
            return false;
        }
    }

    /// <summary>
    /// One permission on one entity; a refused call counts as not allowed.
    /// </summary>
    private async Task<bool> EntityAllowedAsync(int userId, string entityType, string permission, int externalId = 1)
    {
        try
        {
            // An externalId of 1 is used unless the caller names another one. The merge check
            // passes ActorsRootId instead.
            var checks = await AllowedAsync(userId, entityType, [permission], externalId);
            return checks[permission];
        }
        catch (MisaviaRefusedException)
        {
            // Only a refusal is turned into false. Other call failures propagate, so the whole
            // refresh falls back to the cached permissions.
            return false;
        }
    }

    /// <summary>One permission of the user on the register's own
    /// organizational unit, in a single round trip.</summary>
    private async Task<bool> AskOuAsync(int userId, string permission)
    {
        var checks = await _session.CallAsync(async clients =>
            (await clients.Resolve<IPermissionApiServiceAsyncClient>()
                .AreAllowedAsync(new AreAllowedRequest
                {
                    EntitiesWithUnits = new List<EntityReferenceWithUnit>(1)
                    {
                        new EntityReferenceWithUnit
                        {
                            OrganizationalUnitId = OrganizationalUnitId,
                            EntityReference = new EntityReference
                            {
                                ExternalId = OrganizationalUnitId,
                                TypeSystemName = "Security.OrganizationalUnit"
                            }
                        }
                    },
                    PermissionTypeSystemNames = new List<string>(1)
                    {
                        permission
                    },
                    TrusteeId = userId.ToOptional()
                }))
                .UnwrapValue(), "AskOuAsync");
        // Only one entity and one permission are asked for, so the first value of the first entry
        // is the whole answer.
        return checks[0].PermissionValues[0] == PermissionValue.Allow;
    }

    private async Task<Dictionary<string, bool>> AllowedAsync(int userId, string entityType, IList<string> keys,
        int externalId = 1)
    {
        var checks = await _session.CallAsync(async clients =>
            (await clients.Resolve<IPermissionApiServiceAsyncClient>()
                .AreAllowedAsync(new AreAllowedRequest
                {
                    EntitiesWithUnits = new List<EntityReferenceWithUnit>(1)
                    {
                        new EntityReferenceWithUnit
                        {
                            OrganizationalUnitId = OrganizationalUnitId,
                            EntityReference = new EntityReference
                            {
                                ExternalId = externalId,
                                TypeSystemName = entityType
                            }
                        }
                    },
                    PermissionTypeSystemNames = keys,
                    TrusteeId = userId.ToOptional()
                }))
                .UnwrapValue(), "AllowedAsync");

        var values = checks[0].PermissionValues;
        // Answers are matched to keys by position, so the permission values must come back in the
        // order the keys were sent. A key that appears twice makes ToDictionary throw.
        return keys.Select((key, index) => (key, index)).ToDictionary(it => it.key, it => values[it.index] == PermissionValue.Allow);
    }

    /// <summary>The PIN is kept hashed together with the operator's id, so
    /// it can be checked offline.</summary>
    private static string PinHash(int userId, string code) =>
        Convert.ToHexString(
            System.Security.Cryptography.SHA256.HashData(
                System.Text.Encoding.UTF8.GetBytes($"qualara-pos-pin:{userId}:{code}")));

    private void Save()
    {
        // Permissions and operators are always written together, so the cache holds both from the
        // same moment.
        _cache.SetSetting(PermissionsKey, JsonSerializer.Serialize(_permissions));
        _cache.SetSetting(OperatorsKey, JsonSerializer.Serialize(_operators));
    }

    private static IReadOnlyList<OperatorInfo> LoadOperators(LocalCache cache) =>
        cache.GetSetting(OperatorsKey) is { } json
            ? JsonSerializer.Deserialize<List<OperatorInfo>>(json) ?? []
            : new List<OperatorInfo>();

    private static RegisterPermissions Load(LocalCache cache) =>
        cache.GetSetting(PermissionsKey) is { } json
            ? JsonSerializer.Deserialize<RegisterPermissions>(json) ?? RegisterPermissions.None
            : RegisterPermissions.None;
}
