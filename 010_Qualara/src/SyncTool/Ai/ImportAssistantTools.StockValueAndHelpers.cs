using System.Diagnostics;
using System.Globalization;
using System.Text.Json;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.ApiFacades;
using Qualara.SyncTool.Ai.DemoData;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// The assistant's tool seam: one C# method per UI function and per AI action, so a future chat
/// assistant can call the same operations the SyncTool UI uses.
/// </summary>
public sealed partial class ImportAssistantTools : IImportAssistantTools
{
    private static readonly HashSet<string> WritableExtensions = new(StringComparer.OrdinalIgnoreCase)
        { ".csv", ".txt", ".xml" };

    private static readonly JsonSerializerOptions SurveyPackageJsonOptions = new(JsonSerializerDefaults.Web) { WriteIndented = true };

    /// <summary>Setup-check areas mapped to their code reference.</summary>
    private static readonly Dictionary<string, string> SetupCheckAreas = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Product categories"] = "product_categories",
        ["Debtor Categories"] = "customer_categories",
        ["Creditor Categories"] = "supplier_categories"
    };

    /// <summary>Interval between progress rate notes.</summary>
    private static readonly TimeSpan RateNoteAfter = TimeSpan.FromMinutes(5);

    /// <summary>Export diagnosis threshold: a single repeated scan this long likely hides a prompt or a freeze.</summary>
    private static readonly TimeSpan LongRun = TimeSpan.FromHours(4);

    /// <summary>Decimal tolerance for measure comparisons — accounts frequently hold minor, non-integer amounts.</summary>
    private const decimal VerifyTolerance = 0.005m;

    /// <summary>
    /// Tolerance when comparing a figure against a <i>rounded</i> source value — the released
    /// annual report in knr, the source ledger in whole kr. DW stores 2-decimal amounts, so a few
    /// hundred summed rounding errors stay well inside this.
    /// </summary>
    private const decimal RoundedMeasureTolerance = 1m;

    /// <summary>
    /// Balance rows that carry no real account — assignment lines of another currency and
    /// aggregates without an account. Excluded as "unattributed" explicitly rather than silently.
    /// </summary>
    private static readonly HashSet<string> NotAccountRoles = new(StringComparer.Ordinal)
    {
        "FinancialSetupId", "MetadataRecordId", "FinancialPeriodId"
    };

    /// <summary>Error-account roles on the currency assignment — the traps that decide currency setup validity.</summary>
    private static readonly HashSet<string> ErrorAccountRoles = new(StringComparer.OrdinalIgnoreCase)
    {
        "ErrorBalanceAccount", "ErrorProfitAndLossAccount"
    };

    /// <summary>
    /// How recent the last health check must be for the export to count as refreshed with the
    /// current accounting model.
    /// </summary>
    private static readonly TimeSpan HealthCheckMaxAge = TimeSpan.FromHours(4);

    /// <summary>
    /// Target-platform markers that count a tenant as a test/demo environment for the non-shadow guard.
    /// Every other marker is a live tenant.
    /// </summary>
    private static readonly string[] TestPlatformMarkers = ["shadow", "stg", "staging", "demo"];

    /// <summary>
    /// Construct consistent demo data into the SyncTool session's current tenant (must run with
    /// administrator rights): the demo category/supplier/customer master data and product catalogue,
    /// then enough correlated purchase/sales draft invoices — orders, variants, product instances,
    /// open invoices and payments — for meaningful demo reports.
    ///
    /// A non-shadow/demo tenant is a destructive write target ("construct demo data" would recreate
    /// master data and write data in its database), so the first run asks the user for an explicit
    /// yes/no confirmation before proceeding. Tenant identification uses the target platform value and
    /// test markers for shadow, STG, staging and demo tenants. A declined request is refused without
    /// putting the tenant's servers to work.
    /// </summary>
    public ConstructDemoDataResult ConstructDemoData(string? fromDate = null)
    {
        // The rights check runs before the tenant check, so a non-administrator is never shown the
        // confirmation prompt.
        if (!Model.IsAdministrator)
            return new ConstructDemoDataResult(false, "", 0, 0, 0, 0, Array.Empty<ConstructDemoDataStep>(), Array.Empty<string>(), null,
                "Demo data construction requires administrator rights — it is only available when logged in as an administrator.");

        // The confirmation is remembered per instance, so the user is asked at most once; a
        // test-marked tenant never prompts.
        if (!IsShadowEnvironment() && !_shadowConfirmed)
        {
            // No confirmation callback counts as a refusal, so a headless host can never write to
            // a live tenant. The blocking wait is acceptable because assistant calls run on a
            // worker thread.
            var confirmed = ConfirmNonShadowRun is not null && ConfirmNonShadowRun().GetAwaiter().GetResult();
            if (!confirmed)
                return new ConstructDemoDataResult(false, "", 0, 0, 0, 0, Array.Empty<ConstructDemoDataStep>(), Array.Empty<string>(), null,
                    "Demo data construction cancelled — this is not a shadow environment and the user did not confirm. It creates master data (suppliers, customers, categories, products) and correlated purchase/sales draft invoices in the CURRENT tenant, so only run it on a demo tenant.");
            // Set only after an explicit yes, so a declined or failed prompt is asked again on the
            // next call.
            _shadowConfirmed = true;
        }

        DateTimeOffset? from = null;
        if (!string.IsNullOrWhiteSpace(fromDate))
        {
            // AssumeLocal treats an offset-less date such as "2024-01-01" as local midnight; a bad
            // value is reported as an issue rather than thrown.
            if (!DateTimeOffset.TryParse(fromDate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var parsed))
                return new ConstructDemoDataResult(false, "", 0, 0, 0, 0, Array.Empty<ConstructDemoDataStep>(), new[] { "fromDate '" + fromDate + "' is not a valid ISO date (expected e.g. 2024-01-01)." }, null, null);
            from = parsed;
        }

        var result = new DemoDataConstructor(_modelController).Construct(from);
        // Step errors pass through CapIssues so a noisy step cannot flood the assistant's reply.
        var steps = result.Steps.Select(s => new ConstructDemoDataStep(s.ActionName, s.Ok, s.Summary, CapIssues(s.Errors.ToList()))).ToList();
        // Document statistics exist only when the constructor produced them; dates use invariant
        // yyyy-MM-dd so the assistant sees the same form it sends.
        var documents = result.Documents is { } d
            ? new ConstructDemoDataDocuments(d.WindowFrom.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), d.WindowTo.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), d.WindowSource.ToString(), d.PurchaseInvoiceCount, d.PurchaseLineCount, d.SalesInvoiceCount, d.SalesLineCount, d.CustomerPaymentCount, d.SupplierPaymentCount, d.OpenInvoiceCount, d.Notes)
            : null;
        return new ConstructDemoDataResult(result.Ok, result.WorkingDirectory, result.SupplierCount, result.CustomerCount, result.CategoryCount, result.ProductCount, steps, CapIssues(result.Errors.ToList()), documents, null);
    }

    public Qualara.SyncTool.Ai.StockValue.StockAdjustmentDiagnostics GetStockAdjustmentDiagnostics() =>
        new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController).GetAdjustmentDiagnostics();

    public Qualara.SyncTool.Ai.StockValue.BookedStockValueResult GetBookedStockValue(string asOfDate) =>
        new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController).GetBookedStockValue(asOfDate);

    public Qualara.SyncTool.Ai.StockValue.ReconciliationPreconditionsResult CheckReconciliationPreconditions() =>
        new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController).CheckReconciliationPreconditions();

    public Qualara.SyncTool.Ai.StockValue.BookedValueReconciliationResult AnalyzeBookedValueReconciliation(
        string filePath, string? identifierColumn, string? valueColumn, string? fifoColumn,
        string? locationColumn, string? ouColumn, string? antalColumn, string? variantColumn,
        string? serialColumn, string? characterSet, string? asOfDate, int? regulationAccountNumber) =>
        new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController).AnalyzeBookedValueReconciliation(
            filePath, identifierColumn, valueColumn, fifoColumn, locationColumn, ouColumn, antalColumn,
            variantColumn, serialColumn, characterSet, asOfDate, regulationAccountNumber);

    public Qualara.SyncTool.Ai.StockValue.DailyStockAccountingDiffResult AnalyzeDailyStockAccountingDiff(
        string filePath, string? dateColumn, string? changeColumn, string? notMatchFinansColumn,
        string? notMatchLagerColumn, int lookbackDays, int topN, decimal trivialityKr, string? characterSet) =>
        new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController).AnalyzeDailyStockAccountingDiff(
            filePath, dateColumn, changeColumn, notMatchFinansColumn, notMatchLagerColumn, lookbackDays,
            topN, trivialityKr, characterSet);

    public Qualara.SyncTool.Ai.StockValue.StockAppendixResult GetStockAppendix(int appendixNumber) =>
        new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController).GetStockAppendix(appendixNumber);

    public Qualara.SyncTool.Ai.StockValue.AccountingAppendixResult GetAccountingAppendix(int appendixNumber) =>
        new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController).GetAccountingAppendix(appendixNumber);

    /// <summary>
    /// Fetch the locations report and save it as CSV in the folder whose documents were just
    /// fetched (<see cref="WorkingDirectory" />), so the diagnosis subtasks reuse the same primary
    /// folder as the GUI and the later steps can read the export from one place.
    /// </summary>
    public Qualara.SyncTool.Ai.StockValue.StockValueReportResult FetchStockValueReport(
        int? organizationalUnitId, string? directory)
    {
        // A supplied folder replaces the remembered working directory only if it exists; otherwise
        // the previous one is kept and later steps keep reading from it.
        if (!string.IsNullOrWhiteSpace(directory) && Directory.Exists(directory))
            _workingDirectory = Path.GetFullPath(directory);
        return new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController)
            .FetchStockValueReport(organizationalUnitId, _workingDirectory);
    }

    public Qualara.SyncTool.Ai.StockValue.UnpostedStockEntriesResult GetUnpostedStockEntries() =>
        new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController).GetUnpostedStockEntries();

    /// <summary>
    /// Write a move/fill counter-entry file from an analyzed report file and strategy; only CSV/TXT/XML,
    /// always a new file. Locating rows is pure file analysis, so the counter-entry generation
    /// also works in the GUI-free console service.
    /// </summary>
    public Qualara.SyncTool.Ai.StockValue.LocationMoveFileResult BuildLocationMoveFile(
        string filePath, string? identifierColumn, string? locationColumn, string? antalColumn,
        string fromLocation, string toLocation, string targetStrategy, string? serialColumn,
        string? variantColumn, string? ouColumn, string? characterSet, string? outputFileName, string? costColumn) =>
        Qualara.SyncTool.Ai.StockValue.StockValueAnalysis.BuildLocationMoveFile(
            filePath, identifierColumn, locationColumn, antalColumn, fromLocation, toLocation,
            targetStrategy, serialColumn, variantColumn, ouColumn, characterSet, outputFileName, costColumn,
            new Qualara.SyncTool.Ai.StockValue.StockValueAnalysis(_modelController).LoadLocationPriorities);

    /// <summary>
    /// Render the stock value diagnosis as a small PDF document and open it in the computer's
    /// standard PDF reader so it is easy to pass on.
    /// </summary>
    public Qualara.SyncTool.Ai.StockValue.StockValueDiagnosisPdfResult CreateStockValueDiagnosisPdf(Qualara.SyncTool.Ai.StockValue.StockValueDiagnosisPdfInput input)
    {
        var result = Qualara.SyncTool.Ai.StockValue.StockValueDiagnosisPdf.Write(input);
        // The PDF is opened only when writing succeeded and produced a path; Opened otherwise
        // keeps whatever Write returned.
        return result.Error == null && result.PdfPath is { } path
            ? result with { Opened = TryOpenInDefaultApp(path) }
            : result;
    }

    /// <summary>Open a produced file in its registered default application (returns whether the shell took it).</summary>
    private bool TryOpenInDefaultApp(string path)
    {
        // A host-supplied opener takes precedence, letting the console service or tests avoid
        // launching a shell.
        if (OpenFile != null) return OpenFile(path);
        try
        {
            // UseShellExecute makes the OS pick the registered application for the extension; the
            // handle is disposed at once because the viewer is not awaited.
            using var process = Process.Start(new ProcessStartInfo { FileName = path, UseShellExecute = true });
            return true;
        }
        catch
        {
            // Any launch failure, such as no associated application, reports false instead of
            // failing the PDF result.
            return false;
        }
    }

    /// <summary>
    /// Whether the tenant behind the session is a shadow environment the assistant may modify —
    /// the target platform marker, checked case-insensitively. No session means there is nothing
    /// to run against, so it does not count as shadow.
    /// </summary>
    private bool IsShadowEnvironment()
    {
        var platform = Model.ActiveSessionInfo?.TargetPlatform ?? "";
        // Substring match, so any platform value containing a marker counts as test, e.g.
        // "eu-staging-2"; an empty platform matches none and is treated as live.
        return TestPlatformMarkers.Any(it => platform.IndexOf(it, StringComparison.OrdinalIgnoreCase) >= 0);
    }

    /// <summary>
    /// Absolute form for path comparisons (a saved 'last folder' string against one typed in chat);
    /// returns the input unchanged if it cannot be normalized.
    /// </summary>
    private static string NormalizePath(string path)
    {
        // GetFullPath throws on invalid characters or bad formats; falling back to the raw string
        // keeps comparison from throwing.
        try { return Path.GetFullPath(path); }
        catch (Exception) { return path; }
    }

    /// <summary>
    /// Localized display name for an import action; best-effort, falling back to the code name.
    /// </summary>
    private static string SafeDisplayName(BaseImportAction action)
    {
        // Localization may fail for an action; the code name keeps listings working.
        try { return action.GetLocalizedActionName(); }
        catch (Exception) { return action.ActionName; }
    }

    /// <summary>
    /// Assistant calls arrive on a worker thread with no token context; bind the session's
    /// token around the UI-thread call so API calls carry the session's authorization.
    /// </summary>
    private T OnUi<T>(Func<T> func) => UiBridge.OnUIAsync(() =>
    {
        // The token is fetched and scoped inside the UI-thread delegate so the scope is on the
        // same thread as the API calls it covers, and disposed when func returns or throws.
        using var tokenScope = TokenContext.BeginScope(SessionToken());
        return func();
    }).GetAwaiter().GetResult();

    private string SessionToken()
    {
        var authenticationFacade = _modelController.Resolve<AuthenticationFacade>();
        // Init runs on every call so the token always reflects the current Model's session.
        authenticationFacade.Init(Model);
        return authenticationFacade.GetToken();
    }

    private (int Committed, int Total) CommitCounts() => (Model.UnchangedAndCommittedCount, Model.TotalCount);

    /// <summary>
    /// Inclusive bound: a difference of exactly 0.005 still counts as equal.
    /// </summary>
    internal static bool WithinVerifyTolerance(decimal a, decimal b) => Math.Abs(a - b) <= VerifyTolerance;

    internal static string? FindDecisionNote(IEnumerable<string> searched) =>
        searched.SelectMany(it => Directory.GetFiles(it, "*.md"))
            .FirstOrDefault(it => Path.GetFileName(it).Contains("eslutning", StringComparison.OrdinalIgnoreCase));

    internal static bool MatchesCategoryName(string name, DebtorCategory category) =>
        string.Equals(name.Trim(), category.SystemName, StringComparison.OrdinalIgnoreCase)
        || string.Equals(name.Trim(), category.DisplayName, StringComparison.OrdinalIgnoreCase);

    internal static string DescribeSerialUniqueness(bool value) =>
        value ? "globally unique (across all products)" : "unique per product";

    internal static string DescribeUnitDefaultLocation(bool value) =>
        value
            ? "on: stock is booked on the unit's default location, the product's location is information only"
            : "off: stock is booked on the line's location (a new line takes the product's own location)";

    internal static string? FirstSerialNumber(StockDraftEntry entry) =>
        entry.ProductInstanceDrafts?.FirstOrDefault()?.SerialNumber;

    internal static decimal AmountIfNoContra(DraftEntry entry) =>
        entry.ContraAccount != null ? 0m : entry.Amount;

    internal static string DescribeDraftEntry(DraftEntry entry) =>
        $"{entry.Account?.Number} {entry.Account?.DisplayName} {entry.Amount:N2}";

    internal static decimal UnbalancedAmount(DraftEntry entry) =>
        entry.ContraAccount != null ? 0m : entry.Amount;

    /// <summary>A statutory VAT period: its label, year, settlement kind and last day.</summary>
    private sealed record VatPeriod(string Label, int Year, SettleVatPeriodKind Kind, DateTimeOffset End)
    {
        /// <summary>
        /// Parses a statutory VAT period: a calendar year, "2025-Q1"…"2025-Q4", "2025-H1"/"2025-H2",
        /// or "2025-01"…"2025-12" — case-insensitive.
        /// Throws <see cref="ArgumentException" /> with the accepted forms.
        /// </summary>
        public static VatPeriod Parse(string text)
        {
            // Upper-casing makes "2025-q1" match the "Q1" arm; the normalized text also becomes
            // the stored label.
            var s = text.Trim().ToUpperInvariant();
            // Split with count 2 keeps anything after the first dash together, so "2025-Q1-X"
            // lands in the default arm and is rejected instead of being silently truncated.
            var dash = s.Split('-', 2);
            // NumberStyles.None rejects signs, spaces and thousands separators, so only plain
            // digits parse; the 1990–2100 range also keeps DaysInMonth and the DateTime
            // constructor from throwing on an absurd year.
            if (!int.TryParse(dash[0], NumberStyles.None, CultureInfo.InvariantCulture, out var year) || year is < 1990 or > 2100)
                throw new ArgumentException($"Period '{text}': expected 2024, 2025-Q1, 2026-H1 or 2026-08.");

            SettleVatPeriodKind kind;
            int end;
            if (dash.Length == 1)
            {
                kind = SettleVatPeriodKind.FullYear;
                end = 12;
            }
            else
            {
                (kind, end) = dash[1] switch
                {
                    "Q1" => (SettleVatPeriodKind.FistQuarter, 3),
                    "Q2" => (SettleVatPeriodKind.SecondQuarter, 6),
                    "Q3" => (SettleVatPeriodKind.ThirdQuarter, 9),
                    "Q4" => (SettleVatPeriodKind.FourthQuarter, 12),
                    "H1" => (SettleVatPeriodKind.FirstHalfOfYear, 6),
                    "H2" => (SettleVatPeriodKind.SecondHalfOfYear, 12),
                    var mm when int.TryParse(mm, NumberStyles.None, CultureInfo.InvariantCulture, out var month) && month is >= 1 and <= 12
                        => ((SettleVatPeriodKind)month, month),
                    _ => throw new ArgumentException($"Period '{text}': expected 2024, 2025-Q1, 2026-H1 or 2026-08.")
                };
            }

            // Noon UTC on the last day of the end month keeps the date on that day in any nearby
            // time zone; DaysInMonth handles leap years, e.g. "2024-02" ends 29 Feb 2024 and
            // "2025-H1" ends 30 Jun 2025.
            var last = new DateTime(year, end, DateTime.DaysInMonth(year, end), 12, 0, 0);
            return new VatPeriod(s, year, kind, new DateTimeOffset(last, TimeSpan.Zero));
        }
    }
}
