/*
 * Command on the loyalty program given by EntityId for the organizational unit given by
 * OrganizationalUnitId, declared as returning Unit; both ids are required.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddLoyaltyProgramToChildLevelsCommand : ICommandWithResult<Unit>, ICommand, IRequest, IReturnResultContract<Unit>
    {
        public required int EntityId { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
