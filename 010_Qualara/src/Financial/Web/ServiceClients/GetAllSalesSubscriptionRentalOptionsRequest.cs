using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Represents an <see cref="IRequest"/> to get all <see cref="SalesSubscriptionRentalOption"/> related to the specified <see cref="OrganizationalUnit"/>.
	/// </summary>
	public class GetAllSalesSubscriptionRentalOptionsRequest : IRequest
	{
		/// <summary>
		/// When unset, the request is not limited to one organizational unit.
		/// </summary>
		public Optional<int> OrganizationalUnitId { get; set; }

		public required DateTimeOffset UntilDate { get; set; }
	}
}
