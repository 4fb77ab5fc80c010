/*
 * Wraps the list of instances eligible to be marked as serviced.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InstancesEligibleToBeMarkedServiced
{
	public IReadOnlyList<InstanceDescriptor> Instances { get; set; }
}
