/*
 * Carries a DayOfWeek, Sunday by default, as an ITaskAssigneeOptionWorkTimePerDayOverwriteUpdate.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class RemoveTaskAssigneeOptionWorkTimePerDayOverwriteUpdate : ITaskAssigneeOptionWorkTimePerDayOverwriteUpdate
	{
		public DayOfWeek DayOfWeek { get; set; }
	}

}
