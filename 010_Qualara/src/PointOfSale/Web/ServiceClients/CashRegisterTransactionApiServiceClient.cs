/*
 * Declares sync and async client contracts for cash register transactions. Each call takes a
 * request object and reads either a page of transactions or aggregated transaction data. The async
 * interface inherits the sync one, so every implementation of it must also provide the blocking
 * calls. All results come wrapped in Response<T>.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public interface ICashRegisterTransactionApiServiceClient
    {
        [MustUseReturnValue]
        Response<CashRegisterTransactionPagedResult> GetCashRegisterTransactionPage(GetCashRegisterTransactionPageRequest request);
        [MustUseReturnValue]
        Response<AggregatedCashRegisterTransactionsData> GetAggregatedCashRegisterTransactionsData(GetAggregatedCashRegisterTransactionsDataRequest request);
    }

    public interface ICashRegisterTransactionApiServiceAsyncClient : ICashRegisterTransactionApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CashRegisterTransactionPagedResult>> GetCashRegisterTransactionPageAsync(GetCashRegisterTransactionPageRequest request);
        [MustUseReturnValue]
        Task<Response<AggregatedCashRegisterTransactionsData>> GetAggregatedCashRegisterTransactionsDataAsync(GetAggregatedCashRegisterTransactionsDataRequest request);
    }
}
