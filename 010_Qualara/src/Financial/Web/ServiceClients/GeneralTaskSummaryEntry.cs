/*
 * Pairs a calendar task with its work logs; the constructor starts the log list empty.
 */
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GeneralTaskSummaryEntry
	{
		public CalendarTask Task { get; set; }

		public IList<TaskWorklog> WorkLogs { get; set; }

		public GeneralTaskSummaryEntry()
		{
			WorkLogs = new List<TaskWorklog>();
		}
	}
}
