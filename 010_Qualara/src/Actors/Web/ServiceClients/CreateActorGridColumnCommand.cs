/*
 * Command to add a column to the grid layout given by RoleGridLayoutId. Order and
 * PredefinedProperty are optional, and the command declares no result type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorGridColumnCommand : ICommand
    {
        public Optional<int> Order { get; set; }

        public Optional<ActorPredefinedPropertyKind> PredefinedProperty { get; set; }

        /// <summary>
        /// Required and has no default, so callers must supply the list.
        /// </summary>
        public required IList<ActorGridColumnResourceModelUpdate> ResourceUpdates { get; set; }

        public required int RoleGridLayoutId { get; set; }
    }
}
