/*
 * Workflow types request with an enable-state filter, ids to include and ids to exclude; all three
 * are Optional and none is required.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetCommunicationWorkflowTypesRequest : IRequest
{
    public Optional<EnableStateOptions> EnabledOptions { get; set; }

    public Optional<IList<int>> Ids { get; set; }

    public Optional<IList<int>> IdsToExclude { get; set; }
}
