/*
 * Booking operations count request scoped to one required stock draft id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetBookingOperationsCountRequest : IRequest
{
    public required int StockDraftId { get; set; }
}
