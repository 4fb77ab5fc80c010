/*
 * Request that carries the required id of one booking operation to fetch.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockBookingOperationRequest : IRequest
{
	public required int BookingOperationId { get; set; }
}
