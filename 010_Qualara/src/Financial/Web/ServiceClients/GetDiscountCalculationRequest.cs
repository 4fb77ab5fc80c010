/*
 * Request to calculate discounts for the given lines on a date for the given actor groups, with an
 * optional actor and debtor category system name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetDiscountCalculationRequest : IRequest
	{
		public required IReadOnlyList<int> ActorGroupIds { get; set; }

		public Optional<int> ActorId { get; set; }

		public required DateTimeOffset CalculationDate { get; set; }

		public required IReadOnlyList<DiscountCalculationLine> CalculationLines { get; set; }

		public Optional<string> DebtorCategorySystemName { get; set; }
	}
}
