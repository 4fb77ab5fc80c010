/*
 * Parameterless request for the list of task assignee options.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetTaskAssigneeOptionsRequest : IRequest
{
}
