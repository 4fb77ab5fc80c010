/*
 * Request naming one booking operation, by its required id, whose model is wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockBookingOperationModelRequest : IRequest
{
	public required int BookingOperationId { get; set; }
}
