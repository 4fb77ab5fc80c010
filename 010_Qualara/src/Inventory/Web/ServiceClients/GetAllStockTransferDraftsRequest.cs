/*
 * Stock transfer drafts request, optionally narrowed to a list of source organizational unit ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllStockTransferDraftsRequest : IRequest
{
    public Optional<IList<int>> SourceOrganizationalUnitIds { get; set; }
}
