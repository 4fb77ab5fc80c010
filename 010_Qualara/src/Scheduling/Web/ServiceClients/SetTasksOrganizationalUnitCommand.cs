/*
 * Command that pairs one required organizational unit id with a required list of task ids. Its
 * declared result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SetTasksOrganizationalUnitCommand : ICommandWithResult<Unit>
    {
        public required int OrganizationalUnitId { get; set; }
        public required IList<int> TaskIds { get; set; }
    }
}
