/*
 * Builds and owns the long-lived services of one point-of-sale device, then hands them to a
 * dependency-injection container. The constructor creates them in order: the outbox first, then
 * the sync client and device identity that both take it, then the online cache, login session,
 * order journal and signing key. The cache, journal, crash log and signing key all live in the
 * folder that holds the outbox file. Register adds these ready-made instances plus many
 * container-built singletons, with SaleSession and SaleExchangeLabels scoped. The sync service
 * calls back into RenewNumberBlockIfLowAsync, and Dispose releases the signing key and the
 * session.
 */
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.SelfService;
using Qualara.PointOfSale.OfflinePos.App.Support;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.App.SyncTool;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.Mobile;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Kernel.Discounts;
using Qualara.PointOfSale.Kernel.Pricing;
using Qualara.PointOfSale.Kernel.Totals;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Qualara.PointOfSale.OfflinePos.App;

public sealed class PosDevice : IDisposable
{
    /// <summary>
    /// Sync client built in the constructor; HasUsableSnapshot asks it whether a snapshot can be
    /// used.
    /// </summary>
    private readonly SyncClient _syncClient;
    private readonly SnapshotCatalog _catalog;
    private readonly VoucherClient _vouchers;
    private readonly VippsClient _vipps;
    private readonly DocumentClient _documents;
    private readonly SelfServiceClient _selfService;
    private readonly SupportClient _support;
    private readonly DeviceRegistrationClient _registration;
    /// <summary>
    /// Login session kept in the online cache; the sync client and the order journal both read from
    /// it.
    /// </summary>
    private readonly SaperaSession _session;
    private readonly ChangeJournal _orderChanges;
    /// <summary>
    /// Cache in online.db, shared by the session storage, RegisterAccess, OrderEditing's
    /// LocalOrderCache and the PriceDisplay, FieldStyle and FieldDensity factories in Register.
    /// </summary>
    private readonly LocalCache _onlineCache;
    private readonly TimeProvider _time;

    /// <summary>
    /// Static, so every instance shares the same 30-second value; nothing in this class reads it.
    /// </summary>
    public static TimeSpan OrderRunnerInterval { get; } = TimeSpan.FromSeconds(30);

