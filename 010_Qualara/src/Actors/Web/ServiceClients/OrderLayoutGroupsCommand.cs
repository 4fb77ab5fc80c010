/*
 * Command carrying a required read-only list of ordered ids; as an ICommandWithResult, its
 * declared result is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class OrderLayoutGroupsCommand : ICommandWithResult<Unit>
{
    public required IReadOnlyList<int> OrderedIds { get; set; }
}
