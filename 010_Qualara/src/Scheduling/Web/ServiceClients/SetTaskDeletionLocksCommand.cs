/*
 * Command implementing ICommand that carries a required reason string and a required read-only
 * list of task ids.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SetTaskDeletionLocksCommand : ICommand
    {
        public required string Reason { get; set; }
        public required IReadOnlyList<int> TaskIds { get; set; }
    }
}
