/*
 * Describes a partial change to an ActorRelationType. Each property is an Optional, so the display
 * name, the system name, and the cardinality and role of each side can be changed independently.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class ChangeRelationTypeModelUpdate : IModelUpdateContract<ActorRelationType>
    {
        public Optional<string> DisplayName { get; set; }

        public Optional<ActorCardinalityType> LeftCardinalityType { get; set; }

        public Optional<int> LeftRoleId { get; set; }

        public Optional<ActorCardinalityType> RightCardinalityType { get; set; }

        public Optional<int> RightRoleId { get; set; }

        public Optional<string> SystemName { get; set; }
    }
}
