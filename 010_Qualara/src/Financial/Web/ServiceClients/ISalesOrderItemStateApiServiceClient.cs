/*
 * Defines the sales order item state client: a blocking interface of five calls to create, read
 * one, read many, update and delete item states, and an async interface that inherits it and adds
 * a Task-returning Async twin of each.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// api client specification
    /// </summary>
    public interface ISalesOrderItemStateApiServiceAsyncClient : ISalesOrderItemStateApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateSalesOrderItemStateAsync(CreateSalesOrderItemStateCommand command);

        /// <summary>
        /// Delete and update both return Unit; only create yields a CreateResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> DeleteSalesOrderItemStateAsync(DeleteSalesOrderItemStateCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<SalesOrderItemState>>> GetSalesOrderItemStateAsync(GetSalesOrderItemStateRequest request);

        /// <summary>
        /// The multi-state read returns a list of KeyedResult entries with int keys, whereas the
        /// single read uses a GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, SalesOrderItemState>>>> GetSalesOrderItemStatesAsync(GetSalesOrderItemStatesRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateSalesOrderItemStateAsync(UpdateSalesOrderItemStateCommand command);
    }

    /// <summary>
    /// api client sync/async specifications
    /// </summary>
    public interface ISalesOrderItemStateApiServiceClient
    {
        /// <summary>
        /// Blocking forms with the same parameter and payload types as the async methods above.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateResult> CreateSalesOrderItemState(CreateSalesOrderItemStateCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteSalesOrderItemState(DeleteSalesOrderItemStateCommand command);

        [MustUseReturnValue]
        Response<GetResult<SalesOrderItemState>> GetSalesOrderItemState(GetSalesOrderItemStateRequest request);

        [MustUseReturnValue]
        Response<IList<KeyedResult<int, SalesOrderItemState>>> GetSalesOrderItemStates(GetSalesOrderItemStatesRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateSalesOrderItemState(UpdateSalesOrderItemStateCommand command);
    }
}
