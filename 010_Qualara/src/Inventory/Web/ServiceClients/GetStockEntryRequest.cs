/*
 * Request for one stock entry by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockEntryRequest : IRequest
{
	public required int Id { get; set; }
}
