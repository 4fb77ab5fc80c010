/*
 * Adds an awaitable form of the bulk sales item financial data lookup. Results come back as a
 * read-only list keyed by SalesItemFinancialDataKey, matching the synchronous method it extends.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesItemAccountingApiServiceAsyncClient : ISalesItemAccountingApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<IReadOnlyList<KeyedResult<SalesItemFinancialDataKey, SalesItemFinancialData>>>> GetSalesItemsFinancialDataAsync(
        GetSalesItemsFinancialDataRequest request);
}
