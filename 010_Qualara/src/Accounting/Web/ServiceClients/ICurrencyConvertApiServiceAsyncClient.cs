/*
 * Declares Task-returning versions of the currency conversion calls. Because the interface extends
 * ICurrencyConvertApiServiceClient, implementers must supply the synchronous forms too. Each
 * method keeps its synchronous twin's request and result types.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface ICurrencyConvertApiServiceAsyncClient : ICurrencyConvertApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetExchangeRateByIsoCodeResult>> GetExchangeRateByIsoCodeAsync(GetExchangeRateByIsoCodeRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ExchangeRate>>> GetExchangeRateForDateAsync(GetExchangeRateForDateRequest request);

    /// <summary>
    /// Both conversion directions return ConvertMoneyAmountResult and differ only in method and
    /// request type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<ConvertMoneyAmountResult>> GetMoneyAmountConvertedToDefaultCurrencyAsync(GetMoneyAmountConvertedToDefaultCurrencyRequest request);

    [MustUseReturnValue]
    Task<Response<ConvertMoneyAmountResult>> GetMoneyAmountConvertedToForeignCurrencyAsync(GetMoneyAmountConvertedToForeignCurrencyRequest request);

    [MustUseReturnValue]
    Task<Response<IsConvertMoneyAmountPossibleResultCode>> IsConvertMoneyAmountPossibleAsync(IsConvertMoneyAmountPossibleRequest request);
}
