/*
 * Request for subscriptions imported by the requisition with the given id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetBillwerkImportedRequisitionSubscriptionsRequest : IRequest
	{
		public required int RequisitionId { get; set; }
	}
}
