/*
 * Holds a selling-instance count and a count of workflow types to assign.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InstancesWorkflowTypeMismatch
{
	public int SellingInstancesCount { get; set; }

	public int WorkflowTypesToAssignCount { get; set; }
}
