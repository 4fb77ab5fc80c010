/*
 * Time tracker record linking a tracked user and a creating user to a sales order, with tracked
 * seconds, a started flag and a pending interval.
 */
namespace Qualara.Financial.Web.ServiceClients
{

	public class PendingTimeTracker
	{
		public int CreateByUserId { get; set; }

		public string Description { get; set; }

		public int Id { get; set; }

		public bool IsStarted { get; set; }

		public TimeTrackerInterval PendingInterval { get; set; }

		public SalesOrder SalesOrder { get; set; }

		public int TrackedSeconds { get; set; }

		public int UserId { get; set; }
	}

}
