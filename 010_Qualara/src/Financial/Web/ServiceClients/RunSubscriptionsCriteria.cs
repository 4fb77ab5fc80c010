/*
 * Gives one point in time, At, with Optional lists that select customer subscription ids and
 * subscription ids.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class RunSubscriptionsCriteria
{
	public DateTime At { get; set; }
	public Optional<IList<int>> SelectedCustomerSubscriptionIds { get; set; }
	public Optional<IList<int>> SelectedSubscriptionIds { get; set; }
}
