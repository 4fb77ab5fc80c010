/*
 * Declares the synchronous conversion client. It covers exchange-rate lookups by ISO code or for a
 * date, conversion of a money amount to the default or to a foreign currency, and a check of
 * whether a conversion is possible.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface ICurrencyConvertApiServiceClient
{
    [MustUseReturnValue]
    Response<GetExchangeRateByIsoCodeResult> GetExchangeRateByIsoCode(GetExchangeRateByIsoCodeRequest request);

    [MustUseReturnValue]
    Response<GetResult<ExchangeRate>> GetExchangeRateForDate(GetExchangeRateForDateRequest request);

    [MustUseReturnValue]
    Response<ConvertMoneyAmountResult> GetMoneyAmountConvertedToDefaultCurrency(GetMoneyAmountConvertedToDefaultCurrencyRequest request);

    [MustUseReturnValue]
    Response<ConvertMoneyAmountResult> GetMoneyAmountConvertedToForeignCurrency(GetMoneyAmountConvertedToForeignCurrencyRequest request);

    /// <summary>
    /// The feasibility check returns a result code rather than a bool, so callers branch on its
    /// value.
    /// </summary>
    [MustUseReturnValue]
    Response<IsConvertMoneyAmountPossibleResultCode> IsConvertMoneyAmountPossible(IsConvertMoneyAmountPossibleRequest request);
}
