/*
 * Request that looks up one stock draft by its required Number rather than by id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftByNumberRequest(): IRequest
{
	public required int Number { get; set; }
}
