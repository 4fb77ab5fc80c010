/*
 * Request for the actual availability of one stock entry, by id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockEntryActualAvailabilityRequest: IRequest
{
	public required int StockEntryId { get; set; }
}
