/*
 * Request to delete a loyalty program. Both the entity id and the organizational unit id are
 * required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteLoyaltyProgramCommand : ICommand
    {
        public required int EntityId { get; set; }

        public required int OrganizationalUnitId { get; set; }
    }
}
