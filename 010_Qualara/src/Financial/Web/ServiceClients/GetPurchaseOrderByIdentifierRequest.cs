/*
 * Request that looks up a purchase order by its required identifier string.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseOrderByIdentifierRequest : IRequest
{
	public required string PurchaseOrderIdentifier { get; set; }
}
