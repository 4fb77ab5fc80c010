/*
 * Collects requisition ids; the constructor starts the list empty.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class RunSubscriptionsResult
{
	public IList<int> RequisitionIds { get; set; }

	public RunSubscriptionsResult ()
	{
		RequisitionIds = new List<int>();
	}
}
