/*
 * ProcessInternal reads the folder and grant token from the active step, builds one
 * EconomicHttpClient through the factory, and walks the Exports table. It writes each list whose
 * boolean parameter is set. Each list is read whole through Read into memory and handed to a
 * single CsvExporter. Entries are handled apart: the accounting years are read first, then one
 * file is written per year. GetParameters advertises the same table, so the list parameters and
 * the files written stay in step.
 */
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient.Http;
using Qualara.EconomicClient.Models;
using Qualara.EconomicClient.Http;
using Qualara.EconomicClient.Settings;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.EconomicExportAction;

/// <summary>
/// Exports an e-conomic agreement to CSV files in LocalPath for a migration: each list whose Export… parameter is
/// true becomes one file, the entries one file per accounting year. Every e-conomic call is retried with back-off.
/// </summary>
public class EconomicExportAction : BaseExecuteAction
{
    public override string ActionName { get; } = "Export e-conomic";

    public EconomicExportAction(ModelController modelController) : base(modelController)
    {
    }

    public override string GetLocalizedActionName() => Properties.Resource.ActionExportEConomic;

    public override List<ParameterInfo> GetParameters()
    {
        // One parameter is added per Exports key, each preset to "true", so a new step writes
        // every table list unless one is switched off.
        var parameters = base.GetParameters();
        parameters.Add(new ParameterInfo { ParameterName = EconomicExportSettingNames.LocalPath });
        parameters.Add(new ParameterInfo { ParameterName = EconomicExportSettingNames.EConomicSecret });
        foreach (var name in Exports.Keys)
        {
            parameters.Add(new ParameterInfo { ParameterName = name, ParameterValue = "true" });
        }
        return parameters;
    }

    /// <summary>Runs <paramref name="call"/> until it succeeds, at most <paramref name="maxRetries"/> more times, doubling the wait.</summary>
    public static T RunSyncWithRetry<T>(Func<Task<T>> call, int maxRetries, int initialDelayMs)
    {
        // attempt counts the failures so far. With maxRetries 6 the call runs at most seven times.
        for (var attempt = 0; ; attempt++)
        {
            try
            {
                // GetAwaiter().GetResult() rethrows the task's own exception rather than an
                // AggregateException, so the filter sees the real type.
                return call().GetAwaiter().GetResult();
            }
            catch (Exception ex) when (attempt < maxRetries && ex is EconomicHttpClientException or HttpRequestException or TaskCanceledException)
            {
                // Only e-conomic client errors, HttpRequestException and cancelled tasks are
                // retried, and only while attempt < maxRetries. Any other error, or the last
                // failure, propagates. With 500 ms the waits are 500, 1000, 2000, 4000, 8000 and
                // 16000 ms, 31.5 s in all.
                Thread.Sleep(initialDelayMs << attempt);
            }
        }
    }

    /// <summary>The lists the export writes: parameter name → file name and how it is read and written.</summary>
    private static readonly Dictionary<string, (string File, Action<EconomicReads, CsvExporter, string> Export)> Exports = new()
    {
        [EconomicExportSettingNames.ExportChartOfAccounts] = ("accounts.csv", (api, csv, file) => csv.ExportToCsv(Read(api.GetAccountsAsync), file)),
        [EconomicExportSettingNames.ExportVatTypes] = ("vat-types.csv", (api, csv, file) => csv.ExportToCsv(Read(api.GetVatTypesAsync), file)),
        [EconomicExportSettingNames.ExportVatAccounts] = ("vat-accounts.csv", (api, csv, file) => csv.ExportToCsv(Read(api.GetVatAccountsAsync), file)),
        [EconomicExportSettingNames.ExportCustomers] = ("customers.csv", (api, csv, file) => csv.ExportToCsv(Read(api.GetCustomersAsync), file)),
        [EconomicExportSettingNames.ExportCustomerGroups] = ("customer-groups.csv", (api, csv, file) => csv.ExportToCsv(Read(api.GetCustomerGroupsAsync), file)),
        [EconomicExportSettingNames.ExportSuppliers] = ("suppliers.csv", (api, csv, file) => csv.ExportToCsv(Read(api.GetSuppliersAsync), file)),
        [EconomicExportSettingNames.ExportSupplierGroups] = ("supplier-groups.csv", (api, csv, file) => csv.ExportToCsv(Read(api.GetSupplierGroupsAsync), file)),
        [EconomicExportSettingNames.ExportProducts] = ("products.csv", (api, csv, file) => csv.ExportToCsv(Read(api.GetProductsAsync), file)),
        [EconomicExportSettingNames.ExportPaymentTerms] = ("payment-terms.csv", (api, csv, file) => csv.ExportToCsv(Read(api.GetPaymentTermsAsync), file)),
    };

