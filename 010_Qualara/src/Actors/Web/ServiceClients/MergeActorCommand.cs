/*
 * ICommand type naming two actor ids, FromId and ToId, both of which are required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class MergeActorCommand : ICommand
{
    public required int FromId { get; set; }
    public required int ToId { get; set; }
}
