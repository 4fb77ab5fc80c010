/*
 * Command to complete one time tracker, named by a required id. It can also carry a sales order id
 * and a task id, and the task id may hold null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CompleteTimeTrackerCommand :  ICommand
    {

        public Optional<int> SalesOrderId { get; set; }

        public Optional<int?> TaskId { get; set; }

        public required int TimeTrackerId { get; set; }
    }
}
