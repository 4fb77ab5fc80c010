/*
 * Request for work schedules of several users over one Period; both members must be set at
 * construction.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetTaskAssigneeWorkScheduleRequest : IRequest
{
	public required Range<DateTime> Period { get; set; }

	public required IList<int> UserIds { get; set; }
}
