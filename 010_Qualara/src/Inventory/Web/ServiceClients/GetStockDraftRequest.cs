/*
 * Request for one stock draft by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftRequest : IRequest
{
	public required int Id { get; set; }
}
