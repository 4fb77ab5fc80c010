/*
 * Group update by required EntityId with a list of IModelUpdateContract<Group> items; unlike the
 * other update commands here, its result is a TrusteeReference, the type that
 * UpdateMembershipCommand declares as its possible input.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdateGroupCommand
        : ICommandWithResult<TrusteeReference>
    {
        public UpdateGroupCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Group>>();
        }

        public required int EntityId { get; set; }
        public List<IModelUpdateContract<Group>> ModelUpdates { get; set; }
    }
}
