/*
 * Request for one stock draft entry by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntryRequest: IRequest
{
	public required int Id { get; set; }
}
