/*
 * Implements ITaskAssigneeOptionDefaultWorkShiftUpdate with no members, so its type is its only
 * content.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class RemoveTaskAssigneeOptionDefaultWorkShiftUpdate : ITaskAssigneeOptionDefaultWorkShiftUpdate
	{
	}
}
