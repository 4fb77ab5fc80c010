/*
 * Declares the synchronous currency client. Its commands create, update or delete a currency or
 * change the default one. Its requests look currencies up by key, ISO code or system name, return
 * a page of them, or test whether an ISO code or system name is unique. Every method is marked
 * MustUseReturnValue and returns a Response wrapper.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface ICurrencyApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> ChangeDefaultCurrency(ChangeDefaultCurrencyCommand command);

    /// <summary>
    /// Creation is the only command here that returns an int; the other commands return Unit or a
    /// result code.
    /// </summary>
    [MustUseReturnValue]
    Response<int> CreateCurrency(CreateCurrencyCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteCurrency(DeleteCurrencyCommand command);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, Currency>> GetCurrencies(GetCurrenciesRequest request);

    [MustUseReturnValue]
    Response<GetResult<Currency>> GetCurrency(GetCurrencyRequest request);

    [MustUseReturnValue]
    Response<GetResult<Currency>> GetCurrencyByIsoCode(GetCurrencyByIsoCodeRequest request);

    [MustUseReturnValue]
    Response<GetResult<Currency>> GetCurrencyBySystemName(GetCurrencyBySystemNameRequest request);

    /// <summary>
    /// Paging has its own CurrencyPageResult type instead of the GetResult wrapper used by the
    /// single lookups.
    /// </summary>
    [MustUseReturnValue]
    Response<CurrencyPageResult> GetCurrencyPage(GetCurrencyPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<Currency>> GetDefaultCurrency(GetDefaultCurrencyRequest request);

    [MustUseReturnValue]
    Response<bool> IsCurrencyIsoCodeUnique(IsCurrencyIsoCodeUniqueRequest request);

    [MustUseReturnValue]
    Response<bool> IsCurrencySystemNameUnique(IsCurrencySystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateCurrency(UpdateCurrencyCommand command);
}
