/*
 * Declares a synchronous bulk lookup of sales item financial data, returning each result paired
 * with its SalesItemFinancialDataKey in a read-only list.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesItemAccountingApiServiceClient
{
    [MustUseReturnValue]
    Response<IReadOnlyList<KeyedResult<SalesItemFinancialDataKey, SalesItemFinancialData>>> GetSalesItemsFinancialData(
        GetSalesItemsFinancialDataRequest request);
}
