/*
 * Implements ITaskAssigneeOptionSaturdayWorkShiftUpdate with no members, so its type is its only
 * content.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class RemoveTaskAssigneeOptionSaturdayWorkShiftUpdate : ITaskAssigneeOptionSaturdayWorkShiftUpdate
	{
	}
}
