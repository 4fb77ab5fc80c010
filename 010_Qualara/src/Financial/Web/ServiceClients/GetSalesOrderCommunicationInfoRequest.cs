/*
 * Request for the communication info of one sales order, given a required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderCommunicationInfoRequest : IRequest
{
	public required int SalesOrderId { get; set; }
}
