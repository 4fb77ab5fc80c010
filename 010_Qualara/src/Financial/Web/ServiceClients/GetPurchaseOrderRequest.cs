/*
 * Request for one purchase order, identified by a required int Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseOrderRequest : IRequest
{
	public required int Id { get; set; }
}
