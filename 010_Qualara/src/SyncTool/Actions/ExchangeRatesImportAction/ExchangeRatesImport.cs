/*
 * Imports exchange rates from an OLE DB query into the accounting service and matches each source
 * row to a stored rate by currency code plus start day. Init caches every currency and every
 * stored rate, and the identifier methods, GetDestinationList and the overlap check read only
 * these caches, so Init must run first. Before a new row is written, a missing currency may be
 * created and an open rate covering the new start day may be ended, each only when its option is
 * set. After each successful write the affected cache is reloaded, so later rows see the change.
 * Changed rows update only Rate and ToDate, and deletion is refused.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Paging.Util;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.ExchangeRatesImportAction;

/// <summary>
/// One row read from the source query. CurrencyCode is trimmed and never null, and a null ToDate
/// marks an open-ended rate.
/// </summary>
public class ExternalExchangeRate {
    public string CurrencyCode = "";
    public DateTime FromDate;
    public DateTime? ToDate;
    public decimal Rate;
    public string? CurrencyName;
}

public class ExchangeRatesImport : BaseEntityImportV2<ExternalExchangeRate, ExchangeRate, BaseModificationInfo, ExchangeRateImportOptions> {
    private readonly IExchangeRateApiServiceClient _exchangeRateApiServiceClient;
    private readonly ICurrencyApiServiceClient _currencyApiServiceClient;
    private readonly ExchangeRateImportOptions _options;

    /// <summary>
    /// Caches filled in Init and replaced as whole lists after a currency is created, a rate is
    /// created or a period is shortened.
    /// </summary>
    private List<Currency> _currencies = [];
    private List<ExchangeRate> _exchangeRates = [];

    public ExchangeRatesImport(ModelController modelController, ExchangeRateImportOptions importOptions)
        : base(modelController, importOptions) {
        _options = importOptions;
        _exchangeRateApiServiceClient = AppContainer.Resolve<IExchangeRateApiServiceClient>();
        _currencyApiServiceClient = AppContainer.Resolve<ICurrencyApiServiceClient>();
    }

    /// <summary>
    /// Fills both caches before any matching; the rates come through EntityByPageRetriever, which
    /// supplies the Offset and Count for each page request.
    /// </summary>
    protected override void Init() {
        base.Init();
        _currencies = _currencyApiServiceClient.GetCurrencies(new GetCurrenciesRequest()).UnwrapValues().ToList();
        _exchangeRates = EntityByPageRetriever.GetByPages(page => new GetExchangeRatePageRequest {
                Offset = page.Offset,
                Count = page.Count
            },
            request => _exchangeRateApiServiceClient.GetExchangeRatePage(request).UnwrapValue()
        ).ToList();
    }

    protected override Dictionary<string, ExternalExchangeRate> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource) {
        var allSourceList = _oleDbDataRetriever.Process(
            (reader, rate) => {
                rate.CurrencyCode = reader.GetStringOrNull(ImportExchangeRateAction.CurrencyCode)?.Trim() ?? "";
                // A missing FromDate becomes DateTime.MinValue, a sentinel that the acceptance
                // check below rejects.
                rate.FromDate = reader.GetDateTimeOrNull(ImportExchangeRateAction.FromDate) ?? DateTime.MinValue;
                rate.ToDate = reader.GetDateTimeOrNull(ImportExchangeRateAction.ToDate);
                rate.Rate = (decimal)reader.GetDecimalOrDefault(ImportExchangeRateAction.Rate)!;
                rate.CurrencyName = reader.GetStringOrNull(ImportExchangeRateAction.CurrencyName)?.Trim();
                // The lambda's result marks whether the row is usable: it needs a non-empty code,
                // a real start date and a rate above zero.
                return rate.CurrencyCode.Length > 0
                       && rate.FromDate != DateTime.MinValue
                       && rate.Rate > 0m;
            },
            out moreRows
        );

        // Duplicates are dropped first, then the rows are keyed by source identifier for matching
        // against GetDestinationList.
        return RemoveDuplicates(allSourceList, allIdentifiersInSource)
            .ToDictionary(GetSourceIdentifier, it => it);
    }

    protected override IList<ExchangeRate> GetDestinationList(HashSet<string> identifiersToFetch) {
        // Filters the cached rates instead of querying, so it only sees rates loaded by Init or by
        // the last reload.
        return _exchangeRates.Where(it => identifiersToFetch.Contains(GetDestinationIdentifier(it))).ToList();
    }

    /// <summary>
    /// Uses the cached currency's IsoCode, then its SystemName, and falls back to the SystemName
    /// embedded in the rate, so stored keys are built the same way as source keys.
    /// </summary>
    protected override string GetDestinationIdentifier(ExchangeRate dest) {
        var currency = _currencies.FirstOrDefault(it => it.Id == dest.Currency?.Id);
        return Key(currency != null ? currency.IsoCode ?? currency.SystemName : dest.Currency?.SystemName ?? "", dest.FromDate.Date);
    }

    /// <summary>
    /// When ByCode finds a currency, its IsoCode (else its SystemName) is used, as in
    /// GetDestinationIdentifier; otherwise the raw trimmed code is used.
    /// </summary>
    protected override string GetSourceIdentifier(ExternalExchangeRate src) {
        var currency = _currencies.ByCode(src.CurrencyCode);
        return Key(currency != null ? currency.IsoCode ?? currency.SystemName : src.CurrencyCode, src.FromDate.Date);
    }

    /// <summary>
    /// Builds the match key: code "usd" at any time of a day becomes "USD|" followed by that day as
    /// yyyy-MM-dd in invariant culture, so neither letter case nor time of day splits one rate into
    /// two keys.
    /// </summary>
    private static string Key(string code, DateTime day) => $"{code.ToUpperInvariant()}|{day.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)}";

    protected override void GetModificationInfo(ExternalExchangeRate source, ExchangeRate destination, BaseModificationInfo modificationInfo) {
        // Only Rate and ToDate are compared, the same columns the action allows to update, and
        // ToDate is compared by date only.
        modificationInfo.AddModificationInfo(ImportExchangeRateAction.Rate, source.Rate, destination.Rate, 0.1m, true);
        modificationInfo.AddModificationInfo(ImportExchangeRateAction.ToDate, source.ToDate?.Date, destination.ToDate?.Date, true);
    }

    protected override void GetNewValues(ExternalExchangeRate source, BaseModificationInfo modificationInfo) {
        base.GetNewValues(source, modificationInfo);
        modificationInfo.AddNewInfo(ImportExchangeRateAction.CurrencyCode, source.CurrencyCode);
        modificationInfo.AddNewInfo(ImportExchangeRateAction.FromDate, source.FromDate);
        modificationInfo.AddNewInfo(ImportExchangeRateAction.ToDate, source.ToDate);
        modificationInfo.AddNewInfo(ImportExchangeRateAction.Rate, source.Rate);
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalExchangeRate> sources) {
        var results = new Dictionary<string, OperationResult>();
        // Each source gets its own result entry, added before any API call, so skipped and failed
        // rows are still reported under their key.
        foreach (var src in sources) {
            var operationResult = new OperationResult();
            results.Add(GetSourceIdentifier(src), operationResult);

            // A null currency means its error is already recorded, so the row is skipped.
            var currency = _currencies.ByCode(src.CurrencyCode) ?? CreateCurrencyIfAllowed(src, operationResult);
            if (currency == null) continue;

            // A stored rate that starts earlier and is still open on the new start day must be
            // ended first; if that is not allowed or fails, the new rate is not created.
            var covering = CoveringRate(currency, src.FromDate.Date);
            if (covering != null && !EndIfAllowed(covering, currency, src.FromDate.Date, operationResult)) continue;

            // Dates are cut to the day before conversion, and a missing ToDate is sent as null, so
            // the new rate is created without an end.
            var response = _exchangeRateApiServiceClient.CreateExchangeRate(new CreateExchangeRateCommand {
                CurrencyId = currency.Id,
                FromDate = new DateTimeOffset(src.FromDate.Date),
                ToDate = src.ToDate.HasValue ? Optional.New(new DateTimeOffset(src.ToDate.Value.Date)) : null,
                Rate = src.Rate
            });
            // On success the rate cache is reloaded, so a later row for the same currency can find
            // this rate in CoveringRate.
            if (response.IsFailed) operationResult.Add(response.ErrorOrValue.Error);
            else _exchangeRates = EntityByPageRetriever.GetByPages(page => new GetExchangeRatePageRequest {
                    Offset = page.Offset,
                    Count = page.Count
                },
                request => _exchangeRateApiServiceClient.GetExchangeRatePage(request).UnwrapValue()
            ).ToList();
        }

        return results;
    }

    /// <summary>
    /// Sends one update command that carries only the flagged fields; when neither Rate nor ToDate
    /// is flagged, no call is made and the empty result is returned.
    /// </summary>
    protected override OperationResult PersistUpdated(BaseModificationInfo modificationInfo, ExternalExchangeRate source, ExchangeRate destination) {
        var operationResult = new OperationResult();
        var modelUpdates = new List<IModelUpdateContract<ExchangeRate>>();
        if (modificationInfo.IsFieldModified(ImportExchangeRateAction.Rate)) {
            modelUpdates.Add(new ChangeExchangeRateRateModelUpdate { Rate = source.Rate });
        }
        if (modificationInfo.IsFieldModified(ImportExchangeRateAction.ToDate)) {
            // The end date is always wrapped in Optional, even when the source has no ToDate and
            // the wrapped value is null.
            modelUpdates.Add(new ChangeExchangeRatePeriodModelUpdate {
                ToDate = Optional.New(source.ToDate.HasValue ? new DateTimeOffset(source.ToDate.Value.Date) : (DateTimeOffset?)null)
            });
        }

        if (modelUpdates.Count == 0) return operationResult;

        var response = _exchangeRateApiServiceClient.UpdateExchangeRate(new UpdateExchangeRateCommand {
            EntityId = destination.Id,
            ModelUpdates = modelUpdates
        });
        if (response.IsFailed) operationResult.Add(response.Error);

        return operationResult;
    }

    /// <summary>
    /// Deletion is refused; the action reports SupportsDelete as false.
    /// </summary>
    protected override OperationResult Delete(ExchangeRate destination) {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Finds a cached rate of the same currency that starts strictly before day and has no end or
    /// ends on or after day. For example, a rate starting on day 1 with no end covers a new rate
    /// starting on day 10. A rate starting on day itself has the same key and is handled as an
    /// update.
    /// </summary>
    private ExchangeRate? CoveringRate(Currency currency, DateTime day) {
        return _exchangeRates.FirstOrDefault(it => it.Currency?.Id == currency.Id
                                                   && it.FromDate.Date < day
                                                   && (it.ToDate == null || it.ToDate.Value.Date >= day));
    }

    /// <summary>
    /// Moves the covering rate's end to the day before the new start, so a start on day 10 gives an
    /// end on day 9. Without EndOverlappingRates it only records an AlreadyExists error naming the
    /// currency, the old rate, its period and that end, and returns false.
    /// </summary>
    private bool EndIfAllowed(ExchangeRate covering, Currency currency, DateTime day, OperationResult operationResult) {
        var newEnd = day.AddDays(-1);
        if (!_options.EndOverlappingRates) {
            operationResult.Add(new Error(ErrorCode.AlreadyExists,
                string.Format(Properties.Resource.ErrorExchangeRateCovered, currency.IsoCode ?? currency.SystemName, covering.Rate, covering.FromDate.Date.ToString("d"), covering.ToDate?.Date.ToString("d") ?? "-", newEnd.ToString("d")), ""));
            return false;
        }

        var response = _exchangeRateApiServiceClient.UpdateExchangeRate(new UpdateExchangeRateCommand {
            EntityId = covering.Id,
            ModelUpdates = [
                new ChangeExchangeRatePeriodModelUpdate { ToDate = Optional.New((DateTimeOffset?)new DateTimeOffset(newEnd)) }
            ]
        });
        if (response.IsFailed) {
            operationResult.Add(response.Error);
            return false;
        }

        Info($"Exchange rate {currency.IsoCode ?? currency.SystemName} {covering.Rate} from {covering.FromDate.Date:d} now ends {newEnd:d} (EndOverlappingRates)");
        // Reloads the rates, so later rows see the shortened period.
        _exchangeRates = EntityByPageRetriever.GetByPages(page => new GetExchangeRatePageRequest {
                Offset = page.Offset,
                Count = page.Count
            },
            request => _exchangeRateApiServiceClient.GetExchangeRatePage(request).UnwrapValue()
        ).ToList();
        return true;
    }

    /// <summary>
    /// With CreateMissingCurrencies off, records NotExists and returns null. Otherwise creates a
    /// currency whose system name, ISO code and major unit use the upper-cased code and whose
    /// display name is CurrencyName when given. It then reloads the currencies and returns the one
    /// with the new id.
    /// </summary>
    private Currency? CreateCurrencyIfAllowed(ExternalExchangeRate src, OperationResult operationResult) {
        if (!_options.CreateMissingCurrencies) {
            operationResult.Add(new Error(ErrorCode.NotExists, string.Format(Properties.Resource.ErrorCurrencyNotInSapera, src.CurrencyCode), ""));
            return null;
        }

        var code = src.CurrencyCode.ToUpperInvariant();
        var response = _currencyApiServiceClient.CreateCurrency(new CreateCurrencyCommand {
            SystemName = code,
            DisplayName = string.IsNullOrWhiteSpace(src.CurrencyName) ? code : src.CurrencyName!,
            MajorUnitsDisplayValue = code,
            MinorUnitsDisplayValue = $"1/100 {code}",
            PositivePattern = CurrencyPositivePattern.Three,
            ModelUpdates = [new ChangeCurrencyModelUpdate { IsoCode = Optional.New(code) }]
        });
        if (response.IsFailed) {
            operationResult.Add(response.ErrorOrValue.Error);
            return null;
        }

        _currencies = _currencyApiServiceClient.GetCurrencies(new GetCurrenciesRequest()).UnwrapValues().ToList();
        return _currencies.FirstOrDefault(it => it.Id == response.UnwrapValue());
    }
}
