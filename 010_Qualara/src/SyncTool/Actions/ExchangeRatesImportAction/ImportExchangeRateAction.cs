/*
 * Declares the exchange-rate import action: its column names, its identifier and updatable columns
 * and two boolean parameters. On processing it builds ExchangeRateImportOptions from the active
 * step settings and runs ExchangeRatesImport with them.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ExchangeRatesImportAction;

public class ExchangeRateImportOptions : BaseOleDbImportOptions {
    public bool CreateMissingCurrencies { get; set; }
    public bool EndOverlappingRates { get; set; }
}

public class ImportExchangeRateAction : BaseImportAction {
    public const string CreateMissingCurrencies = "CreateMissingCurrencies";
    public const string EndOverlappingRates = "EndOverlappingRates";

    /// <summary>
    /// Column names read from the query result and also used as field keys in the modification
    /// info.
    /// </summary>
    public static string CurrencyCode = "CurrencyCode";
    public static string FromDate = "FromDate";
    public static string ToDate = "ToDate";
    public static string Rate = "Rate";
    public static string CurrencyName = "CurrencyName";

    public override string ActionName => "Exchange Rates";

    public ImportExchangeRateAction(ModelController modelController) : base(CurrencyCode, modelController) { }

    public override string GetLocalizedActionName() => Properties.Resource.ActionExchangeRates;

    protected override bool SupportsDelete => false;

    /// <summary>
    /// CurrencyCode and FromDate form the identity, matching the key that ExchangeRatesImport
    /// builds from code and start day.
    /// </summary>
    protected override List<string> GetIdentifierColumns() => [CurrencyCode, FromDate];

    protected override List<string> GetNonIdentifierColumns() => [ToDate, Rate, CurrencyName];

    /// <summary>
    /// Only these two columns may be updated, the same two that PersistUpdated writes.
    /// </summary>
    public override List<string> GetColumnsThatSupportAllowUpdate() => [ToDate, Rate];

    public override List<ParameterInfo> GetParameters() {
        var parameters = base.GetParameters();
        // Both options are offered with the value "false".
        parameters.Add(new ParameterInfo { ParameterName = CreateMissingCurrencies, ParameterValue = "false", ParameterType = ParameterType.Boolean });
        parameters.Add(new ParameterInfo { ParameterName = EndOverlappingRates, ParameterValue = "false", ParameterType = ParameterType.Boolean });
        return parameters;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken) {
        base.ProcessInternal(cancellationToken);

        var stepSettings = Model.Settings.ActiveStepSettings;
        var options = new ExchangeRateImportOptions { Query = stepSettings.Query };
        UpdateOptionsFromParameters(stepSettings, options);
        // A parameter missing from the step settings leaves its option false.
        var createMissingCurrenciesParam = stepSettings.Parameters.FirstOrDefault(it => it.ParameterName == CreateMissingCurrencies);
        options.CreateMissingCurrencies = createMissingCurrenciesParam != null && GetBooleanParameterValue(createMissingCurrenciesParam);
        var endOverlappingRatesParam = stepSettings.Parameters.FirstOrDefault(it => it.ParameterName == EndOverlappingRates);
        options.EndOverlappingRates = endOverlappingRatesParam != null && GetBooleanParameterValue(endOverlappingRatesParam);

        var exchangeRatesImport = new ExchangeRatesImport(_modelController, options);
        exchangeRatesImport.Process();
    }
}
