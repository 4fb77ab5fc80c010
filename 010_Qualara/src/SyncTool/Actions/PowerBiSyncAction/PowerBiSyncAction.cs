/*
 * Copies one tenant's data from a source SQL Server into an Azure SQL reporting database.
 * ProcessInternal checks the Azure connection string and takes a per-target lock in a process-wide
 * dictionary. It then keeps a watchdog heartbeat running while the RunSync body works. That body
 * resolves the tenant id from the domain and builds one PowerBiSyncContext that every sync
 * receives. It reads the accessible OUs and the fiscal start month, prepares the schema, compacts
 * old rows, runs the entity syncs in a fixed order under boolean toggles, and finishes with
 * derived recomputations. The per-entity RunSync overload records each entity's in-progress, done
 * or failed state through SyncStateManager.
 */
using System.Collections.Concurrent;

using Qualara.Accounting.Web.ServiceClients;

using Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;

using Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

using Qualara.SyncTool.Actions.BaseClasses;

using Qualara.SyncTool.Common;

using Qualara.SyncTool.OleDbConnector;

using Qualara.SyncTool.Sync.BaseClasses;

using Microsoft.Data.SqlClient;



namespace Qualara.SyncTool.Actions.PowerBiSyncAction;



/// <summary>
/// The static target guard is the only state this class shares between instances. Per-entity
/// progress is kept in the target database through SyncStateManager.
/// </summary>
public class PowerBiSyncAction : BaseAction

{

    public override string ActionName { get; } = "PowerBI Sync";
    public PowerBiSyncAction(ModelController modelController) : base(modelController)
    {
        SupportExecute = true;
        RequiresDirectDatabaseAccess = true;
    }

    /// <summary>
    /// Returns the fixed name as it stands; no localization lookup is done here.
    /// </summary>
    public override string GetLocalizedActionName() => ActionName;

