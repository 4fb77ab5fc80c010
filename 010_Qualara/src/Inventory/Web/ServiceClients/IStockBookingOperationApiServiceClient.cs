/*
 * Declares the blocking stock booking operation client: a count returned as Response<int>, a
 * single operation as either StockBookingOperation or StockBookingOperationModel inside GetResult,
 * a page result, and a revert command.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IStockBookingOperationApiServiceClient
    {
        [MustUseReturnValue]
        Response<int> GetBookingOperationsCount(GetBookingOperationsCountRequest request);

        /// <summary>
        /// The two single reads use separate request types, one for each returned shape.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<StockBookingOperation>> GetStockBookingOperation(GetStockBookingOperationRequest request);

        [MustUseReturnValue]
        Response<GetResult<StockBookingOperationModel>> GetStockBookingOperationModel(GetStockBookingOperationModelRequest request);

        [MustUseReturnValue]
        Response<GetStockBookingOperationPageResult> GetStockBookingOperationPage(GetStockBookingOperationPageRequest request);

        [MustUseReturnValue]
        Response<Unit> RevertBookingOperation(RevertBookingOperationCommand command);
    }
}
