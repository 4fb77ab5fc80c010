/*
 * Asks about the booked worklogs of a single task, named by a required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CheckTaskHasBookedWorklogsRequest : IRequest
{
    public required int TaskId { get; set; }
}
