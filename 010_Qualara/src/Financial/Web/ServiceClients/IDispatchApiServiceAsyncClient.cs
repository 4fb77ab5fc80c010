/*
 * Declares the Task-based dispatch client, which extends IDispatchApiServiceClient, so
 * implementations provide both forms of each call. Its reads fetch dispatches by sales order, by
 * sales order item ids, by page or singly. Its commands create, update, apply and discard a
 * dispatch, and three more retry accounting booking, repair accounting data or rebook stock
 * consumption. Each mirrors the synchronous member's argument and Response payload inside a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IDispatchApiServiceAsyncClient : IDispatchApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<IList<Dispatch>>> GetDispatchesBySalesOrderAsync(GetDispatchesBySalesOrderRequest request);
		[MustUseReturnValue]
        Task<Response<IList<Dispatch>>> GetDispatchesBySalesOrderItemIdsAsync(GetDispatchesBySalesOrderItemIdsRequest request);
		[MustUseReturnValue]
        Task<Response<GetDispatchesPageResult>> GetDispatchesPageAsync(GetDispatchesPageRequest request);
		[MustUseReturnValue]
        Task<Response<GetResult<Dispatch>>> GetDispatchAsync(GetDispatchRequest request);
		[MustUseReturnValue]
        Task<Response<CreateDispatchResult>> CreateDispatchAsync(CreateDispatchCommand command);
		[MustUseReturnValue]
        Task<Response<UpdateDispatchResult>> UpdateDispatchAsync(UpdateDispatchCommand command);
		[MustUseReturnValue]
        Task<Response<ApplyDispatchResult>> ApplyDispatchAsync(ApplyDispatchCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> DiscardDispatchAsync(DiscardDispatchCommand command);
		/// <summary>
		/// The retry, repair and rebook commands each return their own ResultCode type rather than
		/// Unit, so the caller gets a specific outcome code inside the Response.
		/// </summary>
		[MustUseReturnValue]
        Task<Response<RetryDispatchAccountingBookingResultCode>> RetryDispatchAccountingBookingAsync(RetryDispatchAccountingBookingCommand command);
		[MustUseReturnValue]
        Task<Response<RepairDispatchAccountingDataResultCode>> RepairDispatchAccountingDataAsync(RepairDispatchAccountingDataCommand command);
		[MustUseReturnValue]
        Task<Response<RebookDispatchStockConsumptionResultCode>> RebookDispatchStockConsumptionAsync(RebookDispatchStockConsumptionCommand command);
	}
}
