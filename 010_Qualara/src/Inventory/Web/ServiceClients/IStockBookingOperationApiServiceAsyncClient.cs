/*
 * Adds awaitable forms of the stock booking operation calls to
 * IStockBookingOperationApiServiceClient: a count, reads as entity, as model and as a page, and a
 * revert command. Each wraps the blocking twin's Response in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IStockBookingOperationApiServiceAsyncClient : IStockBookingOperationApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> GetBookingOperationsCountAsync(GetBookingOperationsCountRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StockBookingOperation>>> GetStockBookingOperationAsync(GetStockBookingOperationRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StockBookingOperationModel>>> GetStockBookingOperationModelAsync(GetStockBookingOperationModelRequest request);

    [MustUseReturnValue]
    Task<Response<GetStockBookingOperationPageResult>> GetStockBookingOperationPageAsync(GetStockBookingOperationPageRequest request);

    /// <summary>
    /// Reverting is the only command here, and it returns the payload-free Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> RevertBookingOperationAsync(RevertBookingOperationCommand command);
}