    /// <summary>
    /// The lists the export reads, each whole (page by page) from its e-conomic REST collection.
    /// </summary>
    internal sealed class EconomicReads(EconomicHttpClient http)
    {
        public Task<IList<EconomicAccount>> GetAccountsAsync() => http.GetByPagesAsync<EconomicAccount>("accounts");
        public Task<IList<EconomicVatType>> GetVatTypesAsync() => http.GetByPagesAsync<EconomicVatType>("vat-types");
        public Task<IList<EconomicVatAccount>> GetVatAccountsAsync() => http.GetByPagesAsync<EconomicVatAccount>("vat-accounts");
        public Task<IList<EconomicCustomer>> GetCustomersAsync() => http.GetByPagesAsync<EconomicCustomer>("customers");
        public Task<IList<EconomicCustomerGroupReference>> GetCustomerGroupsAsync() => http.GetByPagesAsync<EconomicCustomerGroupReference>("customer-groups");
        public Task<IList<EconomicSupplier>> GetSuppliersAsync() => http.GetByPagesAsync<EconomicSupplier>("suppliers");
        public Task<IList<EconomicSupplierGroupReference>> GetSupplierGroupsAsync() => http.GetByPagesAsync<EconomicSupplierGroupReference>("supplier-groups");
        public Task<IList<EconomicProduct>> GetProductsAsync() => http.GetByPagesAsync<EconomicProduct>("products");
        public Task<IList<EconomicPaymentTermsReference>> GetPaymentTermsAsync() => http.GetByPagesAsync<EconomicPaymentTermsReference>("payment-terms");
        /// <summary>
        /// The years come first because each year's entries live under their own collection,
        /// addressed by the Year value.
        /// </summary>
        public Task<IList<EconomicAccountingYear>> GetAccountingYearsAsync() => http.GetByPagesAsync<EconomicAccountingYear>("accounting-years");
        public Task<IList<EconomicEntry>> GetEntriesAsync(string accountingYear) => http.GetByPagesAsync<EconomicEntry>($"accounting-years/{accountingYear}/entries");
    }

    /// <summary>
    /// call is invoked anew on each attempt, so a retry starts the read again from the start. The
    /// IList is then copied into a List.
    /// </summary>
    private static List<T> Read<T>(Func<Task<IList<T>>> call) => RunSyncWithRetry(call, maxRetries: 6, initialDelayMs: 500).ToList();

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        var step = Model.Settings.ActiveStepSettings;
        // The raw value goes through the model controller's SetParameters. A null result throws
        // before any folder or connection is touched.
        var localPath = _modelController.SetParameters(step.GetParameterValue(EconomicExportSettingNames.LocalPath))
                        ?? throw new Exception($"'{EconomicExportSettingNames.LocalPath}' must name the folder the files are written to.");
        // Only a missing token throws here; an empty one passes this check.
        var grantToken = step.GetParameterValue(EconomicExportSettingNames.EConomicSecret)
                         ?? throw new Exception($"'{EconomicExportSettingNames.EConomicSecret}' must hold the agreement grant token.");
        // CreateDirectory also creates missing parents and does nothing if the folder exists.
        Directory.CreateDirectory(localPath);

        // The settings, HTTP facade and log come from AppContainer, so those registrations must
        // exist before the action runs.
        var factory = new EconomicHttpClientFactory(new EconomicHttpClientSettings(AppContainer.Resolve<IKeyValueConfiguration>()),
            AppContainer.Resolve<IHttpClientFacade>(), AppContainer.Resolve<ILog<EconomicHttpClient>>());
        var api = new EconomicReads(factory.Create(grantToken));
        // One exporter serves every file, formatting with the current thread culture's name.
        var csv = new CsvExporter(Thread.CurrentThread.CurrentCulture.Name);

        foreach (var (name, (file, export)) in Exports)
        {
            // Cancellation is checked between files, not during a read or write, so a list already
            // started finishes first.
            cancellationToken.ThrowIfCancellationRequested();
            // A list whose flag is false costs no call to e-conomic.
            if (!step.GetBooleanParameterValue(name))
            {
                continue;
            }
            export(api, csv, Path.Combine(localPath, file));
            // Each written file adds one line to the job result.
            AddToJobResult($"{file} written.");
        }

        // Entries are not in Exports because they need the year list first and give one file per
        // year, named entries-{Year}.csv.
        if (step.GetBooleanParameterValue(EconomicExportSettingNames.ExportEntries))
        {
            // The year list gets the same retry as the other lists.
            foreach (var year in Read(api.GetAccountingYearsAsync))
            {
                cancellationToken.ThrowIfCancellationRequested();
                var file = Path.Combine(localPath, $"entries-{year.Year}.csv");
                // The exporter appends, so a file of an earlier run is replaced first.
                File.Delete(file);
                // The lambda captures year, so each retry requests that same year's entries again.
                csv.ExportToCsv(Read(() => api.GetEntriesAsync(year.Year)), file);
                AddToJobResult($"{Path.GetFileName(file)} written.");
            }
        }
    }
}
