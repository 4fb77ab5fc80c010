/*
 * Command returning a RunSubscriptionsResult for a required list of criteria, with an Optional
 * subscription kind that need not be set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RunSubscriptionsCommand : ICommandWithResult<RunSubscriptionsResult>
{
	public required IList<RunSubscriptionsCriteria> Criteria { get; set; }
	public Optional<SalesSubscriptionKind> Kind { get; set; }
}
