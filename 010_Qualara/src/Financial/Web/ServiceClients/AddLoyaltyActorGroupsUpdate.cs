/*
 * LoyaltyProgram update carrying a required list of actor group ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddLoyaltyActorGroupsUpdate : IModelUpdateContract<LoyaltyProgram>
    {
        public required List<int> ActorGroupsIds { get; set; }
    }
}
