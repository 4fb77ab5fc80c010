/*
 * Request for all label drafts, with an optional flag to calculate counts.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllLabelDraftsRequest : IRequest
{
    public Optional<bool> CalculateCounts { get; set; }
}
