/*
 * Request that carries only a required stock draft id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class AreNonDefaultLocationsPresentInDraftRequest : IRequest
{
    public required int StockDraftId { get; set; }
}
