/*
 * Declares Task-returning counterparts of the currency client calls. Because the interface extends
 * ICurrencyApiServiceClient, any implementation must also supply every synchronous method. Each
 * method takes one command or request object and yields the same Response wrapper as its
 * synchronous twin. Callers can therefore switch between the two forms without changing how they
 * read results.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

public interface ICurrencyApiServiceAsyncClient : ICurrencyApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> ChangeDefaultCurrencyAsync(ChangeDefaultCurrencyCommand command);

    [MustUseReturnValue]
    Task<Response<int>> CreateCurrencyAsync(CreateCurrencyCommand command);

    /// <summary>
    /// Deletion returns a DeleteResultCode inside the Response rather than Unit, so callers must
    /// inspect the code as well as the response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteCurrencyAsync(DeleteCurrencyCommand command);

    /// <summary>
    /// Unlike the single-currency lookups, this returns a ResponseList of entries keyed by int.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, Currency>>> GetCurrenciesAsync(GetCurrenciesRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Currency>>> GetCurrencyAsync(GetCurrencyRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Currency>>> GetCurrencyByIsoCodeAsync(GetCurrencyByIsoCodeRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Currency>>> GetCurrencyBySystemNameAsync(GetCurrencyBySystemNameRequest request);

    [MustUseReturnValue]
    Task<Response<CurrencyPageResult>> GetCurrencyPageAsync(GetCurrencyPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Currency>>> GetDefaultCurrencyAsync(GetDefaultCurrencyRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsCurrencyIsoCodeUniqueAsync(IsCurrencyIsoCodeUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsCurrencySystemNameUniqueAsync(IsCurrencySystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateCurrencyAsync(UpdateCurrencyCommand command);
}
