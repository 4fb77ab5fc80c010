/*
 * Provides awaitable create, delete, update and read operations for sales order task type setups,
 * extending the synchronous client so an implementation must carry both forms. A single setup
 * comes back in GetResult, and a batch comes back as a list of int-keyed KeyedResult entries.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderTaskTypeSetupApiServiceAsyncClient : ISalesOrderTaskTypeSetupApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateSalesOrderTaskTypeSetupAsync(CreateSalesOrderTaskTypeSetupCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> DeleteSalesOrderTaskTypeSetupAsync(DeleteSalesOrderTaskTypeSetupCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<SalesOrderTaskTypeSetup>>> GetSalesOrderTaskTypeSetupAsync(
        GetSalesOrderTaskTypeSetupRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, SalesOrderTaskTypeSetup>>>> GetSalesOrderTaskTypeSetupsAsync(
        GetSalesOrderTaskTypeSetupsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSalesOrderTaskTypeSetupAsync(UpdateSalesOrderTaskTypeSetupCommand command);
}
