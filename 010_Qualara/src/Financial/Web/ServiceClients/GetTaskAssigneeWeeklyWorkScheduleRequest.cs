/*
 * Request for the weekly work schedule of one user, named by UserId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetTaskAssigneeWeeklyWorkScheduleRequest : IRequest
{
	public required int UserId { get; set; }
}
