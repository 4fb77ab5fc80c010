using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// Command to update one or more financial data sets for many actors at once.
/// No results are returned.
/// </summary>
public class UpdateActorsFinancialDataCommand : ICommand
{
	/// <summary>
	/// List of loyalty points count updates to be applied.
	/// </summary>
	public Optional<IList<ActorLoyaltyPointsCountUpdateSource>> LoyaltyPointsCountUpdateSources { get; set; }

	/// <summary>
	/// List of subscription count updates to be applied.
	/// </summary>
	public Optional<IList<ActorActiveSubscriptionsUpdateSource>> ActiveSubscriptionsUpdateSources { get; set; }
}
