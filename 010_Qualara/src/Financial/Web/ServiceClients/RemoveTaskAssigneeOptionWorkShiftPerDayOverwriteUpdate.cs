/*
 * Carries a System.DayOfWeek value, which defaults to Sunday when left unset, as this work-shift
 * update.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class RemoveTaskAssigneeOptionWorkShiftPerDayOverwriteUpdate : ITaskAssigneeOptionWorkShiftPerDayOverwriteUpdate
	{
		public DayOfWeek DayOfWeek { get; set; }
	}

}
