/*
 * Extends the synchronous data-existence client with a Task-returning form of the same check. An
 * implementation has to supply both the blocking call and the asynchronous call for the same
 * request type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialDataExistenceApiServiceAsyncClient : IFinancialDataExistenceApiServiceClient
{
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<List<FinancialDataExistenceResult>>> CheckFinancialRelatedDataExistenceAsync(
        CheckFinancialRelatedDataExistenceRequest request);
}
