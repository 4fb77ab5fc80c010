/*
 * Asks about worklog existence for several tasks at once. The id list is required.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CheckTaskWorklogExistenceRequest : IRequest
{
    public required IList<int> TaskIds { get; set; }
}
