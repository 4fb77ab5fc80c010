/*
 * Command carrying a required task reference, assignee type id and user id. Its declared result
 * type is Unit, and it implements IMayDependOnInputCommand over TaskReference.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class RemoveAssigneeFromTaskCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<TaskReference>
    {
        public required int AssigneeTypeId { get; set; }
        public required TaskReference TaskReference { get; set; }
        public required int UserId { get; set; }
    }
}
