/*
 * Request that carries the required Id of a booking operation whose state is wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockBookingOperationStateRequest : IRequest
{
	public required int Id { get; set; }
}
