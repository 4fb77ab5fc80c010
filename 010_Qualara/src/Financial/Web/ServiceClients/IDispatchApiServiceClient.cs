/*
 * Lists the blocking dispatch operations mirrored by IDispatchApiServiceAsyncClient. Lookups by
 * sales order and by item ids return a plain IList, the paged query returns a page result, and the
 * single read returns a GetResult. Every call returns a Response and is marked MustUseReturnValue.
 */
using System.Collections.Generic;
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IDispatchApiServiceClient
    {
		[MustUseReturnValue]
        Response<IList<Dispatch>> GetDispatchesBySalesOrder(GetDispatchesBySalesOrderRequest request);
		[MustUseReturnValue]
        Response<IList<Dispatch>> GetDispatchesBySalesOrderItemIds(GetDispatchesBySalesOrderItemIdsRequest request);
		[MustUseReturnValue]
        Response<GetDispatchesPageResult> GetDispatchesPage(GetDispatchesPageRequest request);
		[MustUseReturnValue]
        Response<GetResult<Dispatch>> GetDispatch(GetDispatchRequest request);
		[MustUseReturnValue]
        Response<CreateDispatchResult> CreateDispatch(CreateDispatchCommand command);
		[MustUseReturnValue]
        Response<UpdateDispatchResult> UpdateDispatch(UpdateDispatchCommand command);
		/// <summary>
		/// Create, update and apply each return a dedicated result type, while discard returns Unit
		/// and so reports nothing beyond the Response itself.
		/// </summary>
		[MustUseReturnValue]
        Response<ApplyDispatchResult> ApplyDispatch(ApplyDispatchCommand command);
		[MustUseReturnValue]
        Response<Unit> DiscardDispatch(DiscardDispatchCommand command);
		[MustUseReturnValue]
        Response<RetryDispatchAccountingBookingResultCode> RetryDispatchAccountingBooking(RetryDispatchAccountingBookingCommand command);
		[MustUseReturnValue]
        Response<RepairDispatchAccountingDataResultCode> RepairDispatchAccountingData(RepairDispatchAccountingDataCommand command);
		[MustUseReturnValue]
        Response<RebookDispatchStockConsumptionResultCode> RebookDispatchStockConsumption(RebookDispatchStockConsumptionCommand command);
    }
}