    /// <summary>
    /// Appends this action's defaults to the base list. Every value is a string, so toggles read
    /// "true" and numbers are parsed later in RunSync, each with its own fallback. The three
    /// connection strings are the only entries that set SupportOverwrite to false.
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();
        parameters.AddRange(
        [
            new ParameterInfo { ParameterName = "AzureSqlConnectionString", ParameterValue = "", SupportOverwrite = false },
            new ParameterInfo { ParameterName = "SaperaConnectionString", ParameterValue = "", SupportOverwrite = false },
            new ParameterInfo { ParameterName = "SaperaPlatform", ParameterValue = "" },
            new ParameterInfo { ParameterName = "SaperaBranch", ParameterValue = "master" },
            new ParameterInfo { ParameterName = "SaperaDomain", ParameterValue = "" },
            new ParameterInfo { ParameterName = "SyncOrgUnits", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncAccounts", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncActors", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncProducts", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncFinancialEntries", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncStockMovements", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncNonStockMovements", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncSalesOrders", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncInvoices", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncPurchaseOrders", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncPurchaseDeliveries", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncPurchaseInvoices", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncPosSales", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncPosSettlements", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncBudgets", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncQuotes", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncPrices", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncPurchaseSettings", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncHealthChecks", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "SyncAppendixLinks", ParameterValue = "true" },
            new ParameterInfo { ParameterName = "AppendixReconciliationWindowDays", ParameterValue = "60" },
            new ParameterInfo { ParameterName = "ServerTimeZone", ParameterValue = "Romance Standard Time" },
            new ParameterInfo { ParameterName = "MarketPriceConnectionString", ParameterValue = "", SupportOverwrite = false },
            new ParameterInfo { ParameterName = "MarketPriceMinContributors", ParameterValue = "5" },
            new ParameterInfo { ParameterName = "MarketPriceHighReliabilityContributors", ParameterValue = "15" },
            new ParameterInfo { ParameterName = "TraekningsretLimit", ParameterValue = "" },
            new ParameterInfo { ParameterName = "InsightStockAgeMonths", ParameterValue = "24" },
            new ParameterInfo { ParameterName = "InsightDebtorOverdueDays", ParameterValue = "90" },
            new ParameterInfo { ParameterName = "InsightMissingSellerPct", ParameterValue = "20" },
        ]);
        return parameters;
    }

    /// <summary>
    /// Only the Azure connection string is checked before the guard, because it supplies the guard
    /// key. All other validation happens inside RunSync, so a run that fails there still takes the
    /// target briefly and then releases it.
    /// </summary>
    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        var step = Model.Settings.ActiveStepSettings;
        var azureConnStr = step.GetParameterValue("AzureSqlConnectionString");
        var saperaConnStr = step.GetParameterValue("SaperaConnectionString");
        var platform = step.GetParameterValue("SaperaPlatform");
        var branch = step.GetParameterValue("SaperaBranch");
        var domain = step.GetParameterValue("SaperaDomain");

        if (string.IsNullOrWhiteSpace(azureConnStr))
        {
            // Returns before the guard is taken, so nothing is locked.
            Model.Errors.Add("AzureSqlConnectionString is required.");
            return;
        }

        // Concurrency guard: only one run per target at a time
        var targetKey = TargetKey(azureConnStr);
        // TryAdd on the static dictionary is atomic. While one run holds a key, a second run with
        // the same key gets false, reports, and returns without touching the target. The byte
        // value is never read; only the presence of the key counts.
        if (!_runningTargets.TryAdd(targetKey, 0))
        {
            AddToJobResult($"PowerBI sync already running against {targetKey} — skipping.");
            return;
        }

        // The heartbeat is declared inside the try, so it is disposed when the try block exits,
        // before the finally removes the key. The finally also runs on exceptions and
        // cancellation, so a thrown error does not leave the target locked.
        try
        {
            // Watchdog heartbeat while the sync runs
            using var heartbeat = new WatchdogHeartbeatPump(Model.OpId, TimeSpan.FromSeconds(60));
            // The Azure string is known to be non-empty here; the other values are passed as read
            // and may be null.
            RunSync(cancellationToken, step, azureConnStr, saperaConnStr, platform, branch, domain);
        }
        finally
        {
            _runningTargets.TryRemove(targetKey, out _);
        }
    }

    /// <summary>
    /// The live sync body, run under the target guard and the watchdog heartbeat: resolves
    /// the tenant + access set, initialises the schema, then runs every sync in order.
    /// </summary>
    private void RunSync(CancellationToken cancellationToken, StepSettings step, string azureConnStr,
        string? saperaConnStr, string? platform, string? branch, string? domain)
    {
        // These checks run under the guard. Returning here leaves the error in Model.Errors, and
        // the finally in ProcessInternal still frees the target.
        if (string.IsNullOrWhiteSpace(saperaConnStr))
        {
            Model.Errors.Add("SaperaConnectionString is required.");
            return;
        }

        if (string.IsNullOrWhiteSpace(platform) || string.IsNullOrWhiteSpace(branch) || string.IsNullOrWhiteSpace(domain))
        {
            Model.Errors.Add("SaperaPlatform, SaperaBranch and SaperaDomain are all required.");
            return;
        }

        // The tenant id is looked up once and copied into the context. An empty result means no
        // live tenant row matched the domain, and the run stops before any target work.
        var saperaTenantId = ResolveTenantId(saperaConnStr, platform, branch, domain);
        if (string.IsNullOrWhiteSpace(saperaTenantId))
        {
            Model.Errors.Add($"No tenant with DomainName '{domain}' found in Qualara#{platform}#{branch}#ApplicationBuilder.dbo.Tenants.");
            return;
        }

        AddToJobResult($"Resolved domain '{domain}' → Tenant_{saperaTenantId}.");

        // Worked cases: "30" gives 30, while "0" or "-5" gives null. An empty or non-numeric value
        // keeps 60, because TryParse fails and the initial value stands.
        int? reconciliationWindowDays = 60;
        if (int.TryParse(step.GetParameterValue("AppendixReconciliationWindowDays"), out var windowDays))
            reconciliationWindowDays = windowDays <= 0 ? null : windowDays;

        // Server time zone used for the date boundaries (cutoff date, fiscal-year start).
        // Step parameter so it can be changed without a rebuild (default Romance Standard Time).
        var serverTimeZoneId = step.GetParameterValue("ServerTimeZone");
        if (string.IsNullOrWhiteSpace(serverTimeZoneId)) serverTimeZoneId = "Romance Standard Time";

        var traekningsretLimitRaw = step.GetParameterValue("TraekningsretLimit");
        // There are three outcomes. A parse failure reports that the default is used. A parsed
        // value is echoed with da-DK grouping, so 1500000 prints as 1.500.000 under "N0". A
        // successful parse with no value reports nothing. In every case creditLimit goes into the
        // context as the parser returned it.
        if (!CreditLimitParser.TryParse(traekningsretLimitRaw, out var creditLimit))
            AddToJobResult($"TraekningsretLimit '{traekningsretLimitRaw}' is not a number — the cashflow page uses its default credit limit of 3.000.000. Write it like 1.500.000 or 1500000.");
        else if (creditLimit.HasValue)
            AddToJobResult($"Credit limit (trækningsret) for the cashflow page: {creditLimit.Value.ToString("N0", System.Globalization.CultureInfo.GetCultureInfo("da-DK"))}.");

        // Build context
        var context = new PowerBiSyncContext
        {
            AzureSqlConnectionString = azureConnStr,
            SaperaConnectionString = saperaConnStr,
            SaperaPlatform = platform,
            SaperaBranch = branch,
            SaperaTenantId = saperaTenantId,
            ReconciliationWindowDays = reconciliationWindowDays,
            ServerTimeZoneId = serverTimeZoneId,
            MarketPriceConnectionString = step.GetParameterValue("MarketPriceConnectionString") ?? "",
            MarketPriceMinContributors = ParsePositive(step.GetParameterValue("MarketPriceMinContributors"), 5),
            MarketPriceHighReliabilityContributors = ParsePositive(step.GetParameterValue("MarketPriceHighReliabilityContributors"), 15),
            CreditLimit = creditLimit,
            CancellationToken = cancellationToken,
            Logger = Model.Logger,
            ReportProgress = AddToJobResult
        };

        // Resolve accessible organizational units
        var ouClient = AppContainer.Resolve<IOrganizationalUnitApiServiceClient>();
        // The permission system name decides which OUs count as accessible. Their ids are stored
        // on the shared context that each sync receives.
        var accessibleOus = ouClient.GetAccessibleOrganizationalUnits(
            new GetAccessibleOrganizationalUnitsRequest
            {
                PermissionTypeSystemName = "OrganizationalUnit.Access"
            }).UnwrapValue();

        // This check also guarantees that AccessibleOuIds[0] exists for the fiscal-year lookup
        // below.
        if (!accessibleOus.Any())
        {
            Model.Errors.Add("No accessible organizational units — sync aborted.");
            return;
        }

        context.AccessibleOuIds = accessibleOus.Select(ou => ou.Id).ToList();
        var ouNames = accessibleOus.Select(ou => $"{ou.DisplayName} ({ou.Id})");
        // Example: OUs named A with id 1 and B with id 2 produce "Syncing 2 organizational
        // unit(s): A (1), B (2)".
        AddToJobResult($"Syncing {context.AccessibleOuIds.Count} organizational unit(s): {string.Join(", ", ouNames)}");

        // Financial year starts in the current period's start month, read on the first
        // accessible OU (January when no period is found).
        context.FiscalYearStartMonth = ResolveFiscalYearStartMonth(context.AccessibleOuIds[0]);
        // The month must be known before CutoffDate is computed from it. The Resolved flag is set
        // even when the lookup fell back to January.
        context.FiscalYearStartMonthResolved = true;

        // Window: the current and the previous financial year; the cutoff is the first day
        // of the previous one.
        context.CutoffDate = CutoffCompactor.FirstDayOfPreviousFinancialYear(context.FiscalYearStartMonth);

        // Initialize schema (creates tables, views, indexes + populates dim_tenant)
        new AzureSqlInitializer(context).EnsureSchema();
        // Two separate initializer instances work over the same context. EnsureSchema runs first,
        // so dim_tenant exists before PopulateTenant writes to it. Both finish before
        // SyncStateManager and the compactor touch the target.
        new AzureSqlInitializer(context).PopulateTenant();

        // Initialize state manager (creates dim_sync_state if needed)
        var stateManager = new SyncStateManager(context);

        // Compact rows older than the cutoff.
        new CutoffCompactor(context).Apply(context.CutoffDate.Value, stateManager);

        // Start the live per-entity progress.
        BeginStepProgress(CountSyncUnits(step));

        // Run syncs. Every entity runs through RunSync, so a failure on one entity is
        // recorded and the remaining syncs still run.
        if (step.GetBooleanParameterValue("SyncOrgUnits"))
            RunSync(new OrgUnitSync(context, stateManager), "Org Units", stateManager, cancellationToken);

        // Accounts and Account Groups share the SyncAccounts toggle, which is why CountSyncUnits
        // adds two for it.
        if (step.GetBooleanParameterValue("SyncAccounts"))
            RunSync(new AccountSync(context, stateManager), "Accounts", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncAccounts"))
            RunSync(new AccountGroupsSync(context, stateManager), "Account Groups", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncActors"))
            RunSync(new ActorSync(context, stateManager), "Actors", stateManager, cancellationToken);

        // Products, Product Suppliers, Product Categories and Search Tags all read SyncProducts.
        // MarketPriceSync sits between them with no toggle.
        if (step.GetBooleanParameterValue("SyncProducts"))
            RunSync(new ProductSync(context, stateManager), "Products", stateManager, cancellationToken);

        // Runs regardless of the SyncProducts toggle.
        RunSync(new MarketPriceSync(context, stateManager), "Market price benchmark", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncProducts"))
            RunSync(new ProductSuppliersSync(context, stateManager), "Product Suppliers", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncProducts"))
            RunSync(new ProductCategoriesSync(context, stateManager), "Product Categories", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncProducts"))
            RunSync(new SearchTagsSync(context, stateManager), "Search Tags", stateManager, cancellationToken);
            
        // Cash Registers, Sales Order Types, Stock Locations, Employees, User OU Access, Payment
        // Options and Action Codes have no toggle and run on every pass.
        RunSync(new CashRegistersSync(context, stateManager), "Cash Registers", stateManager, cancellationToken);
        RunSync(new SalesOrderTypeSync(context, stateManager), "Sales Order Types", stateManager, cancellationToken);
        RunSync(new StockLocationsSync(context, stateManager), "Stock Locations", stateManager, cancellationToken);

        RunSync(new EmployeesSync(context, stateManager), "Employees", stateManager, cancellationToken);

        // Who may see which org unit (feeds the Power BI row-level security roles). Runs
        // after Employees.
        RunSync(new UserOuAccessSync(context, stateManager), "User OU Access (row-level security)", stateManager, cancellationToken);

        // Before the FinancialEntries group.
        RunSync(new PaymentOptionsSync(context, stateManager), "Payment Options", stateManager, cancellationToken);
        RunSync(new ActionCodesSync(context, stateManager), "Action Codes", stateManager, cancellationToken);

        // One toggle drives three syncs here. A failure in Financial Entries is caught by the
        // per-entity RunSync, so Open Items still runs afterwards.
        if (step.GetBooleanParameterValue("SyncFinancialEntries"))
        {
            RunSync(new FinancialEntriesSync(context, stateManager), "Financial Entries", stateManager, cancellationToken);
            RunSync(new OpenItemsSync(context, stateManager), "Open Items (debtor/creditor)", stateManager, cancellationToken);
            // Runs right after OpenItemsSync so open items and their movements stay in step.
            // Rides SyncFinancialEntries.
            RunSync(new OpenItemMovementsSync(context, stateManager), "Open Item Movements (debtor/creditor per date)", stateManager, cancellationToken);
        }

        // Four syncs share SyncStockMovements and run in this order.
        if (step.GetBooleanParameterValue("SyncStockMovements"))
        {
            RunSync(new StockEntriesSync(context, stateManager), "Stock Entries", stateManager, cancellationToken);
            RunSync(new CostPriceAdjustmentSync(context, stateManager), "Cost Price Adjustments", stateManager, cancellationToken);
            // Stock aging on the same toggle.
            RunSync(new StockAgingSync(context, stateManager), "Stock Aging (gammelt lager)", stateManager, cancellationToken);
            // After StockAgingSync.
            RunSync(new StockFifoDiffSync(context, stateManager), "Stock FIFO vs Value (afstemning)", stateManager, cancellationToken);
        }

        if (step.GetBooleanParameterValue("SyncNonStockMovements"))
            RunSync(new NonStockEntriesSync(context, stateManager), "Non-Stock Entries", stateManager, cancellationToken);

        // Seven syncs share SyncSalesOrders: sales orders, till-line links, tasks, worklogs, hour
        // products, norm time and the subscription forecast.
        if (step.GetBooleanParameterValue("SyncSalesOrders"))
        {
            RunSync(new SalesOrderSync(context, stateManager), "Sales Orders", stateManager, cancellationToken);
            // Till line ↔ sales-order line links. Rides SyncSalesOrders.
            RunSync(new PosSalesOrderLinksSync(context, stateManager), "Till lines from sales orders", stateManager, cancellationToken);
            RunSync(new TaskSync(context, stateManager), "Tasks", stateManager, cancellationToken);
            RunSync(new TaskWorklogsSync(context, stateManager), "Task Worklogs (hours)", stateManager, cancellationToken);
            RunSync(new AssigneeHourProductsSync(context, stateManager), "Assignee Hour Products", stateManager, cancellationToken);
            RunSync(new EmployeeNormSync(context, stateManager), "Employee Norm Time", stateManager, cancellationToken);
            // Subscriptions ride the sales-order toggle and sync before InvoiceSync / PosSaleSync.
            RunSync(new SubscriptionForecastSync(context, stateManager), "Subscription Income Forecast", stateManager, cancellationToken);
        }

        // Each remaining document type has its own toggle and runs one sync.
        if (step.GetBooleanParameterValue("SyncInvoices"))
            RunSync(new InvoiceSync(context, stateManager), "Invoices", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncPurchaseOrders"))
            RunSync(new PurchaseOrderSync(context, stateManager), "Purchase Orders", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncPurchaseDeliveries"))
            RunSync(new PurchaseDeliverySync(context, stateManager), "Purchase Deliveries", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncPurchaseInvoices"))
            RunSync(new PurchaseInvoiceSync(context, stateManager), "Purchase Invoices", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncPosSales"))
            RunSync(new PosSaleSync(context, stateManager), "POS Sales", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncPosSettlements"))
            RunSync(new PosSettlementSync(context, stateManager), "POS Settlements", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncBudgets"))
            RunSync(new BudgetEntriesSync(context, stateManager), "Budget Entries", stateManager, cancellationToken);

        if (step.GetBooleanParameterValue("SyncQuotes"))
            RunSync(new QuoteSync(context, stateManager), "Quotes", stateManager, cancellationToken);

        // Four syncs share SyncPrices: price types first, then prices, preferences and sales price
        // values.
        if (step.GetBooleanParameterValue("SyncPrices"))
        {
            RunSync(new SalesPriceTypesSync(context, stateManager), "Sales Price Types", stateManager, cancellationToken);
            RunSync(new ProductPricesSync(context, stateManager), "Product Prices", stateManager, cancellationToken);
            RunSync(new ProductPricePreferencesSync(context, stateManager), "Product Price Preferences", stateManager, cancellationToken);
            RunSync(new ProductSalesPriceValuesSync(context, stateManager), "Product Sales Price Values", stateManager, cancellationToken);
        }

        if (step.GetBooleanParameterValue("SyncPurchaseSettings"))
            RunSync(new PurchaseQuantitySettingsSync(context, stateManager), "Purchase Quantity Settings", stateManager, cancellationToken);

        // Appendix Links — runs after the other syncs: link rows first, then the groups.
        if (step.GetBooleanParameterValue("SyncAppendixLinks"))
        {
            // Link rows are written before the groups.
            RunSync(new AppendixLinkSync(context, stateManager), "Appendix Links", stateManager, cancellationToken);
            RunSync(new AppendixGroupSync(context, stateManager), "Appendix Groups", stateManager, cancellationToken);
        }

        // Health checks — runs last so it can validate data the other syncs produced.
        if (step.GetBooleanParameterValue("SyncHealthChecks"))
            RunSync(new HealthCheckSync(context, stateManager), "Health Checks", stateManager, cancellationToken);

        // Cross-cutting derived data, computed after all syncs.
        AddToJobResult("Computing dim_dw_meta (regnskabsniveau)...");
        // The derived steps run whether or not individual entity syncs failed, because those
        // failures are caught per entity. These steps are not wrapped in a try. An exception from
        // any of them skips the later steps and the completion message, while ProcessInternal's
        // finally still releases the guard.
        new AzureSqlInitializer(context).PopulateDwMeta();

        AddToJobResult("Flagging hour products...");
        new AzureSqlInitializer(context).MarkHourProducts();

        AddToJobResult("Recomputing period-selector bridge...");
        new AzureSqlInitializer(context).RecomputeBroPeriodeDato();

        AddToJobResult("Recomputing per-worklog invoiced hours...");
        new AzureSqlInitializer(context).RecomputeTaskWorklogInvoicedAmounts();

        AddToJobResult("Recomputing product ABC classification...");
        new AzureSqlInitializer(context).RecomputeProductAbc();

        AddToJobResult("Recomputing customer ABC classification...");
        new AzureSqlInitializer(context).RecomputeCustomerAbc();

        AddToJobResult("Recomputing supplier product facts...");
        new AzureSqlInitializer(context).RecomputeSupplierProducts();
        AddToJobResult("Recomputing supplier scorecard...");
        new AzureSqlInitializer(context).RecomputeSupplierScorecard();

        // Runs last.
        AddToJobResult("Recomputing insights (Action Center)...");
        // Unlike ParsePositive, these accept zero and negative values as parsed. Only a missing or
        // non-numeric value falls back to 24, 90 or 20.
        var insightStockAgeMonths = int.TryParse(step.GetParameterValue("InsightStockAgeMonths"), out var iSa) ? iSa : 24;
        var insightDebtorOverdueDays = int.TryParse(step.GetParameterValue("InsightDebtorOverdueDays"), out var iDo) ? iDo : 90;
        var insightMissingSellerPct = int.TryParse(step.GetParameterValue("InsightMissingSellerPct"), out var iMs) ? iMs : 20;
        new AzureSqlInitializer(context).RecomputeInsights(insightStockAgeMonths, insightDebtorOverdueDays, insightMissingSellerPct);

        // This is written only when every derived step returned. Failures from individual entity
        // syncs are in Model.Errors, not in this message.
        AddToJobResult("PowerBI sync complete.");
    }

    /// <summary>
    /// Per-entity wrapper. It checks cancellation and cleans up after a previous failed run. It
    /// then marks the entity in progress with a start time, runs Sync and records done or failed.
    /// Finally it advances progress by one.
    /// </summary>
    private void RunSync(BasePowerBiSync sync, string name, SyncStateManager stateManager,
        CancellationToken cancellationToken)
    {
        // Throws before any state change, so a cancelled run leaves this entity's record as the
        // previous run left it. This exception is outside the try below and leaves the whole
        // action.
        cancellationToken.ThrowIfCancellationRequested();

        // Look up previous state BEFORE we mark this run in-progress, so failed history
        // (_Sync_started_at left behind by a crashed prior run) is still visible for the
        // partial-run cleanup below.
        var prevRecord = stateManager.GetSyncRecord(sync.EntityName);

        // Cleanup runs only when the status is "failed" and a start time is present. A failed
        // record without a start time goes straight to a normal re-sync.
        if (prevRecord.SyncStatus == "failed" && prevRecord.SyncStartedAt.HasValue)
        {
            AddToJobResult($"{name}: previous sync failed at {prevRecord.SyncStartedAt.Value:yyyy-MM-dd HH:mm:ss} — cleaning up and re-syncing from {prevRecord.LastSyncAt:yyyy-MM-dd HH:mm:ss}...");
            try
            {
                // Receives the failed run's start time. A cleanup error is only reported, so the
                // re-sync below still runs.
                sync.CleanupPartialSync(prevRecord.SyncStartedAt.Value);
            }
            catch (Exception ex)
            {
                AddToJobResult($"{name}: cleanup failed ({ex.Message}) — proceeding with re-sync.");
            }
        }

        // The same startedAt is passed to both MarkInProgress and MarkDone, which ties the done
        // record to this run's start.
        var startedAt = DateTimeOffset.UtcNow;
        stateManager.MarkInProgress(sync.EntityName, startedAt);
        try
        {
            // Sync returns the row count shown in the success message.
            var count = sync.Sync();
            // The rows are already written; a failure to record DONE only means the entity
            // re-syncs on the next run.
            try
            {
                stateManager.MarkDone(sync.EntityName, startedAt);
            }
            catch (Exception markFailure)
            {
                AddToJobResult($"{name}: WARNING — sync data written but failed to update sync state: {markFailure.Message}. Will re-sync on next run.");
            }
            AddToJobResult($"{name}: {count} rows synced.");
        }
        catch (Exception ex)
        {
            // Any exception from Sync lands here, including an OperationCanceledException raised
            // inside it. In that case the entity is marked failed, and the next call's
            // cancellation check stops the run. The short message goes to Model.Errors and the
            // full exception text to the info log.
            stateManager.MarkFailed(sync.EntityName);
            var errorMessage = $"{name} sync failed: {ex.Message}";
            Model.Errors.Add(errorMessage);
            LogInfo($"{errorMessage}{Environment.NewLine}{ex}");
            // Clear the connection pool after a failure so pooled connections from the
            // failed sync can't carry dangling locks into subsequent syncs.
            SqlConnection.ClearAllPools();
        }

        // Reached after both success and a caught failure, so each entity that gets this far
        // advances progress by exactly one.
        ReportPhaseDone();
    }

    /// <summary>Registers the number of progress units up front so the progress bars know
    /// the denominator.</summary>
    private static int CountSyncUnits(StepSettings step)
    {
        // Reads the same toggles that RunSync checks.
        bool On(string name) => step.GetBooleanParameterValue(name);

        // Starts at 7 before any toggle, and each enabled toggle adds its fixed weight. With every
        // toggle on the sum is 35; with all toggles off it stays at 7.
        var n = 7;
        if (On("SyncOrgUnits")) n++;
        if (On("SyncAccounts")) n += 2;
        if (On("SyncActors")) n++;
        if (On("SyncProducts")) n += 4; // Products, ProductSuppliers, ProductCategories, SearchTags
        if (On("SyncFinancialEntries")) n++;
        if (On("SyncStockMovements")) n++;
        if (On("SyncNonStockMovements")) n++;
        if (On("SyncSalesOrders")) n++;
        if (On("SyncInvoices")) n++;
        if (On("SyncPurchaseOrders")) n++;
        if (On("SyncPurchaseDeliveries")) n++;
        if (On("SyncPurchaseInvoices")) n++;
        if (On("SyncPosSales")) n++;
        if (On("SyncPosSettlements")) n++;
        if (On("SyncBudgets")) n++;
        if (On("SyncQuotes")) n++;
        if (On("SyncPrices")) n += 4;
        if (On("SyncPurchaseSettings")) n++;
        if (On("SyncAppendixLinks")) n += 2;
        if (On("SyncHealthChecks")) n++;

        return n;
    }

    /// <summary>Azure + target database are tenant-scoped: two domains must never
    /// rebuild one tenant database at the same time.</summary>
    private static string TargetKey(string connectionString)
    {
        // The key is server plus database, so "Server=host;Database=db" gives "host|db". Two
        // different connection strings that name the same server and database share one key. A
        // malformed string throws from the builder before the guard is taken.
        var b = new SqlConnectionStringBuilder(connectionString);
        return $"{b.DataSource}|{b.InitialCatalog}";
    }

    /// <summary>
    /// Resolves the domain to its Tenants DB id via the tenant row whose DomainName matches.
    /// Returns empty string when no row matches.
    /// </summary>
    private static string ResolveTenantId(string saperaConnStr, string platform, string branch, string domain)
    {
        // Platform and branch form a bracketed database identifier, which cannot be passed as a
        // query parameter. Doubling "]" keeps either value from closing the bracket early. The
        // domain is passed separately as @domain.
        var appBuilderDb = $"Qualara#{platform}#{branch}#ApplicationBuilder".Replace("]", "]]");

        // Deleted_At IS NULL limits the match to rows not marked as deleted.
        var sql = $"SELECT Id FROM [{appBuilderDb}].dbo.Tenants " +
                  $"WHERE DomainName = @domain AND Deleted_At IS NULL";

        // Opens its own connection for this one query; the connection and the command are both
        // disposed when the method returns.
        using var conn = new SqlConnection(saperaConnStr);
        conn.Open();
        using var cmd = new SqlCommand(sql, conn) { CommandTimeout = 60 };
        cmd.Parameters.AddWithValue("@domain", domain);

        // ExecuteScalar reads the first column of the first row. No row gives null, and a NULL Id
        // gives DBNull.Value; both map to "", which the caller treats as "not found". When several
        // rows match, the first one returned is used.
        var result = cmd.ExecuteScalar();
        return result is not null && result != DBNull.Value ? result.ToString() ?? "" : "";
    }

    /// <summary>
    /// Example: "20" gives 20, while "0", "-3", "" or null give the fallback.
    /// </summary>
    private static int ParsePositive(string? value, int fallback)
        => int.TryParse(value, out var parsed) && parsed > 0 ? parsed : fallback;

    /// <summary>Month-of-year the current financial period starts in, taken from Sapera's
    /// period service on the given OU. Falls back to January when no period covers today on
    /// that OU.</summary>
    private int ResolveFiscalYearStartMonth(int ouId)
    {
        // Looks up the period that contains the current local time on the given OU. Any exception
        // is logged and falls through to the January default, so a failing period service does not
        // stop the sync.
        try
        {
            var period = AppContainer.Resolve<IFinancialPeriodApiServiceClient>()
                .GetFinancialPeriodByDate(new GetFinancialPeriodByDateRequest
                {
                    Date = DateTimeOffset.Now,
                    OrganizationalUnitId = ouId
                })
                .UnwrapGetResultValue();

            if (period is not null)
            {
                AddToJobResult($"Financial year starts in month {period.StartDate.Month} (from the period {period.StartDate:yyyy-MM-dd} - {period.EndDate:yyyy-MM-dd} on OU {ouId}).");
                // Example: a period starting on the first of July returns 7.
                return period.StartDate.Month;
            }
        }
        catch (Exception ex)
        {
            Model.Logger.Error($"Could not read the current financial period from Sapera: {ex.Message}");
        }

        AddToJobResult($"No current financial period found on OU {ouId} — the financial year is assumed to start in January.");
        // Reached both when no period was returned and after a caught exception, so the job result
        // shows the same message in either case.
        return 1;
    }

    /// <summary>
    /// Shared by every instance in the process. Keys are TargetKey values compared
    /// case-insensitively, and an entry exists only between TryAdd and TryRemove in
    /// ProcessInternal.
    /// </summary>
    private static readonly ConcurrentDictionary<string, byte> _runningTargets = new(StringComparer.OrdinalIgnoreCase);
}
