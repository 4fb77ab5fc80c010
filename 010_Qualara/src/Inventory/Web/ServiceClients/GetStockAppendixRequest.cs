/*
 * Request that holds the single required Id of one stock appendix to fetch.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockAppendixRequest : IRequest
{
	public required int Id { get; set; }
}
