/*
 * Command whose entity id, ActorsSetup model updates and organizational unit id must all be set in
 * the object initializer.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    public class UpdateActorsSetupCommand : ICommand
    {
        public required int EntityId { get; set; }

        public required IList<IModelUpdateContract<ActorsSetup>> ModelUpdates { get; set; }

        public required int OrganizationalUnitId { get; set; }
    }
}