    public PosDevice(PosDeviceOptions options, HttpClient http, TimeProvider time, UiStall stall)
    {
        Options = options;
        _time = time;
        Stall = stall;
        // Created first because the sync client, DeviceIdentity and SyncService all take this
        // outbox.
        Outbox = new Outbox(options.OutboxPath, time, Stall);
        CatalogState = new CatalogState();
        _syncClient = new SyncClient(http, options.OrganizationalUnitId, options.SnapshotPath, Outbox, new ChangeApplier(), time);
        Identity = new DeviceIdentity(Outbox);
        _registration = new DeviceRegistrationClient(http, options.OrganizationalUnitId);
        // The crash log goes in the folder of the outbox file's full path.
        CrashLog = new CrashLog(Path.GetDirectoryName(Path.GetFullPath(options.OutboxPath)), time);
        // RenewNumberBlockIfLowAsync is passed as a callback. The snapshot is kept only when
        // options do not mark it as shared.
        Sync = new SyncService(_syncClient, Outbox, CatalogState, time, RenewNumberBlockIfLowAsync)
        {
            Crashes = CrashLog,
            KeepsSnapshot = !options.SharedSnapshot,
        };
        _catalog = new SnapshotCatalog(options.SnapshotPath, Stall);
        _vouchers = new VoucherClient(http, options.OrganizationalUnitId);
        _vipps = new VippsClient(http, options.OrganizationalUnitId);
        _documents = new DocumentClient(http, options.OrganizationalUnitId);
        _selfService = new SelfServiceClient(http, options.OrganizationalUnitId);
        _support = new SupportClient(http, options.OrganizationalUnitId);
        // Kept in a local as well as the field so the session storage, RegisterAccess and
        // OrderEditing below all get the same cache.
        var onlineCache = _onlineCache = new LocalCache(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(options.OutboxPath))!, "online.db"), time, Stall);
        _session = new SaperaSession(new App.Online.CacheSessionStorage(onlineCache, options.LoginProtection), time, Stall);
        Online = new RegisterAccess(_session, onlineCache, http, options);

        // Runs only after Online, Identity and _catalog exist, because it reads all three. The
        // Changed subscription then recomputes the flag each time the catalog state changes.
        ReadCashRegisters();
        CatalogState.Changed += ReadCashRegisters;

        // Passes the method rather than a token, so each sync request asks the session for its
        // current token.
        _syncClient.UserToken = _session.CurrentTokenAsync;

        OrderEditing = new OrderEditing(_session, new LocalOrderCache(onlineCache));
        // The lambda runs each time the journal needs a user, not here. It returns null while
        // nobody is logged in and otherwise the current login's id and name.
        _orderChanges = new ChangeJournal(
            Path.Combine(Path.GetDirectoryName(Path.GetFullPath(options.OutboxPath))!, "order-journal.db"), time, Stall,
            () => { var login = _session.Login; return login == null ? null : new JournalUser(login.UserId, login.UserName); });
        // Loads the key from the outbox folder or creates one there, labelled with DeviceName, or
        // StoreName when DeviceName is null.
        SigningKey = DeviceSigningKey.LoadOrCreate(Path.GetDirectoryName(Path.GetFullPath(options.OutboxPath))!,
            options.DeviceName ?? options.StoreName, time, options.KeyProtection);
    }

    public PosDeviceOptions Options { get; }

    /// <summary>
    /// Target folder is a sibling of the outbox's folder: the outbox path climbs two levels, so
    /// /data/a/outbox.db with "b" gives /data/b. A fresh online.db cache there receives the login
    /// under the same LoginProtection.
    /// </summary>
    public void CopyLoginTo(string dataFolder)
    {
        var folder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(Options.OutboxPath)))!, dataFolder);
        Directory.CreateDirectory(folder);
        _session.CopyLoginTo(new App.Online.CacheSessionStorage(new LocalCache(Path.Combine(folder, "online.db"), _time, Stall), Options.LoginProtection));
    }

    /// <summary>
    /// False only when the snapshot is usable, the device is not paired and no cash register in the
    /// catalog is enabled. Without a usable snapshot the check is skipped and the flag is true.
    /// Short-circuiting means the catalog is read only when the first two tests fail.
    /// </summary>
    private void ReadCashRegisters()
       => Online.StoreHasCashRegister = !HasUsableSnapshot
          || Identity.IsPaired
          || _catalog.LoadCashRegisters().Any(it => it.IsEnabled);

    /// <summary>
    /// Awaits the session's current token; the result may be null.
    /// </summary>
    public async Task<string?> UserTokenAsync()
      => await _session.CurrentTokenAsync();

    /// <summary>
    /// Instances built in the constructor go in as they are, so the container hands out the same
    /// objects this class holds. Every other type is built by the container on first use.
    /// </summary>
    public void Register(IServiceCollection services)
    {
        services.AddSingleton(this);
        services.AddSingleton(Options);
        services.AddSingleton(_catalog);
        services.AddSingleton(_vouchers);
        services.AddSingleton(_vipps);
        services.AddSingleton(_documents);
        services.AddSingleton(_selfService);
        services.AddSingleton(_support);
        services.AddSingleton<SupportDiagnostics>();
        services.AddSingleton<SupportShare>();
        services.AddSingleton<OnlinePaymentReleaser>();
        services.AddSingleton(_time);
        services.AddSingleton(Stall);
        services.AddSingleton(SigningKey);
        services.AddSingleton<AppVersion>();
        services.AddSingleton<TaskQuickAdd>();
        services.AddSingleton(Outbox);
        services.AddSingleton(CatalogState);
        services.AddSingleton(Sync);
        services.AddSingleton(CrashLog);
        services.AddSingleton<CustomerDirectory>();
        services.AddSingleton<RegisterReports>();
        services.AddSingleton(Identity);
        services.AddSingleton(Online);
        services.AddSingleton(Online.Session);
        services.AddSingleton<SalesHistory>();
        services.AddSingleton<LabelDrafts>();
        services.AddSingleton<ProductCards>();
        services.AddSingleton<ProductSoldCounts>();
        services.AddSingleton<Availability>();
        services.AddSingleton<PurchaseAssistant>();
        services.AddSingleton<CustomerCards>();
        services.AddSingleton<SupplierCards>();
        services.AddSingleton<PurchaseApprovals>();
        services.AddSingleton<SupplierCreditorSettings>();
        services.AddSingleton<TableColumns>();
        services.AddSingleton<SaperaListStates>();
        services.AddSingleton<ProductEditor>();
        services.AddSingleton<Notifications>();
        services.AddSingleton<Customers>();
        services.AddSingleton<Invoices>();
        services.AddSingleton<ProductInstances>();
        services.AddSingleton<CvrLookup>();
        services.AddSingleton<Dashboards>();
        services.AddSingleton<TaskCalendar>();
        services.AddSingleton<MyDays>();
        services.AddSingleton<TimeTrackers>();
        services.AddSingleton<DebtorCategories>();
        services.AddSingleton<CustomerDebtorSettings>();
        services.AddSingleton<CustomerGroups>();
        services.AddSingleton<ProductFifo>();
        services.AddSingleton<ProductAttachments>();
        services.AddSingleton<SalesOrderFiles>();
        services.AddSingleton<EntityNotes>();
        services.AddSingleton<CustomerFiles>();
        services.AddSingleton<CustomerContacts>();
        services.AddSingleton<BackTrail>();
        services.AddSingleton<TabsWithData>();
        services.AddSingleton<CustomerAddresses>();
        services.AddSingleton<HelpLinks>();
        // Forwards IHelpLinks to the HelpLinks singleton, so both service types resolve to one
        // object instead of two.
        services.AddSingleton<IHelpLinks>(provider => provider.GetRequiredService<HelpLinks>());
        services.AddSingleton<ScreenSettings>();
        services.AddSingleton<SalesOrderWorklogs>();
        services.AddSingleton<SalesOrderTasks>();
        services.AddSingleton<ProductStockHistory>();
        services.AddSingleton<InventoryClaims>();
        services.AddSingleton<OrderClaims>();
        services.AddSingleton<Assistant>();
        services.AddSingleton<RegisterClosings>();
        services.AddSingleton<DiscountLimits>();
        services.AddSingleton<ExchangeLabelReturns>();
        services.AddSingleton<ProductReservations>();
        services.AddSingleton<ProductDocuments>();
        services.AddSingleton<ProductPictures>();
        services.AddSingleton<AuditLogs>();
        services.AddSingleton<RelatedProducts>();
        services.AddSingleton<ComposedProducts>();
        services.AddSingleton<ProductSupplementSets>();
        services.AddSingleton<TabChoices>();
        services.AddSingleton<ProductTranslations>();
        services.AddSingleton<ProductVariants>();
        services.AddSingleton<TaskIcons>();
        services.AddSingleton<HomeCharts>();
        services.AddSingleton<SalesOrderActions>();
        services.AddSingleton<OrderAppendices>();
        services.AddSingleton<OrderPurchasing>();
        services.AddSingleton<InvoiceFiles>();
        services.AddSingleton<PayoutFiles>();
        services.AddSingleton<TaskBoard>();
        services.AddSingleton<IDictation, NoDictation>();
        services.AddSingleton<HomeTiles>();
        services.AddSingleton<RevenueBudget>();
        services.AddSingleton<Settlements>();
        services.AddSingleton<Suppliers>();
        services.AddSingleton<Documents>();
        services.AddSingleton<PostingDrafts>();
        services.AddSingleton<PostingArchive>();
        services.AddSingleton<Reminders>();
        services.AddSingleton<RecurringAppendices>();
        services.AddSingleton<OutgoingPayments>();
        services.AddSingleton<Interest>();
        services.AddSingleton<BulkInvoicing>();
        services.AddSingleton<MailInbox>();
        services.AddSingleton<StockAppendices>();
        services.AddSingleton<BankReconciliations>();
        services.AddSingleton<HomeLists>();
        // A host's own web pages, registered before this, win over NoWebPages.
        services.TryAddSingleton<IWebPages, NoWebPages>();
        services.AddSingleton<SyncToolLink>();
        // Both handlers stay registered: resolving IEnumerable<IChangeHandler> yields both, while
        // a single IChangeHandler resolves to the last one added.
        services.AddSingleton<IChangeHandler, TaskCreateHandler>();
        services.AddSingleton<IChangeHandler, TaskEditHandler>();
        services.AddSingleton<GridQuickFilters>();
        services.AddSingleton<MainMenuListSetups>();
        services.AddSingleton<GridWidths>();
        services.AddSingleton<PreprintedExchangeLabels>();
        services.AddSingleton<StockDrafts>();
        services.AddSingleton<StockTransfers>();
        services.AddSingleton<RegisterStores>();
        // These factories capture the online cache, so their settings are stored beside the login.
        services.AddSingleton(provider => new PriceDisplay(_onlineCache));
        services.AddSingleton(provider => new FieldStyle(_onlineCache));
        services.AddSingleton(provider => new FieldDensity(_onlineCache, Options.CompactByDefault));
        services.AddSingleton<SalesOrders>();
        services.AddSingleton<OnlineVouchers>();
        services.AddSingleton<OnlineLists>();
        services.AddSingleton<Shipping>();
        services.AddSingleton<CustomerInvoicing>();
        services.AddSingleton<OrderEan>();
        services.AddSingleton<ProductImages>();
        services.AddSingleton<SaperaAgent>();
        services.AddSingleton<ReportPrints>();
        services.AddSingleton(OrderEditing);
        // Texts is built and Use is called during registration, not on first resolution. Both
        // languages are read from and written to the online cache's "language" and
        // "customer-language" settings.
        services.AddSingleton(new Texts(
            () => Online.Cache.GetSetting("language"),
            it => Online.Cache.SetSetting("language", it),
            () => Online.Cache.GetSetting("customer-language"),
            it => Online.Cache.SetSetting("customer-language", it)).Use());
        services.AddSingleton(_orderChanges);
        services.AddSingleton(_onlineCache);
        // Mobile features share the outbox folder and read the same catalog snapshot as the till.
        services.AddSingleton(new MobileOptions(Path.GetDirectoryName(Path.GetFullPath(Options.OutboxPath))!)
        {
            CatalogPath = Options.SnapshotPath,
        });
        services.AddMobileFeatures();
        services.AddSingleton<JournalRunner>();
        services.AddSingleton<Sounds>();
        services.AddSingleton<FunctionKeys>();
        services.AddSingleton<SaleMenu>();
        services.AddSingleton<RecentReceipts>();
        services.AddSingleton(_registration);
        services.AddSingleton<IPrinterConnector, NetworkPrinterConnector>();
        services.AddSingleton<ReceiptPrinter>();
        services.AddSingleton<KitchenPrinter>();
        services.AddSingleton<LabelPrinter>();
        // TryAdd keeps any UiErrors or IAppUpdater the host registered before this call;
        // NoAppUpdater is only the default.
        services.TryAddSingleton<UiErrors>();
        services.TryAddSingleton<IAppUpdater, NoAppUpdater>();
        services.AddSingleton<AppUpdates>();

        // Scoped, so each scope gets its own instance, like SaleSession below.
        services.AddScoped<SaleExchangeLabels>();
        services.AddSingleton<IppPrinter>();
        services.AddSingleton<LogicalPrinters>();
        services.AddSingleton<AgentSettings>();
        services.AddSingleton<InstallationRegistration>();
        services.AddSingleton<IDeviceSecrets, OutboxSecrets>();
        // The same TryAdd rule applies: NoSoftPos is used only when the host registered no
        // ISoftPos.
        services.TryAddSingleton<ISoftPos, NoSoftPos>();
        services.AddSingleton<CardTerminal>();
        services.AddSingleton<CustomerSelfService>();
        services.AddSingleton<StoreLogo>();
        services.AddSingleton<CustomerDisplayPage>();
        services.AddSingleton<CustomerDisplay.CustomerDisplay>();

        // As a singleton factory this runs on first resolution, so the settings reflect the
        // catalog at that moment.
        services.AddSingleton(provider =>
        {
            var store = _catalog.ReadMeta("store_name");
            var register = _catalog.LoadSettings("PosCashRegister");
            // A non-empty store_name in the catalog wins over Options.StoreName.
            // AllowDraftSalesOrders is true if either the option or the register setting says so.
            // ShowStartSaleScreen uses the option when it has a value, otherwise the setting. A
            // missing ShowCashRegisterContextButtons counts as true; the other missing flags count
            // as false, and a missing timeout stays null.
            return new PosSettings
            {
                StoreName = store is { Length: > 0 } ? store : Options.StoreName,
                CompanyIdentifier = _catalog.ReadMeta("company_identifier"),
                AllowDraftSalesOrders = Options.AllowDraftSalesOrders
                    || register.GetValueOrDefault("IsFetchSalesOrdersInDraftStateAllowed")?.BoolValue == true,
                ShowStartSaleScreen = Options.ShowStartSaleScreen
                    ?? register.GetValueOrDefault("ShowStartSaleDialog")?.BoolValue == true,
                ForceOperatorSelect = register.GetValueOrDefault("ForceOperatorSelectOnStartSaleScreen")?.BoolValue == true,
                StartSaleTimeoutSeconds = register.GetValueOrDefault("StartSaleDialogTimeoutInSeconds")?.IntValue,
                ShowContextButtons = register.GetValueOrDefault("ShowCashRegisterContextButtons")?.BoolValue != false,
                RequireCustomerForInstances = register
                    .GetValueOrDefault("IsCustomerRequiredOnSaleOrReturnProductInstance")?.BoolValue == true,
            };
        });
        // Pricing, discounts and sale totals are container-built singletons that a scoped
        // SaleSession can depend on.
        services.AddSingleton<IPriceResolver, PriceResolver>();
        services.AddSingleton<IDiscountEngine, DiscountEngine>();
        services.AddSingleton<ISaleTotalsCalculator, SaleTotalsCalculator>();

        // One SaleSession per scope, so separate scopes do not share a sale.
        services.AddScoped<SaleSession>();
    }

    /// <summary>
    /// Does nothing when the device has no block. Otherwise it asks the registration client for the
    /// next block for this device once fewer than 1,000 numbers remain: 999 left fetches one, 1,000
    /// does not.
    /// </summary>
    private async Task RenewNumberBlockIfLowAsync(CancellationToken cancellation)
    {
        if (Identity.Block is not null && Identity.NumbersLeft < 1_000)
        {
            Identity.UseBlock(await _registration.NextBlockAsync(Identity.DeviceId));
        }
    }

    /// <summary>
    /// Syncs at startup only when a sync server is configured and no usable snapshot exists yet;
    /// otherwise it returns at once.
    /// </summary>
    public async Task PrepareAsync()
    {
        if (CanSync && !HasUsableSnapshot)
        {
            await Sync.SyncNowAsync();
        }
    }

    public UiStall Stall { get; }
    public Outbox Outbox { get; }
    public CatalogState CatalogState { get; }
    public SyncService Sync { get; }
    public CrashLog CrashLog { get; }
    public DeviceSigningKey SigningKey { get; }
    public DeviceIdentity Identity { get; }
    public RegisterAccess Online { get; }
    public OrderEditing OrderEditing { get; }

    /// <summary>
    /// Disposes the signing key and then the session.
    /// </summary>
    public void Dispose()
    {
        SigningKey.Dispose();
        _session.Dispose();
    }

    /// <summary>
    /// Resolves the JournalRunner singleton that Register added.
    /// </summary>
    public static JournalRunner OrderRunner(IServiceProvider services)
        => services.GetRequiredService<JournalRunner>();

    /// <summary>
    /// Syncing needs a configured sync server; without one PrepareAsync skips the initial sync.
    /// </summary>
    public bool CanSync => Options.SyncServer is not null;

    public bool HasUsableSnapshot => _syncClient.HasUsableSnapshot();
}
