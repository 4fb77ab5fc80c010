/*
 * Request for the task assignee option of the user given by UserId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetTaskAssigneeOptionForUserRequest : IRequest
{
	public required int UserId { get; set; }
}
