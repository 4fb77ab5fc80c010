/*
 * Request for the stock entries that match a required list of external stock entry references.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockEntriesForExternalReferencesRequest(): IRequest
{
	public required IList<ExternalStockEntryReference> References { get; set; }
}
