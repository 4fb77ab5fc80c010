/*
 * Command carrying a required actor id; as an ICommandWithResult, its declared result is
 * MarkRepresentativeDefaultResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class MarkRepresentativeDefaultCommand : ICommandWithResult<MarkRepresentativeDefaultResult>
{
    public required int ActorId { get; set; }
}
